/*
 * Fills a recommendation popup from fItem and buys it on confirm. updateData must run after fItem
 * is set: it shows the localized title and description, the price for five units of an item or one
 * character, and the item sprite. OnConfirm buys through GameSetting, asks updateGameObject by
 * SendMessage to show a shortage or auto-equip, asks it to refresh, then destroys the popup.
 */
using UnityEngine;
public class FailRecommendViewController : MonoBehaviour {

	public UILabel title;
	public UILabel description;//lable
	public GameObject num;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UISprite priceSprite;
	public UISprite itemSprite;

	public WeaponConfiguration.FailRecommendItem fItem;

	public GameObject updateGameObject;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void updateData(){
		if (fItem != null) {
			title.text = GameSetting.GetInstance().wordManager.GetWord (fItem.name);
			description.text = GameSetting.GetInstance().wordManager.GetWord (fItem.description);

			int units = 5;
			if(!fItem.isItem){
				units = 1;
			}
				
			// Any cash cost shows a cash price, otherwise a gold price; an item costing 2 cash
			// shows 10, because the cost is scaled by five.
			if(fItem.item.resource.cash>0){
				priceSprite.spriteName = "cash";
				priceLabel.text = (fItem.item.resource*units).cash.ToString();
			}else{
				priceSprite.spriteName = "gold";
				priceLabel.text = (fItem.item.resource*units).gold.ToString();
			}
			
			priceSprite.MakePixelPerfect();
			
			nameLabel.text =  fItem.item.name;
			itemSprite.spriteName = fItem.item.altasName;
			itemSprite.MakePixelPerfect();

			if(fItem.isItem){
					this.num.SetActive(true);
			}else{
					this.num.SetActive(false);
			}
			
		}
	}
	//购买赛后引导推荐的item
	public void OnConfirm(){
		if(fItem.isItem){
			//先钱 后数量
			if(!GameSetting.GetInstance().buyItems(fItem.item, 5) && updateGameObject!=null){
				// When the purchase fails, the owner receives the total cost of five units for its
				// shortage message.
				updateGameObject.SendMessage("ShowLuckOfMoney",  fItem.item.resource*5);
			}
			if(updateGameObject!=null){
				updateGameObject.SendMessage("updateData", SendMessageOptions.DontRequireReceiver);
			}
			Destroy(gameObject);
		}else{
			if(!GameSetting.GetInstance().buyCharacter(fItem.item)){
				updateGameObject.SendMessage("ShowLuckOfMoney", fItem.item.resource);
			}else{	//买了就自动装备
				this.updateGameObject.SendMessage ("tryEquipAutomatic", fItem.item);
			}
			updateGameObject.SendMessage("updateData", SendMessageOptions.DontRequireReceiver);
			Destroy(this.gameObject);
		}
	}
	
	public void OnClose(){
		Destroy (this.gameObject);
	}
}
