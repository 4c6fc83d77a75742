/*
 * Shows the event weapon a holiday gift box has won.
 */
using UnityEngine;

public class JalranoShopGiftWeapon : MonoBehaviour {
	public UISprite weaponSprite;
	public UILabel nameLabel;

	public void setWeaponInfo(UserWeapon w){
		weaponSprite.spriteName = w.name;
		nameLabel.text = w.showName;
	}

	public void OnClose(){
		Destroy(gameObject);
	}
}
