/*
 * Receiver for messages addressed by method name, relaying payment, gift, ad and panel-state
 * events into GameSetting and on to scene objects. Each relay looks up PanelLogic or
 * ShopManagerLogic with GameObject.Find and silently skips when that object is absent.
 * disablePanelEvent and enablePanelEvent form a pair around the music setting, with lastMusicV
 * holding the value to restore.
 */
using UnityEngine;
using System;

public class SomeCallBacks : MonoBehaviour 
{
    /// <summary>
    /// Defaults to true, so enablePanelEvent called without a prior disablePanelEvent turns music
    /// on.
    /// </summary>
    public bool lastMusicV = true;

    void Awake()
    {
        AddVirtualCash();
    }

    void PaidSuccess()
    {
        CheckPayItems();
    }

    void AddVirtualCash()
    {
        CheckVirualCash();
    }

    void AddGiftGold(string gold)
    {
        // int.Parse throws on a non-numeric string, so nothing is added and the top bar is not
        // refreshed; the gold argument goes to addCash.
        GameSetting.GetInstance().addCash(int.Parse(gold));

        GameObject PanelLogic = GameObject.Find("PanelLogic");
        if (PanelLogic != null)
        {
            PanelLogic.SendMessage("updateTopBar");
        }
    }
    void AddGiftGem(string gem)
    {
        GameSetting.GetInstance().addGold(int.Parse(gem));

        GameObject PanelLogic = GameObject.Find("PanelLogic");
        if (PanelLogic != null)
        {
            PanelLogic.SendMessage("updateTopBar");
        }
    }
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // On regaining focus, payment items and virtual cash are checked again.
            CheckPayItems();
            AddVirtualCash();
        }
    }

    void PaySuccess(string sku)
    {
        Debug.Log("PaySuccess:"+sku);
        GameSetting.GetInstance().OnPaySuccess(sku);

        GameObject ShopManagerLogic = GameObject.Find("ShopManagerLogic");
        if (ShopManagerLogic != null)
        {
            ShopManagerLogic.SendMessage("OnPaySuccess");
        }

        GameObject PanelLogic = GameObject.Find("PanelLogic");
        if (PanelLogic != null)
        {
            PanelLogic.SendMessage("OnPaySuccess");
        }
    }


    void CheckPayItems()
    {
        try
        {

        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    void CheckVirualCash()
    {
    }

    void OnVungleAdEnd()
    {
        Debug.Log("Vungle End U3D");


        GameObject PanelLogic = GameObject.Find("PanelLogic");
        if (PanelLogic != null)
        {
            PanelLogic.SendMessage("OnVungleAdEnd");
        }
    }

    void disablePanelEvent()
    {
        Debug.Log("disablePanelEvent");
        // A second call before enablePanelEvent would store false here, so music would stay off
        // after enabling.
        lastMusicV = GameSetting.GetInstance().playerConfiguration.isMusicOn;
        GameSetting.GetInstance().playerConfiguration.isMusicOn = false;
        GameObject PanelLogic = GameObject.Find("PanelLogic");
        if (PanelLogic != null)
        {
            PanelLogic.SendMessage("disablePanelEvent");
        }
    }
    void enablePanelEvent()
    {
        Debug.Log("enablePanelEvent");
        GameSetting.GetInstance().playerConfiguration.isMusicOn = lastMusicV;
        GameObject PanelLogic = GameObject.Find("PanelLogic");
        if (PanelLogic != null)
        {
            PanelLogic.SendMessage("enablePanelEvent");
        }
    }
}
