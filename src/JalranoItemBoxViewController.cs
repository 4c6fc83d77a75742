/*
 * Shows an item the holiday event shop has just given (the shop already put it in the pack).
 */
using UnityEngine;

public class JalranoItemBoxViewController : MonoBehaviour {
	public JalranoShopViewController jalranoShopViewController;

	public UISprite itemSprite;
	public UILabel numLabel;

	public void showItem(WeaponConfiguration.ShopItem item, int num){
		itemSprite.spriteName = item.altasName;
		itemSprite.MakePixelPerfect();
		numLabel.text = "x" + num;
	}

	public void OnClose(){
		Destroy(gameObject);
	}
}
