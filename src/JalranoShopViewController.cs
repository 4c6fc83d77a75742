/*
 * Runs the holiday event shop: gift boxes with random rewards, one-time gold gear, and
 * token-for-item trades. Every purchase handler changes balances on the GameSetting singleton's
 * playerConfiguration. It then shows a cloned popup and calls updateInfo and ct.updateUserInfo, so
 * the buttons and the top bar match the new balances. Each popup is a clone of an inspector
 * template, placed under the template's parent with unit scale and the template's local position.
 * A failed purchase leaves balances untouched and shows an out-of-resources popup instead.
 */
using UnityEngine;

public class JalranoShopViewController : MonoBehaviour {
    public JalranoTopBarViewController ct;

    public GameObject gbox;
    public GameObject ibox;
    public GameObject gWeaponSign;

    public AudioClip successClip;

    public GameObject r1Normal;
    public GameObject r1Acquired;
    public GameObject l2Normal;
    public GameObject l2Acquired;
    public GameObject r2Normal;
    public GameObject r2Acquired;

    public GameObject luckOfItemObject;
    public GameObject luckOfMoneyGameObject;

    public GameObject l1Free;
    public GameObject l1Gold1;
    public GameObject l1Gold2;

    /// <summary>
    /// Entering the shop draws the balances and button states, then records jalranoTutorialsState as
    /// 4 and saves it at once.
    /// </summary>
    void Start () {
        ct.updateUserInfo();
        updateInfo();
        GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState = 4;
        GameSetting.GetInstance().save();
	}
	void Update () {
	}

    /// <summary>
    /// Keeps each button's look in step with the purchase rules. The first gift shows as free until
    /// hasBuyJalranoGift is set. Each gold item shows its acquired state once the pack holds at least
    /// one, which matches the ownership checks in the buy handlers.
    /// </summary>
    public void updateInfo() {
        if (GameSetting.GetInstance().playerConfiguration.hasBuyJalranoGift) {
            l1Free.SetActive(false);
            l1Gold1.SetActive(true);
            l1Gold2.SetActive(true);
        }
        else {
            l1Free.SetActive(true);
            l1Gold1.SetActive(false);
            l1Gold2.SetActive(false);
        }

        //r1
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].id) <= 0) {
            r1Normal.SetActive(true);
            r1Acquired.SetActive(false);
        }
        else {
            r1Normal.SetActive(false);
            r1Acquired.SetActive(true);
        }
        //l2
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenClip.id) <= 0) {
            l2Normal.SetActive(true);
            l2Acquired.SetActive(false);
        }
        else {
            l2Normal.SetActive(false);
            l2Acquired.SetActive(true);
        }
        //r2
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenBullet.id) <= 0) {
            r2Normal.SetActive(true);
            r2Acquired.SetActive(false);
        }
        else {
            r2Normal.SetActive(false);
            r2Acquired.SetActive(true);
        }
    }

    /// <summary>
    /// The first gift is free and sets hasBuyJalranoGift; later gifts cost Resource(20, 0), taken
    /// before any roll. If the balance is short, the money popup opens and the method returns with
    /// nothing changed.
    /// </summary>
    public void OnBuyGift() {
        bool isFree = false;
        if (GameSetting.GetInstance().playerConfiguration.hasBuyJalranoGift) {
            if (GameSetting.GetInstance().playerConfiguration.resource >= new Resource(20, 0)) {
                GameSetting.GetInstance().playerConfiguration.resource -= new Resource(20, 0);
            } else {
                ShowLuckOfMoney(new Resource(20, 0));
                return;
            }
        }
        else {
            GameSetting.GetInstance().playerConfiguration.hasBuyJalranoGift = true;
            isFree = true;
        }

        bool hasReward = false;
        // A 0.1 percent roll tries for one of the three event weapons with up to three random
        // picks, and the first one the player does not yet own is granted. If every pick hits an
        // owned weapon or a name is not found, the gift box below is given instead.
        if (Random.value < 0.001f) {
            UserWeapon w = null;
            for (int i = 0; i < 3; i++) {
                switch (Random.Range(0, 3)) {
                    case 0:
                        w = GameSetting.GetInstance().weaponWithName("Shotgun_2");
                        break;
                    case 1:
                        w = GameSetting.GetInstance().weaponWithName("zuolun_2");
                        break;
                    case 2:
                        w = GameSetting.GetInstance().weaponWithName("AK47_2");
                        break;
                }
                if (w != null && !w.hasWeapon()) {
                    GameObject g = Instantiate(gWeaponSign) as GameObject;
                    g.transform.parent = gWeaponSign.transform.parent;
                    g.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    g.transform.localPosition = gWeaponSign.transform.localPosition;
                    g.SetActive(true);
                    g.GetComponent<JalranoShopGiftWeapon>().setWeaponInfo(w);
                    bool isOk = w.buy();
                    NGUITools.PlaySound(successClip);
                    hasReward = true;
                    break;
                }
            }
        }

        if (!hasReward) {
            JalranoResource r = new JalranoResource(0, 0, 0, 0);
            // kindCount is 2 or 3, the number of distinct resource kinds in the box. Each pass
            // sets a random kind to 1 to 3, and hitting a kind already set just rerolls its
            // amount, so the loop ends only once kindCount kinds are nonzero. Example: with
            // kindCount = 2, picks 0, 0, 2 give gingerbread (its amount from the second pick) and
            // tree, with snow left at 0.
            int kindCount = Random.Range(2, 4);
            while ((r.gingerbread > 0 ? 1 : 0) + (r.snow > 0 ? 1 : 0) + (r.tree > 0 ? 1 : 0) < kindCount) {
                switch (Random.Range(0, 3)) {
                    case 0:
                        r.gingerbread = Random.Range(1, 4);
                        break;
                    case 1:
                        r.snow = Random.Range(1, 4);
                        break;
                    case 2:
                        r.tree = Random.Range(1, 4);
                        break;
                }
            }
            // One box in five gets hats: 80 percent of those get 1, 15 percent get 2 and the rest
            // get 3, for overall chances of 16, 3 and 1 percent.
            if (Random.value < 0.2f) {
                float h = Random.value;
                if (h < 0.8f) {
                    r.hat = 1;
                } else if (h < 0.95f) {
                    r.hat = 2;
                } else {
                    r.hat = 3;
                }
            }
            // The free first gift always carries exactly one hat, overriding any rolled count.
            if (isFree) {
                r.hat = 1;
            }
            // The box is cloned like the other popups and gets this controller before showGift
            // receives the rolled resources.
            GameObject box = Instantiate(gbox) as GameObject;
            box.transform.parent = gbox.transform.parent;
            box.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            box.transform.localPosition = gbox.transform.localPosition;
            box.SetActive(true);
            box.GetComponent<JalranoGiftBoxViewController>().jalranoShopViewController = this;
            box.GetComponent<JalranoGiftBoxViewController>().showGift(r);
        }
        // Runs on both paths, so the free label turns to gold after the first gift and the charge
        // or flag is saved.
        updateInfo();
        GameSetting.GetInstance().save();
        ct.updateUserInfo();
    }

    /// <summary>
    /// Each gold item can be bought only while the pack holds none of it; otherwise the click just
    /// refreshes the screen. On success, tryToBuy takes the cost from jalranoResource and one
    /// bulletProofs[2] goes into the pack.
    /// </summary>
    public void OnBuyGoldArmor() {
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].id) <= 0) {
            JalranoResource r = new JalranoResource(0, 10, 0, 10);
            if (tryToBuy(r)) {
                GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2], 1);
                ShowItem(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2], 1);
            } else {
                ShowLuck();
            }
        }
        ct.updateUserInfo();
        updateInfo();
    }

    /// <summary>
    /// Same one-time flow as OnBuyGoldArmor, for the golden clip.
    /// </summary>
    public void OnBuyGoldClip() {
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenClip.id) <= 0) {
            JalranoResource r = new JalranoResource(20, 0, 0, 15);
            if (tryToBuy(r)) {
                GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.goldenClip, 1);
                ShowItem(GameSetting.GetInstance().weaponConfiguration.goldenClip, 1);
            } else {
                ShowLuck();
            }
        }
        ct.updateUserInfo();
        updateInfo();
    }

    public void OnBuyGoldBullets() {
        if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenBullet.id) <= 0) {
            JalranoResource r = new JalranoResource(0, 0, 20, 10);
            if (tryToBuy(r)) {
                GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.goldenBullet, 1);
                ShowItem(GameSetting.GetInstance().weaponConfiguration.goldenBullet, 1);
            } else {
                ShowLuck();
            }
        }
        ct.updateUserInfo();
        updateInfo();
    }

    /// <summary>
    /// Unlike the gold items, this trade can repeat, and each success grants five
    /// zombieAttractTarget items.
    /// </summary>
    public void OnBuyFake() {
        JalranoResource r = new JalranoResource(0, 5, 5, 0);
        if (tryToBuy(r)) {
            GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget, 5);
            ShowItem(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget, 5);
        } else {
            ShowLuck();
        }
        ct.updateUserInfo();
        updateInfo();
    }

    /// <summary>
    /// Repeatable like OnBuyFake, granting five timeFreeze items per success.
    /// </summary>
    public void OnBuyTime() {
        JalranoResource r = new JalranoResource(5, 0, 5, 0);
        if (tryToBuy(r)) {
            GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.timeFreeze, 5);
            ShowItem(GameSetting.GetInstance().weaponConfiguration.timeFreeze, 5);
        } else {
            ShowLuck();
        }
        ct.updateUserInfo();
        updateInfo();
    }

    /// <summary>
    /// Checks the whole cost with the JalranoResource &gt;= operator and subtracts only when that
    /// passes, so a failed buy leaves every balance as it was.
    /// </summary>
    private bool tryToBuy(JalranoResource r) {
        if (GameSetting.GetInstance().playerConfiguration.jalranoResource >= r) {
            GameSetting.GetInstance().playerConfiguration.jalranoResource -= r;
            return true;
        } else {
            return false;
        }
    }

    public void OnWeapon() {
        LevelController.GetInstance().loadLevelAsync("JalranoWeapon");
    }

    /// <summary>
    /// Refreshes only the top bar balances; the gift and item boxes hold this controller and can
    /// call it.
    /// </summary>
    public void showBoxResourceAnim() {
        ct.updateUserInfo();
    }

    /// <summary>
    /// The item box is cloned from ibox but placed under gbox's parent at gbox's position, so it
    /// appears where gift boxes do.
    /// </summary>
    void ShowItem(WeaponConfiguration.ShopItem item, int num) {
        GameObject g = Instantiate(ibox) as GameObject;
        g.transform.parent = gbox.transform.parent;
        g.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        g.transform.localPosition = gbox.transform.localPosition;
        g.SetActive(true);
        g.GetComponent<JalranoItemBoxViewController>().jalranoShopViewController = this;
        g.GetComponent<JalranoItemBoxViewController>().showItem(item, num);
    }

    void ShowLuck() {
        GameObject g = Instantiate(luckOfItemObject) as GameObject;
        g.transform.parent = luckOfItemObject.transform.parent;
        g.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        g.transform.localPosition = luckOfItemObject.transform.localPosition;
        g.SetActive(true);
    }

    /// <summary>
    /// The popup gets this object, the missing price and refreshed data before it is activated.
    /// </summary>
    public void ShowLuckOfMoney(Resource r) {
        GameObject g = Instantiate(luckOfMoneyGameObject) as GameObject;
        g.transform.parent = luckOfMoneyGameObject.transform.parent;
        g.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        g.transform.localPosition = luckOfMoneyGameObject.transform.localPosition;
        g.GetComponent<LuckOfMoneyController>().pushNotificationObject = this.gameObject;
        g.GetComponent<LuckOfMoneyController>().resource = r;
        g.GetComponent<LuckOfMoneyController>().updateData();
        g.SetActive(true);
    }

    /// <summary>
    /// transmitObject is set before the load so the shop scene receives "bank" when it starts.
    /// </summary>
    public void OnPushToBankLuckOfMoney() {
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevelAsync("shop");
        ct.GetComponent<JalranoTopBarViewController>().showLoading();
    }

    public void OnPushToBankLuckOfMoneyCash()
    {
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevelAsync("shop");
        ct.GetComponent<JalranoTopBarViewController>().showLoading();
    }
}
