/*
 * Constants and static lookups for rewards and purchases: sprite names, a pay id table and
 * per-weapon ad values. The two lookups map the same four names ("Sniper", "zuolun", "AK47",
 * "Katana") to a count and to a key string. Matching is exact and case-sensitive, and any other
 * name yields 0 or an empty string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyTool
{
    public const string CashSpriteName = "cash";
    public const string GoldSpriteName = "gold";
    public const string NormalGrenadeSpriteName = "normalGrenade";
    public const string HealthRecoverSpriteName = "healthRecover";

    /// <summary>
    /// Fifteen ids indexed from 0, so PayId[0] is "otd0001" and PayId[14] is "otd0015".
    /// </summary>
    public static string[] PayId = { "otd0001", "otd0002", "otd0003", "otd0004", "otd0005", "otd0006"
                                 , "otd0007", "otd0008", "otd0009", "otd0010", "otd0011", "otd0012"
                                 , "otd0013", "otd0014", "otd0015"
    };

    // 看广告模式下需要看广告才能得到的武器 时间
    public const int WatchAdGetSinperGunMaxTime = 5;
    public const int WatchAdGetZuolunGunMaxTime = 5;
    public const int WatchAdGetAK47GunMaxTime = 8;
    public const int WatchAdGetKatanaGunMaxTime = 15;

    /// <summary>
    /// 展示弹窗界面 未弃用
    /// </summary>
    /// <param name="popupWindowObject"></param>
    /// <param name="parentObj"></param>
    public static void ShowPopupWindow(GameObject popupWindowObject, Transform parentObj)
    {
        var popup = UnityEngine.Object.Instantiate(popupWindowObject) as GameObject;
        // Assigning transform.parent keeps world position, so the following lines reset the popup
        // to (0, 0, -140) relative to parentObj at unit scale.
        popup.transform.parent = parentObj;
        popup.transform.localPosition = new Vector3(0, 0, -140);
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.SetActive(true);

        PopupWindow popuoWindowComponent = popup.GetComponent<PopupWindow>();
        // The prefab must carry a PopupWindow component with FreeCashAndCoinObj assigned, or this
        // line throws.
        popuoWindowComponent.FreeCashAndCoinObj.SetActive(true);
    }

    /// <summary>
    /// 得到武器需要看广告的时间
    /// </summary>
    public static int GetWatchGetGunAdMaxTime(string name)
    {
        // A null name throws here, because Equals is called on it.
        if (name.Equals("Sniper"))
        {
            return WatchAdGetSinperGunMaxTime;
        }
        else if (name.Equals("zuolun"))
        {
            return WatchAdGetZuolunGunMaxTime;
        }
        else if (name.Equals("AK47"))
        {
            return WatchAdGetAK47GunMaxTime;
        }
        else if (name.Equals("Katana"))
        {
            return WatchAdGetKatanaGunMaxTime;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 得到武器看广告存时间名字
    /// </summary>
    public static string GetWatchGetGunAdTimeStr(string name)
    {
        if (name.Equals("Sniper"))
        {
            return "watchAdGetSinperGun";
        }
        else if (name.Equals("zuolun"))
        {
            return "WatchAdGetZuolunGun";
        }
        else if (name.Equals("AK47"))
        {
            return "WatchAdGetAK47Gun";
        }
        else if (name.Equals("Katana"))
        {
            return "WatchAdGetKatanaGun";
        }
        else
        {
            return string.Empty;
        }
    }
}
