/*
 * One weapon row of the loadout table. updateData shows the weapon and which buttons apply to it:
 * the lock and its level, buy (and the gift pack for the Sniper) when not owned, equip and compare
 * when owned but not in the focused slot, and the equipped sign when it is.
 */
using UnityEngine;

public class EquipTableWeaponCell : MonoBehaviour {
	public EquipManagerLogic manager;
	public UserWeapon weapon;

	public UISprite weaponSprite;
	public UILabel nameLabel;
	public GameObject lockObject;
	public UILabel unlockLabel;
	public GameObject buyBtn;
	public GameObject giftBtn;
	public GameObject equipBtn;
	public GameObject compareBtn;
	public GameObject equipedSign;

	public void updateData(){
		weaponSprite.spriteName = weapon.name;
		nameLabel.text = weapon.showName;

		bool has = weapon.hasWeapon();
		UserWeapon slotWeapon = manager.lastForceSlotName == "mainWeaponSlot" ? GameSetting.GetInstance().mainWeapon : GameSetting.GetInstance().secondWeapon;
		bool equiped = has && weapon == slotWeapon;

		lockObject.SetActive(weapon.isLocked);
		unlockLabel.text = "Lv." + weapon.unlockLevel;
		buyBtn.SetActive(!has && !weapon.isLocked);
		// The gift pack is offered for the Sniper until it has been bought or earned by ads.
		giftBtn.SetActive(!has && weapon.name == "Sniper" && PlayerPrefs.GetInt(MyTool.GetWatchGetGunAdTimeStr(weapon.name), 0) < MyTool.WatchAdGetSinperGunMaxTime);
		equipBtn.SetActive(has && !equiped);
		compareBtn.SetActive(has && !equiped);
		equipedSign.SetActive(equiped);
	}

	public void OnBuy(){
		manager.showBuyConfirm(weapon);
	}

	public void OnEquip(){
		manager.OnEquipWeapon(weapon);
	}

	public void OnCompare(){
		manager.ShowCompare(weapon);
	}
}
