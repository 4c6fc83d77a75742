/*
 * Compare popup of the loadout: the weapon in the focused slot (left, may be empty) beside the one
 * tapped in the table (right). Each side shows the weapon and its damage, fire rate, reload time and
 * clip size.
 */
using UnityEngine;

public class EquipWeaponCompareManager : MonoBehaviour {
	public UserWeapon leftWeapon;
	public UserWeapon rightWeapon;

	public GameObject leftObject;
	public UISprite leftSprite;
	public UILabel leftName;
	public UILabel leftDamage;
	public UILabel leftFireRate;
	public UILabel leftReload;
	public UILabel leftAmmo;

	public UISprite rightSprite;
	public UILabel rightName;
	public UILabel rightDamage;
	public UILabel rightFireRate;
	public UILabel rightReload;
	public UILabel rightAmmo;

	public void UpdateData(){
		leftObject.SetActive(leftWeapon != null);
		if(leftWeapon != null){
			showWeapon(leftWeapon, leftSprite, leftName, leftDamage, leftFireRate, leftReload, leftAmmo);
		}
		showWeapon(rightWeapon, rightSprite, rightName, rightDamage, rightFireRate, rightReload, rightAmmo);
	}

	void showWeapon(UserWeapon w, UISprite sprite, UILabel nameLabel, UILabel damage, UILabel fireRate, UILabel reload, UILabel ammo){
		sprite.spriteName = w.name;
		nameLabel.text = w.showName;
		damage.text = w.damage.ToString();
		fireRate.text = w.fireRate.ToString("0.##");
		reload.text = w.reloadRate.ToString("0.##");
		ammo.text = w.ammo.ToString();
	}

	public void OnClose(){
		Destroy(gameObject);
	}
}
