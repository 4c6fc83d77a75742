/*
 * "Equip as 1 or 2" dialog of the weapon screen. It shows what each slot holds; slot 2 shows a lock
 * while the right weapon slot is locked, and choosing it then opens the unlock confirm instead (after
 * an unlock the weapon screen opens this dialog again). Equipping refreshes the weapon screen.
 */
using UnityEngine;

public class ChooseEquipIndexController : MonoBehaviour {
	public UserWeapon weapon;
	public WeaponManagerLogic weaponManagerLogic;

	public UISprite mainWeaponSprite;
	public UISprite secondWeaponSprite;

	public void updateData(){
		UserWeapon main = GameSetting.GetInstance().mainWeapon;
		UserWeapon second = GameSetting.GetInstance().secondWeapon;
		mainWeaponSprite.spriteName = main != null ? main.name : "empty";
		if(!isRightSlotUnlocked()){
			secondWeaponSprite.spriteName = "lock";
		}else{
			secondWeaponSprite.spriteName = second != null ? second.name : "empty";
		}
	}

	bool isRightSlotUnlocked(){
		return GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState > 0;
	}

	public void OnEquipMain(){
		GameSetting.GetInstance().mainWeapon = weapon;
		weaponManagerLogic.updateWeaponData();
		Destroy(gameObject);
	}

	public void OnEquipSecond(){
		if(!isRightSlotUnlocked()){
			weaponManagerLogic.ShowUnlockRightWeaponSlot();
		}else{
			GameSetting.GetInstance().secondWeapon = weapon;
			weaponManagerLogic.updateWeaponData();
		}
		Destroy(gameObject);
	}

	public void OnClose(){
		Destroy(gameObject);
	}
}
