/*
 * Drives a confirm dialog for buying, unlocking or upgrading one UserWeapon. Whoever opens it
 * assigns weapon and weaponManagerLogic, then calls updateData to fill the text, price, stars and
 * stat bars. OnConfirm calls weapon.buy(): on failure it reports the shortfall through
 * weaponManagerLogic, and on success it plays successClip and either equips (buy or unlock) or
 * refreshes the weapon data (upgrade). The dialog destroys itself in every case, as OnClose and
 * Escape do once the tutorials are over. The video button plays an ad that rewards 1500 cash.
 */
using UnityEngine;

public class WeaponBuyConfirmLogic : MonoBehaviour {
    public WeaponManagerLogic weaponManagerLogic;
    public UserWeapon weapon;

    public UILabel description;
    public UILabel priceLabel;
    public UISprite priceSprite;
    public UISprite weaponSprite;
    public UILabel weaponName;
    public WeaponUIProgress damageProgress;
    public WeaponUIProgress accProgress;
    public WeaponUIProgress fireProgress;
    public WeaponUIProgress reloadProgress;
    public WeaponUIProgress clipProgress;
    public UISprite damageProgressBg;
    public UISprite accProgressBg;
    public UISprite fireProgressBg;
    public UISprite reloadProgressBg;
    public UISprite clipProgressBg;
    public UIWeaponStarController star;
    /// <summary>
    /// True for buy and unlock, false for upgrade; OnConfirm uses it to choose between equipping
    /// and refreshing.
    /// </summary>
    public bool isBuyOrUnlock;
    public AudioClip successClip;

    public UILabel damageLabel;

    public GameObject videoBtnObj;

    /// <summary>
    /// Width of a stat background bar at a max ratio of 1, before the 11 units of padding that
    /// updateData adds.
    /// </summary>
    public float maxProcessBgWidth = 137;

    private void Start() {

    }

    private void Update() {
        if(Input.GetKeyUp(KeyCode.Escape)&&GameSetting.GetInstance().isTutorialsOver) {
            OnClose();
        }
    }

    public void updateData() {
        if(weapon!=null) {
            string actionString = "buy";
            // Owned weapons show level+1 filled stars; unowned ones show none.
            if(!weapon.hasWeapon()) {
                star.setStar(weapon.maxLevel,0);
            } else {
                star.setStar(weapon.maxLevel,weapon.level+1);
            }
            isBuyOrUnlock = true;
            if(weapon.isLocked) {
                actionString = "unlock";
                isBuyOrUnlock = true;
                videoBtnObj.SetActive(false);
            }
            // Checked after the locked test, so an owned weapon reads as an upgrade even if
            // isLocked is set; a weapon neither locked nor owned keeps "buy" and leaves
            // videoBtnObj as it was.
            if(weapon.hasWeapon()) {
                actionString = "upgrade";
                isBuyOrUnlock = false;
                videoBtnObj.SetActive(true);
            }
            description.text = "Are you sure to "+actionString+"?";
            if(weapon.nextLevelResource.cash>0) {
                priceSprite.spriteName = "cash";
                priceLabel.text = weapon.nextLevelResource.cash.ToString();
            } else {
                priceSprite.spriteName = "gold";
                priceLabel.text = weapon.nextLevelResource.gold.ToString();
            }
            priceSprite.MakePixelPerfect();
            weaponName.text = weapon.showName;
            weaponSprite.spriteName = weapon.name;
            // Background width follows the weapon's max ratio: maxRdamage 0.5 gives 0.5*137+11 =
            // 79.5 units, at a fixed height of 13.
            damageProgressBg.transform.localScale = new Vector3((float)weapon.maxRdamage*maxProcessBgWidth+11,13,0);
            accProgressBg.transform.localScale = new Vector3((float)weapon.maxRacc*maxProcessBgWidth+11,13,0);
            fireProgressBg.transform.localScale = new Vector3((float)weapon.maxRfireRate*maxProcessBgWidth+11,13,0);
            reloadProgressBg.transform.localScale = new Vector3((float)weapon.maxRreloadRate*maxProcessBgWidth+11,13,0);
            clipProgressBg.transform.localScale = new Vector3((float)weapon.maxRammo*maxProcessBgWidth+11,13,0);

            // Every bar's nextLevelRate is zeroed; damage gets its value as text in damageLabel
            // rather than as a rate.
            damageProgress.nextLevelRate = 0;
            accProgress.nextLevelRate = 0;
            fireProgress.nextLevelRate = 0;
            reloadProgress.nextLevelRate = 0;
            clipProgress.nextLevelRate = 0;

            accProgress.rate = (float)weapon.NextLevelRacc;
            fireProgress.rate = (float)weapon.NextLevelRfireRate;
            reloadProgress.rate = (float)weapon.NextLevelRreloadRate;
            clipProgress.rate = (float)weapon.NextLevelRammo;
            damageLabel.text = weapon.NextLevelRdamage.ToString();
        }
    }

    public void OnClose() {
        Destroy(gameObject);
    }

    public void OnConfirm() {
        if(weapon!=null) {
            if(!weapon.buy()) {
                weaponManagerLogic.ShowLuckOfMoney(weapon.nextLevelResource);
            } else {
                NGUITools.PlaySound(successClip);
                if(isBuyOrUnlock) {
                    weaponManagerLogic.OnEquip();
                } else {
                    weaponManagerLogic.updateWeaponData(true);
                }
            }
        }
        Destroy(gameObject);
    }

    public void OnClickVideoBtn() {
        TopBarLogic topBarLogic = FindObjectOfType<TopBarLogic>();
        // The music setting is read before the ad so both callbacks can switch it back on if it
        // was on.
        bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
        AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd03,() => {
            GameSetting.GetInstance().addCash(1500);
            topBarLogic.updateUserInfo();
            topBarLogic.showLoading(false);
            if(oldFlag) {
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
            }
            topBarLogic.ShowGetItem("cash",1500);
        },() => {
            topBarLogic.showLoading(false);
            if(oldFlag) {
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
            }
        });
    }
}
