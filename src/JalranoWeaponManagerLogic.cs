/*
 * Adapts the weapon screen to the three event weapons, AK47_2, Shotgun_2 and zuolun_2, which are
 * bought with event resources. Owned weapons go through the base class for upgrades and info.
 * Unowned ones show their resource cost and use the purchase path here. Another scene can
 * preselect a weapon by putting a UserWeapon in LevelController's transmitObject.
 */
using System.Collections;
using UnityEngine;

public class JalranoWeaponManagerLogic : WeaponManagerLogic {
    public AudioClip successClip;
    public JalranoWeaponResourceItem[] jalranoWeaponResourceItem;
    public GameObject luckItem;

    /// <summary>
    /// Defaults to AK47_2, switches to a passed-in UserWeapon, and clears transmitObject so the
    /// selection is used only once.
    /// </summary>
    public override void Start() {
        int weaponIndex = 0;
        this.currentSelectedWeapon = GameSetting.GetInstance().weaponWithName("AK47_2");
        if (LevelController.GetInstance().transmitObject != null && LevelController.GetInstance().transmitObject is UserWeapon) {
            this.currentSelectedWeapon = (UserWeapon) LevelController.GetInstance().transmitObject;
            if (this.currentSelectedWeapon.name == "Shotgun_2") {
                weaponIndex = 1;
            } else if (this.currentSelectedWeapon.name == "zuolun_2") {
                weaponIndex = 2;
            }
            LevelController.GetInstance().transmitObject = null;
        }
        if (GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0) {
            this.hasGoldenClip = true;
        } else {
            this.hasGoldenClip = false;
        }
        this.initWeaponTable();
        this.isInUpgrading = false;
        // Example: a fixed width of 1136 gives a bar width of 600 and a position of 300 + 352 =
        // 652.
        this.maxProcessBgWidth = this.root.GetFixedWidth() - 536f;
        this.processPosition = this.maxProcessBgWidth / 2f + 352f;
        this.updateWeaponData(false);
    }

    /// <summary>
    /// Clears the table, then adds one cell for each event weapon in the order it appears in
    /// GameSetting's weapons, leaving other weapons out. Destroy removes the old cells at the end
    /// of the frame.
    /// </summary>
    public override void initWeaponTable() {
        foreach (Transform t in this.tableCellParent.transform) {
            Object.Destroy(t.gameObject);
        }
        for (int i = 0; i < GameSetting.GetInstance().weapons.Length; i++) {
            UserWeapon w = GameSetting.GetInstance().weapons[i];
            if (w.name == "AK47_2" || w.name == "Shotgun_2" || w.name == "zuolun_2") {
                Transform r = Instantiate(this.weaponTableCell, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as Transform;
                r.parent = this.tableCellParent.transform;
                r.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                r.gameObject.GetComponent<WeaponScenTableCell>().weaponManagerLogic = this;
                r.gameObject.GetComponent<WeaponScenTableCell>().weapon = w;
                r.gameObject.GetComponent<WeaponScenTableCell>().updateData();
            }
        }
        this.tableCellParent.Reposition();
    }

    /// <summary>
    /// Overrides the base with no action, so this screen does no weapon setup here.
    /// </summary>
    public override void setUpWeapon() {
    }

    /// <summary>
    /// This is not an iterator, since it has no yield, so the layout changes run as soon as it is
    /// called and the base coroutine is returned for the caller to run. The costs shown here are
    /// separate literals from those charged in OnUpgradeBuy, so a price change must be made in both
    /// places.
    /// </summary>
    protected override IEnumerator updateWeaponInfo(bool isUpgrade) {
        if (!this.currentSelectedWeapon.hasWeapon()) {
            foreach (JalranoWeaponResourceItem resourceItem in jalranoWeaponResourceItem) {
                resourceItem.gameObject.SetActive(true);
            }
            // Slots 0 to 2 are filled, so jalranoWeaponResourceItem needs at least three entries;
            // the first slot always shows hats.
            if (currentSelectedWeapon.name == "AK47_2") {
                jalranoWeaponResourceItem[0].setResource("hat", 10);
                jalranoWeaponResourceItem[1].setResource("snow", 30);
                jalranoWeaponResourceItem[2].setResource("tree", 30);
            }
            if (currentSelectedWeapon.name == "Shotgun_2") {
                jalranoWeaponResourceItem[0].setResource("hat", 30);
                jalranoWeaponResourceItem[1].setResource("tree", 50);
                jalranoWeaponResourceItem[2].setResource("gingerbread", 50);
            }
            if (currentSelectedWeapon.name == "zuolun_2") {
                jalranoWeaponResourceItem[0].setResource("hat", 20);
                jalranoWeaponResourceItem[1].setResource("gingerbread", 30);
                jalranoWeaponResourceItem[2].setResource("snow", 30);
            }
            this.weaponResourceLabel.gameObject.SetActive(false);
            // The button label sits higher while the resource items are shown and moves back down
            // when the plain label returns.
            this.upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76f, 6f, 0f);
        } else {
            foreach (JalranoWeaponResourceItem resourceItem in jalranoWeaponResourceItem) {
                resourceItem.gameObject.SetActive(false);
            }
            this.weaponResourceLabel.gameObject.SetActive(true);
            this.upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76f, -9.3f, 0f);
        }
        return base.updateWeaponInfo(isUpgrade);
    }

    /// <summary>
    /// Owned weapons go to the base upgrade. Otherwise the full JalranoResource cost of the selected
    /// weapon is checked and deducted in one step, and a short balance changes nothing and shows
    /// the out-of-resources popup. A weapon not among the three leaves buy false and does nothing.
    /// </summary>
    public override void OnUpgradeBuy() {
        if (this.currentSelectedWeapon.hasWeapon()) {
            base.OnUpgradeBuy();
        } else {
            bool buy = false;
            if (this.currentSelectedWeapon.name == "AK47_2") {
                JalranoResource r = new JalranoResource(30, 30, 0, 10);
                if (GameSetting.GetInstance().playerConfiguration.jalranoResource >= r) {
                    buy = true;
                    GameSetting.GetInstance().playerConfiguration.jalranoResource -= r;
                } else {
                    ShowLuckItem();
                }
            }
            if (this.currentSelectedWeapon.name == "Shotgun_2") {
                JalranoResource r = new JalranoResource(0, 50, 50, 30);
                if (GameSetting.GetInstance().playerConfiguration.jalranoResource >= r) {
                    buy = true;
                    GameSetting.GetInstance().playerConfiguration.jalranoResource -= r;
                } else {
                    ShowLuckItem();
                }
            }
            if (this.currentSelectedWeapon.name == "zuolun_2") {
                JalranoResource r = new JalranoResource(30, 0, 30, 20);
                if (GameSetting.GetInstance().playerConfiguration.jalranoResource >= r) {
                    buy = true;
                    GameSetting.GetInstance().playerConfiguration.jalranoResource -= r;
                } else {
                    ShowLuckItem();
                }
            }
            // After a purchase the weapon is equipped at once and the screen redraws through
            // updateWeaponData(true).
            if (buy) {
                bool isOk = this.currentSelectedWeapon.buy();
                NGUITools.PlaySound(successClip);
                this.OnEquip();
                this.updateWeaponData(true);
            }
        }
    }

    public void OnShop() {
        LevelController.GetInstance().loadLevelAsync("JalranoShop");
    }

    /// <summary>
    /// Unlike the shop popups, this one goes under popupParent at its origin.
    /// </summary>
    private void ShowLuckItem() {
        GameObject g = Instantiate(luckItem) as GameObject;
        g.transform.parent = popupParent;
        g.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        g.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        g.SetActive(true);
    }
}
