/*
 * Drives the weapon shop screen: it builds a scrollable list of weapon cells, tracks one selected
 * weapon, and fills the detail panel for it with stats, stars, equip state, ammo, buy, upgrade or
 * unlock controls, and ad and gift offers. Start filters the weapon list, picks the first
 * selection, builds the cells and scrolls to the selection. The selection is a weapon handed over
 * through LevelController.transmitObject or, failing that, the main weapon. Selection changes and
 * purchases go through updateWeaponData, which runs the updateWeaponInfo coroutine and refreshes
 * each cell. Popups for confirming purchases, choosing an equip slot, lack of money and slot
 * unlocking are instantiated under popupParent and get this component or its GameObject as a back
 * reference.
 */
using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// Most fields are scene references set in the inspector; the state this class keeps itself is the
/// filtered weapon array, the selection and two flags, while ownership, levels and currency are
/// read from GameSetting and UserWeapon on each refresh.
/// </summary>
public class WeaponManagerLogic : MonoBehaviour
{
	public UIRoot root;
	
	public Transform camera;
	
	/// <summary>
	/// Weapon shown in the detail panel; every refresh reads from it, so it must be non-null before
	/// updateWeaponData runs.
	/// </summary>
	public UserWeapon currentSelectedWeapon;
	
	public UISprite nameSprite;
	
	public UISprite weaponSprite;
	
	public UILabel equipedLabel;
	
	public UISprite equipedSprite;
	
	public UISprite upgradeBuyBtnLabel;

    public UISprite equipBtnLabel;
	
	public GameObject upgradeBuyBtn;

    public GameObject equipBtn;

    public UIAtlas weaponAtlas;

    public UIGrid tableCellParent;

    public Transform weaponTableCell;

    public Transform weaponBuyConfirm;

    public UIPanel tablePanel;

    public UILabel description;

    public Transform chooseEquipWeaponIndex;

    public GameObject topBar;

    public Transform popupParent;

    public WeaponUI3DController weaponUI3DController;

    public WeaponUIProgress damageProgress;

    public WeaponUIProgress accProgress;

    public WeaponUIProgress fireProgress;

    public WeaponUIProgress reloadProgress;

    public WeaponUIProgress clipProgress;

    public GameObject luckOfMoneyGameObject;

    public UIWeaponStarController weaponStarController;

    public WeaponResourceLabel weaponResourceLabel;

    public GameObject upBtnObject;

    /// <summary>
    /// Width available for a full stat bar, set in Start as the root's fixed width minus 536; each
    /// bar background is a fraction of it.
    /// </summary>
    public float maxProcessBgWidth;

    /// <summary>
    /// Set in Start as maxProcessBgWidth / 2 + 352, e.g. 600 gives 652.
    /// </summary>
    public float processPosition;

    public UISprite damageProgressBg;
	
    public UISprite accProgressBg;

    public UISprite fireProgressBg;
	
    public UISprite reloadProgressBg;

    public UISprite clipProgressBg;

    /// <summary>
    /// OnUpgradeBuy does nothing while this is true; within this class it is only reset to false,
    /// in Start, OnSelectWeapon and the two reward callbacks.
    /// </summary>
    public bool isInUpgrading;

    public GameObject levelMaxObject;

    public GameObject ammoBtnObj;
    public GameObject ammoObj;
    public UILabel ammoPriceLabel;
    public UILabel restAmmoLabel;
    public UISprite ammoBtnBackground;
    /// <summary>
    /// Cached once in Start from whether the golden clip item id is non-empty; refreshes reuse this
    /// value rather than re-reading the configuration.
    /// </summary>
    protected bool hasGoldenClip;


    public GameObject weaponFlyingAmmo;

    public Transform weaponFlyingAmmoParent;

    public UISprite ammoSign;

    public UISprite featureSprite;

    public GameObject featureObject;

    public GameObject unlockRightWeaponSlotGameObject;

    public GameObject unlockWord;


    /// <summary>
    /// Weapons as listed on this screen after Start's filtering; cell order and every scroll index
    /// refer to this array, not to GameSetting.weapons.
    /// </summary>
    private UserWeapon[] weapons;

    // 獎勵彈窗
    public GameObject PopupWindowObject;

    public GameObject bigGiftObj;

    public GameObject watchAdBuy;
    public UILabel watchAdTime;

    public WeaponDamageAnimation damageLabel;

    public UILabel nextDamageLabel;

    // 彈藥增幅
    public UISprite buffUp;

    public GameObject giftPopup;

	// Use this for initialization
	public virtual void Start()
	{
        // A copy is filtered so removing entries does not alter the collection the foreach is
        // enumerating, which would throw.
        System.Collections.Generic.List<UserWeapon> listedWeapons = new System.Collections.Generic.List<UserWeapon>(GameSetting.GetInstance().weapons);

        foreach (UserWeapon userWeapon in GameSetting.GetInstance().weapons)
        {
            // Outside the isJalrano setting, the three "_2" weapons stay listed only once owned;
            // everything else in this class indexes the filtered array.
            if (!GameSetting.GetInstance().isJalrano)
            {
                if (!userWeapon.hasWeapon())
                {
                    if (userWeapon.name == "AK47_2" || userWeapon.name == "Shotgun_2" || userWeapon.name == "zuolun_2")
                    {
                        listedWeapons.Remove(userWeapon);
                    }
                }
            }
        }

        weapons = listedWeapons.ToArray();

        int scrollIndex = 0;
        // The scroll index defaults to the main weapon's position; if that weapon is not in the
        // filtered list the index stays 0.
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i] == GameSetting.GetInstance().mainWeapon)
            {
                scrollIndex = i;
            }
        }

        // A weapon passed in by the previous scene takes priority over the main weapon;
        // transmitObject is cleared so the handover is consumed only once.
        if (LevelController.GetInstance().transmitObject != null && LevelController.GetInstance().transmitObject is UserWeapon)
        {
            currentSelectedWeapon = LevelController.GetInstance().transmitObject as UserWeapon;

            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i] == currentSelectedWeapon)
                {
                    scrollIndex = i;
                }
            }

            LevelController.GetInstance().transmitObject = null;
        }
        else
        {
            currentSelectedWeapon = GameSetting.GetInstance().mainWeapon;

            // With no main weapon the first listed weapon is selected, which requires the filtered
            // array to be non-empty.
            if (currentSelectedWeapon == null)
            {
                currentSelectedWeapon = weapons[0];
            }
        }

        // 更新新配槍
        if (currentSelectedWeapon != null)
        {
            GameSetting.GetInstance().setNotNewWeapon(currentSelectedWeapon);
        }

        if (GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0)
        {
            hasGoldenClip = true;
        }
        else
        {
            hasGoldenClip = false;
        }

        // Cells are built before the first refresh so updateWeaponData finds them to update.
        initWeaponTable();
		
        updateWeaponData();
		
        // 進行顯示偏移調正
        if (scrollIndex - 1 > 0)
        {
            // Indexes of 2 or more are stepped back one row so the selection is not pinned to the
            // top; 0 and 1 stay as they are.
            scrollIndex = scrollIndex - 1;
        }
        if (scrollIndex > weapons.Length - 3)
        {
            // Clamped so the view does not scroll past the last three rows; e.g. 10 weapons with
            // the main at index 9: 9 → 8 → clamped to 7.
            scrollIndex = weapons.Length - 3;
        }
        Vector3 panelPosition = root.GetFixedPosition(tablePanel.transform.position);
        // Each row is 130 units tall. Raising the panel and lowering the clip centre by the same
        // amount scrolls the content while the visible window stays in place; index 4 shifts both
        // by 520.
        panelPosition.y = panelPosition.y + scrollIndex * 130;
        Vector4 clipRange = tablePanel.clipRange;
        clipRange.y = clipRange.y - scrollIndex * 130;

        tablePanel.transform.position = root.GetOriginalPosition(panelPosition);
        tablePanel.clipRange = clipRange;

        isInUpgrading = false;

        // For a fixed width of 1136 this gives 600, and processPosition becomes 652.
        maxProcessBgWidth = root.GetFixedWidth() - 536;

        processPosition = maxProcessBgWidth / 2 + 352;
	}

    /// <summary>
    /// 依照當前武器調整滾輪的位置
    /// </summary>
    public virtual void setUpWeapon()
    {
        int scrollIndex = 0;
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i] == currentSelectedWeapon)
            {
                scrollIndex = i;
            }
        }

        // The target index is kept within [1, Length - 2]; e.g. with 10 weapons, index 0 → 1 and
        // index 9 → 8.
        if (scrollIndex > weapons.Length - 2)
        {
            scrollIndex = weapons.Length - 2;
        }

        if (scrollIndex <= 0)
        {
            scrollIndex = 1;
        }

        Vector3 panelPosition = tablePanel.transform.localPosition;

        // Target local y is 35 + index × 130, so index 1 → 165; SpringPanel animates to it with
        // strength 13 instead of jumping there as Start does.
        Vector3 position = new Vector3(panelPosition.x, 35 + scrollIndex * 130, 0);

        SpringPanel.Begin(tablePanel.gameObject, position, 13);
    }

	public void OnBack()
	{
        // Saving before leaving makes changes made on this screen persist in the previous level.
        GameSetting.GetInstance().save();

		LevelController.GetInstance().backLastLevel();
	}

    public virtual void initWeaponTable()
    {
        // 先清除原有的武器預置格
        foreach (Transform t in tableCellParent.transform)
        {
            // Destroy is deferred to the end of the frame, so the old cells still exist while the
            // new ones are added.
            GameObject.Destroy(t.gameObject);
        }

        for (int i = 0; i < weapons.Length; i++)
        {
            Transform weaponCell = Instantiate(weaponTableCell, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
            weaponCell.parent = tableCellParent.transform;
            // Assigning a parent keeps world scale, so localScale is reset to 1 afterwards.
            weaponCell.localScale = new Vector3(1, 1, 1);
            // The cell gets this component and its weapon before updateData runs, so it has both
            // when it draws.
            weaponCell.gameObject.GetComponent<WeaponScenTableCell>().weaponManagerLogic = this;
            weaponCell.gameObject.GetComponent<WeaponScenTableCell>().weapon = weapons[i];
            weaponCell.gameObject.GetComponent<WeaponScenTableCell>().updateData();
        }

        tableCellParent.Reposition();
    }

	public void OnSelectWeapon (UserWeapon weapon) 
	{
        // A new selection clears the upgrade guard, refreshes the panel, clears the weapon's new
        // flag and springs the list to it, in that order.
        isInUpgrading = false;

		currentSelectedWeapon = weapon;
		updateWeaponData();

        // 更新新配槍
        GameSetting.GetInstance().setNotNewWeapon(weapon);

        setUpWeapon();
	}

    public void updateWeaponData(bool isUpgrade=false)
    {
        // The coroutine runs synchronously up to its first yield, which only happens when
        // isUpgrade is true, so a normal refresh is finished when this call returns.
        StartCoroutine(updateWeaponInfo(isUpgrade));

        // 更新武器滾輪
        foreach (Transform t in tableCellParent.transform)
        {
            // Every cell re-reads its data, not only the selected one.
            t.gameObject.GetComponent<WeaponScenTableCell>().updateData();
        }
    }

    /// <summary>
    /// Fills the detail panel from currentSelectedWeapon. With isUpgrade the stars and stat bars
    /// animate toward next-level values, and after one second the 3D upgrade effect plays and the
    /// top bar refreshes.
    /// </summary>
    protected virtual IEnumerator updateWeaponInfo(bool isUpgrade=false)
    {
        description.text = WordManager.Trim(GameSetting.GetInstance().wordManager.GetWord(currentSelectedWeapon.description));

        weaponUI3DController.weapon = currentSelectedWeapon;

        nameSprite.spriteName = currentSelectedWeapon.name;
		
		nameSprite.MakePixelPerfect();

        weaponResourceLabel.resource = currentSelectedWeapon.nextLevelResource;
        weaponResourceLabel.updateData();

        Debug.Log("currentSelectedWeapon.feature:" + currentSelectedWeapon.feature);
        if (currentSelectedWeapon.feature != null)
        {
            featureObject.SetActive(true);
            featureSprite.spriteName = currentSelectedWeapon.feature;
            featureSprite.MakePixelPerfect();
        }
        else
        {
            featureObject.SetActive(false);
        }

        // The main slot shows "1" and the second slot "2"; an equipped weapon has no equip button,
        // and an unequipped one gets it only when owned.
        if (currentSelectedWeapon == GameSetting.GetInstance().mainWeapon)
		{
			equipedSprite.gameObject.SetActive(true);
			equipedLabel.gameObject.SetActive(true);
			equipedLabel.text = "1";
            equipBtn.SetActive(false);
		}
        else if (currentSelectedWeapon == GameSetting.GetInstance().secondWeapon)
        {
            equipedSprite.gameObject.SetActive(true);
            equipedLabel.gameObject.SetActive(true);
            equipedLabel.text = "2";
            equipBtn.SetActive(false);
        }
        else
        {
            equipedSprite.gameObject.SetActive(false);
            equipedLabel.gameObject.SetActive(false);

            if(currentSelectedWeapon.hasWeapon())
            {
                equipBtn.SetActive(true);
            }
            else
            {
                equipBtn.SetActive(false);
            }
        }

        // 星星顯示
        if (!isUpgrade)
        {
            // setStar draws the level directly; upgrade animates the change.
            weaponStarController.setStar(currentSelectedWeapon.maxLevel, currentSelectedWeapon.level);
        }
        else
        {
            weaponStarController.upgrade(currentSelectedWeapon.maxLevel, currentSelectedWeapon.level);
        }

        upgradeBuyBtnLabel.gameObject.SetActive(true);
        if (currentSelectedWeapon.isLocked)
        {
            upgradeBuyBtnLabel.spriteName = "unlock";

            // The cash-unlock hint appears when the first property entry's gold cost is zero or
            // less, except for Sniper; e.g. unlockLevel 8 shows "Unlock with cash at Lv.8".
            if ((currentSelectedWeapon.weapon.property[0].resource.gold <= 0) && (!currentSelectedWeapon.name.Equals("Sniper")))
            {
                unlockWord.SetActive(true);
                unlockWord.GetComponent<UILabel>().text = "Unlock with cash at Lv." + currentSelectedWeapon.unlockLevel;
            }
            else
            {
                unlockWord.SetActive(false);
            }
        }
        else
        {
            unlockWord.SetActive(false);
        }

        // 等級滿了
        if (currentSelectedWeapon.isTopLevel)
        {
            upBtnObject.SetActive(false);

            levelMaxObject.SetActive(true);
        }
        else
        {
            upBtnObject.SetActive(true);

            levelMaxObject.SetActive(false);
        }

        // These checks override "unlock": an unlocked weapon with a level below 0 reads "buyWord",
        // and any level of 0 or more below the top reads "upgradeWord"; at top level neither
        // applies and the sprite keeps its earlier name.
        if (currentSelectedWeapon.level < 0 && !currentSelectedWeapon.isLocked)
        {
            upgradeBuyBtnLabel.spriteName = "buyWord";
        } 
        // 已經擁有
        if (currentSelectedWeapon.level >= 0 && !currentSelectedWeapon.isTopLevel)
        {
            upgradeBuyBtnLabel.spriteName = "upgradeWord";
        }

        upgradeBuyBtnLabel.MakePixelPerfect();

        // Melee and unowned weapons have no ammo row.
        if (currentSelectedWeapon.isMelee || !currentSelectedWeapon.hasWeapon())
        {
            ammoObj.SetActive(false);
            ammoBtnObj.SetActive(false);
        }
        else
        {
            // electricSaw counts the player's shared oil instead of its own restAmmo; otherwise
            // both branches apply the same three-way display.
            if (currentSelectedWeapon.name != "electricSaw")
            {
                ammoSign.spriteName = "zidan";
                
                ammoObj.SetActive(true);
                ammoBtnObj.SetActive(true);

                ammoPriceLabel.text = currentSelectedWeapon.buyAmmoResource().cash.ToString();

                // With a golden clip and at most 999 rounds the count shows as "~".
                if (!hasGoldenClip && currentSelectedWeapon.restAmmo <= 999)
                {
                    // Buying ammo is enabled only without a golden clip and at 999 or fewer.
                    restAmmoLabel.text = currentSelectedWeapon.restAmmo.ToString();

                    ammoBtnBackground.spriteName = "b1";
                    ammoBtnObj.GetComponent<Collider>().enabled = true;
                }
                else if (currentSelectedWeapon.restAmmo > 999)
                {
                    // Above 999 the label caps at "999", and the button is greyed with its
                    // collider disabled so it takes no clicks, with or without a golden clip; e.g.
                    // 1500 rounds shows "999".
                    restAmmoLabel.text = "999";

                    ammoBtnBackground.spriteName = "grayBtn";
                    ammoBtnObj.GetComponent<Collider>().enabled = false;
                }
                else
                {
                    restAmmoLabel.text = "~";

                    ammoBtnBackground.spriteName = "grayBtn";
                    ammoBtnObj.GetComponent<Collider>().enabled = false;
                }
            }
            else
            {
                ammoSign.spriteName = "oilSign";

                ammoObj.SetActive(true);
                ammoBtnObj.SetActive(true);

                ammoPriceLabel.text = currentSelectedWeapon.buyAmmoResource().cash.ToString();

                // Same thresholds applied to oil; e.g. 1000 oil shows "999" and disables buying.
                if (!hasGoldenClip && GameSetting.GetInstance().playerConfiguration.oil <= 999)
                {
                    restAmmoLabel.text = GameSetting.GetInstance().playerConfiguration.oil.ToString();

                    ammoBtnBackground.spriteName = "b1";
                    ammoBtnObj.GetComponent<Collider>().enabled = true;
                }
                else if (GameSetting.GetInstance().playerConfiguration.oil > 999)
                {
                    restAmmoLabel.text = "999";

                    ammoBtnBackground.spriteName = "grayBtn";
                    ammoBtnObj.GetComponent<Collider>().enabled = false;
                }
                else
                {
                    restAmmoLabel.text = "~";

                    ammoBtnBackground.spriteName = "grayBtn";
                    ammoBtnObj.GetComponent<Collider>().enabled = false;
                }
            }
        }

        if (!currentSelectedWeapon.hasWeapon())
        {
            // These weapons are obtained on the JalranoWeapon screen, so the price is hidden and the
            // label is raised to fill the space.
            if (currentSelectedWeapon.name == "AK47_2" || currentSelectedWeapon.name == "Shotgun_2" || currentSelectedWeapon.name == "zuolun_2")
            {
                weaponResourceLabel.gameObject.SetActive(false);
                upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76, 6, 0);
            }
            else
            {
                weaponResourceLabel.gameObject.SetActive(true);
                upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76, -9.3f , 0);
            }
        }
        else
        {
            weaponResourceLabel.gameObject.SetActive(true);
            upgradeBuyBtnLabel.transform.localPosition = new Vector3(-76, -9.3f, 0);
        }
            
        if (isUpgrade)
        {
            // Upgrade mode animates each value from current to next level with a duration argument
            // of 1; damage goes through damageLabel rather than damageProgress.
            damageLabel.aimTo(currentSelectedWeapon.Rdamage, 1);
            accProgress.aimTo((float)currentSelectedWeapon.Racc, (float)currentSelectedWeapon.NextLevelRacc, 1);
            fireProgress.aimTo((float)currentSelectedWeapon.RfireRate, (float)currentSelectedWeapon.NextLevelRfireRate, 1);
            reloadProgress.aimTo((float)currentSelectedWeapon.RreloadRate, (float)currentSelectedWeapon.NextLevelRreloadRate, 1);
            clipProgress.aimTo((float)currentSelectedWeapon.Rammo, (float)currentSelectedWeapon.NextLevelRammo, 1);
        }
        else
        {
            // Without an upgrade, pending animations are cleared and values set directly;
            // next-level markers are zero for unowned weapons.
            damageProgress.clearAim();
            accProgress.clearAim();
            fireProgress.clearAim();
            reloadProgress.clearAim();
            clipProgress.clearAim();

            damageLabel.setTargetNum(currentSelectedWeapon.Rdamage);
            accProgress.rate = (float)currentSelectedWeapon.Racc;
            fireProgress.rate = (float)currentSelectedWeapon.RfireRate;
            reloadProgress.rate = (float)currentSelectedWeapon.RreloadRate;
            clipProgress.rate = (float)currentSelectedWeapon.Rammo;

            if (!currentSelectedWeapon.hasWeapon())
            {
                nextDamageLabel.text = string.Empty;

                accProgress.nextLevelRate = 0;
                fireProgress.nextLevelRate = 0;
                reloadProgress.nextLevelRate = 0;
                clipProgress.nextLevelRate = 0;
            }
            else
            {
                if(currentSelectedWeapon.isTopLevel)
                {
                    nextDamageLabel.text = string.Empty;
                }

                accProgress.nextLevelRate = (float)currentSelectedWeapon.NextLevelRacc;
                fireProgress.nextLevelRate = (float)currentSelectedWeapon.NextLevelRfireRate;
                reloadProgress.nextLevelRate = (float)currentSelectedWeapon.NextLevelRreloadRate;
                clipProgress.nextLevelRate = (float)currentSelectedWeapon.NextLevelRammo;
            }
        }

        // Damage gain to the next level, e.g. 40 → 55 gives "+15"; it is blanked just below for
        // unowned and top-level weapons.
        nextDamageLabel.text = "+" + (currentSelectedWeapon.NextLevelRdamage - currentSelectedWeapon.Rdamage).ToString();

        if (!currentSelectedWeapon.hasWeapon())
        {
            nextDamageLabel.text = string.Empty;
        }
        else
        {
            if(currentSelectedWeapon.isTopLevel)
            {
                nextDamageLabel.text = string.Empty;
            }
        }

        // The buff marker shows whenever the golden bullet item id is non-empty.
        if (GameSetting.GetInstance().playerConfiguration.goldenBullet.itemId.Length > 0)
        {
            buffUp.gameObject.SetActive(true);
        }
        else
        {
            buffUp.gameObject.SetActive(false);
        }
		
        // Each bar background is the weapon's maximum fraction of maxProcessBgWidth plus 8 units,
        // 12 tall; e.g. maxRacc 0.5 with a width of 600 gives 308. The two-argument Vector3 for
        // the reload bar also leaves z at 0.
        accProgressBg.transform.localScale = new Vector3((float)currentSelectedWeapon.maxRacc * maxProcessBgWidth + 8, 12, 0);
        fireProgressBg.transform.localScale = new Vector3((float)currentSelectedWeapon.maxRfireRate * maxProcessBgWidth + 8, 12, 0);
        reloadProgressBg.transform.localScale = new Vector3((float)currentSelectedWeapon.maxRreloadRate * maxProcessBgWidth + 8, 12);
        clipProgressBg.transform.localScale = new Vector3((float)currentSelectedWeapon.maxRammo * maxProcessBgWidth + 8, 12, 0);

        // Real screen height over the root's design height, e.g. 1080 / 640 = 1.6875, passed to
        // each bar.
        float screenHeightRate = (float)Screen.height / root.manualHeight;

        accProgress.screenRate = screenHeightRate;
        fireProgress.screenRate = screenHeightRate;
        reloadProgress.screenRate = screenHeightRate;
        clipProgress.screenRate = screenHeightRate;

        // For locked or unowned weapons, Sniper offers the ad and the big gift and hides the
        // upgrade button; zuolun, AK47 and Katana offer the ad and keep it; other weapons get
        // neither offer.
        if (currentSelectedWeapon.isLocked || !currentSelectedWeapon.hasWeapon())
        {
            if (currentSelectedWeapon.name.Equals("Sniper"))
            {
                //update sniper's logic
                watchAdBuy.SetActive(true);
                bigGiftObj.SetActive(true);
                upBtnObject.SetActive(false);
                UpdateWatchGetSniperAdTime();
            }
            else if (currentSelectedWeapon.name.Equals("zuolun") || currentSelectedWeapon.name.Equals("AK47") || currentSelectedWeapon.name.Equals("Katana"))
            {
                watchAdBuy.SetActive(true);
                upBtnObject.SetActive(true);
                bigGiftObj.SetActive(false);
                UpdateWatchGetSniperAdTime(currentSelectedWeapon.name);
            }
            else
            {
                watchAdBuy.SetActive(false);
                bigGiftObj.SetActive(false);
            }
        }
        else
        {
            watchAdBuy.SetActive(false);
            bigGiftObj.SetActive(false);
        }
        // Only the upgrade path waits, so the 3D effect and the top-bar update come one second
        // later; otherwise updateUserInfo runs at once.
        if (isUpgrade)
        {
            yield return new WaitForSeconds(1);

            weaponUI3DController.ShowUpgrade();
        }

        topBar.SendMessage("updateUserInfo");
    }

	
	public virtual void OnUpgradeBuy()
	{
        // Unowned "_2" weapons leave for JalranoWeapon with the loading overlay shown; other
        // weapons below top level open the confirm popup, and top-level weapons do nothing.
        if (!isInUpgrading)
        {
            if (!currentSelectedWeapon.hasWeapon())
            {
                //回炉重造
                if (currentSelectedWeapon.name == "AK47_2")
                {
                    // The weapon is passed to JalranoWeapon through transmitObject, the same way
                    // Start receives it on return.
                    LevelController.GetInstance().transmitObject = currentSelectedWeapon;

                    LevelController.GetInstance().loadLevelAsync("JalranoWeapon");

                    topBar.GetComponent<TopBarLogic>().showLoading(true);

                    return;
                }

                if (currentSelectedWeapon.name == "Shotgun_2")
                {
                    LevelController.GetInstance().transmitObject = currentSelectedWeapon;

                    LevelController.GetInstance().loadLevelAsync("JalranoWeapon");

                    topBar.GetComponent<TopBarLogic>().showLoading(true);

                    return;
                }

                if (currentSelectedWeapon.name == "zuolun_2")
                {
                    LevelController.GetInstance().transmitObject = currentSelectedWeapon;

                    LevelController.GetInstance().loadLevelAsync("JalranoWeapon");

                    topBar.GetComponent<TopBarLogic>().showLoading(true);

                    return;
                }
            }

            if (!currentSelectedWeapon.isTopLevel)
            {
                Transform buyConfirm = Instantiate(weaponBuyConfirm, new Vector3(0, 0, 0), Quaternion.identity) as Transform;

                buyConfirm.gameObject.SetActive(true);
                buyConfirm.parent = popupParent;
                buyConfirm.localScale = new Vector3(1, 1, 1);

                // Only z changes, to -5; x and y stay where instantiation and parenting left them.
                buyConfirm.localPosition = new Vector3(buyConfirm.localPosition.x, buyConfirm.localPosition.y, -5);

                buyConfirm.gameObject.name = weaponBuyConfirm.gameObject.name + "_C";

                WeaponBuyConfirmLogic buyConfirmLogic = buyConfirm.gameObject.GetComponent<WeaponBuyConfirmLogic>();
                // The popup gets the weapon and a back reference to this component before it draws
                // itself with updateData.
                buyConfirmLogic.weapon = currentSelectedWeapon;
                buyConfirmLogic.weaponManagerLogic = this;
                buyConfirmLogic.updateData();
            }
        }
	}

    public void OnEquip()
    {
        // Opens the equip-slot chooser for the selected weapon, set up the same way as the buy
        // confirm popup.
        Transform chooseEquip = Instantiate(chooseEquipWeaponIndex, new Vector3(0, 0, 0), Quaternion.identity) as Transform;

        chooseEquip.gameObject.SetActive(true);
        chooseEquip.gameObject.name = chooseEquipWeaponIndex.gameObject.name + "_C";
        chooseEquip.parent = popupParent;
        chooseEquip.localScale = new Vector3(1, 1, 1);

        chooseEquip.localPosition = new Vector3(chooseEquip.localPosition.x, chooseEquip.localPosition.y, -5);

        ChooseEquipIndexController chooseEquipLogic = chooseEquip.gameObject.GetComponent<ChooseEquipIndexController>();
        chooseEquipLogic.weapon = currentSelectedWeapon;
        chooseEquipLogic.weaponManagerLogic = this;
        chooseEquipLogic.updateData();
    }


    void Update()
    {
        // Unity的滑鼠會自動Lock，導致無法操作，因此寫個方法手動Unlock
        Screen.lockCursor = false;
    }

    public void ShowLuckOfMoney(Resource r)
    {
        // Shows the lack-of-money popup for resource r, with this GameObject as its notification
        // target.
        GameObject popup = Instantiate(luckOfMoneyGameObject) as GameObject;
        popup.transform.parent = popupParent;
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.transform.localScale = new Vector3(1, 1, 1);
        popup.GetComponent<LuckOfMoneyController>().pushNotificationObject = this.gameObject;
        popup.GetComponent<LuckOfMoneyController>().resource = r;
        popup.GetComponent<LuckOfMoneyController>().updateData();
    }

    public void OnPushToBankLuckOfMoney()
    {
        // Both bank methods pass a string tag, "bank" or "bank_cash", through transmitObject into
        // the shop scene and show the loading overlay while it loads.
        LevelController.GetInstance().transmitObject = "bank";

        LevelController.GetInstance().loadLevelAsync("shop");

        topBar.GetComponent<TopBarLogic>().showLoading(true);
    }

    public void OnPushToBankLuckOfMoneyCash()
    {
        LevelController.GetInstance().transmitObject = "bank_cash";

        LevelController.GetInstance().loadLevelAsync("shop");

        topBar.GetComponent<TopBarLogic>().showLoading(true);
    }

    public void OnBuyAmmo()
    {
        // On success the panel refreshes and a flying-ammo animation for buyAmmoCount starts at
        // (38, 19); on failure the lack-of-money popup shows the ammo price.
        if (GameSetting.GetInstance().buyAmmo(currentSelectedWeapon))
        {
            updateWeaponData();

            GameObject weaponFlyingAmmoObj = Instantiate(weaponFlyingAmmo) as GameObject;
            weaponFlyingAmmoObj.transform.parent = weaponFlyingAmmoParent;
            weaponFlyingAmmoObj.transform.localPosition = new Vector3(38, 19, 0);
            weaponFlyingAmmoObj.transform.localScale = new Vector3(1, 1, 1);
            weaponFlyingAmmoObj.GetComponent<WeaponFlyingAmmoController>().startAnim(currentSelectedWeapon.buyAmmoCount, 1);
        }
        else
        {
            ShowLuckOfMoney(currentSelectedWeapon.buyAmmoResource());
        }
    }

    // 解鎖右武器欄
    public void ShowUnlockRightWeaponSlot()
    {
        // Opens the unlock confirm for the player's right weapon slot, with this GameObject as the
        // object to update.
        GameObject unlockItemConfirm = Instantiate(unlockRightWeaponSlotGameObject) as GameObject;
        unlockItemConfirm.transform.parent = popupParent;
        unlockItemConfirm.transform.localPosition = new Vector3(0, 0, -12);
        unlockItemConfirm.transform.localScale = new Vector3(1, 1, 1);

        UnlockItemConfirm unlockLogic = unlockItemConfirm.GetComponent<UnlockItemConfirm>();
        unlockLogic.updateObject = this.gameObject;
        unlockLogic.slot = GameSetting.GetInstance().playerConfiguration.rightWeapon;
        unlockLogic.updateData();
    }

    public void updateUnlockItemSlotForce()
    {
        OnEquip();
    }

    public void updateItemSprites()
    {
        updateWeaponData();
    }

    void UpdateWatchGetSniperAdTime(string name = "Sniper")
    {
        // Reads the watched-ad count for name from PlayerPrefs, default 0; at the maximum both
        // offers are hidden, otherwise the count shows as "current/max", e.g. "2/5".
        int currentTime = PlayerPrefs.GetInt(MyTool.GetWatchGetGunAdTimeStr(name), 0);
        if (currentTime >= MyTool.GetWatchGetGunAdMaxTime(name))
        {
            watchAdBuy.SetActive(false);
            bigGiftObj.SetActive(false);
        }
        else
        {
            watchAdTime.text = PlayerPrefs.GetInt(MyTool.GetWatchGetGunAdTimeStr(name), 0) + "/" + MyTool.GetWatchGetGunAdMaxTime(name);
        }
    }

    public void OnClickWatchAdBuyBtn()
    {
        // The top bar and the music flag are captured before the ad plays so both callbacks can
        // use them.
        TopBarLogic topBarLogic = FindObjectOfType<TopBarLogic>();

		bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;

        AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd06, () =>
            {
                //success callback
                int currentTime = PlayerPrefs.GetInt(MyTool.GetWatchGetGunAdTimeStr(currentSelectedWeapon.name), 0);
                PlayerPrefs.SetInt(MyTool.GetWatchGetGunAdTimeStr(currentSelectedWeapon.name), currentTime + 1);

                if (currentTime + 1 >= MyTool.GetWatchGetGunAdMaxTime(currentSelectedWeapon.name))
                {
                    currentSelectedWeapon.FreeBuy();
                    topBarLogic.ShowGetItem(currentSelectedWeapon.name,1);
                }

                // Same refresh sequence as OnSelectWeapon, followed by hiding the loading overlay.
                isInUpgrading = false;
                updateWeaponData();

                // 更新新配槍
                GameSetting.GetInstance().setNotNewWeapon(currentSelectedWeapon);

                setUpWeapon();
                topBarLogic.showLoading(false);

                // Music is switched back on only if it was on before the ad; it is never switched
                // off here.
                if (oldFlag)
                {
                    GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
                }
            }, () =>
            {
                // On failure only the overlay and the music flag are restored; the counter is
                // unchanged.
                topBarLogic.showLoading(false);
                if (oldFlag)
                {
                    GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
                }
            });
    }

    void ShowGiftPopup()
    {
        giftPopup.SetActive(true);
    }

    public void OnClickGiftPopupClose()
    {
        giftPopup.SetActive(false);
    }

    public void OnClickGiftPopupSure()
    {
        TopBarLogic topBarLogic = FindObjectOfType<TopBarLogic>();

        // topBarLogic may be null here, so each use in this method is guarded.
        if (topBarLogic != null)
        {
            topBarLogic.showLoading(true);
        }

        // On a successful purchase the weapon is granted along with 50 gold and 10000 cash, a
        // fixed value is stored under the "watchAdGetSinperGun" key, and the panel refreshes as
        // after a selection before the popup closes; on failure only the overlay is hidden.
        PaymentTool.PurchaseProduct(12
           , string.Empty, (string str) =>
        {
            currentSelectedWeapon.FreeBuy();

            // 給硬幣 + 給現金
            GameSetting.GetInstance().addGold(50);
            GameSetting.GetInstance().addCash(10000);

            PlayerPrefs.SetInt("watchAdGetSinperGun", 5);

            if (topBarLogic != null)
            {
                topBarLogic.updateUserInfo();
                topBarLogic.showLoading(false);
                topBarLogic.ShowGetItem(currentSelectedWeapon.name,1);
            }

            isInUpgrading = false;
            updateWeaponData();

            // 更新新配槍
            GameSetting.GetInstance().setNotNewWeapon(currentSelectedWeapon);

            setUpWeapon();

            OnClickGiftPopupClose();

        }, () =>
            {
                if (topBarLogic != null)
                {
                    topBarLogic.showLoading(false);
                }
            });
    }

    public void OnClickBigGiftBtn()
    {
        ShowGiftPopup();
    }
}
