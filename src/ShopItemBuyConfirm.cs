/*
 * Confirmation dialog for consumables sold in batches of defaultBuyNum. updateData shows the batch
 * price. OnConfirm buys the batch through GameSetting and refreshes updateGameObject. For the Med
 * Kit, a watch button grants a free batch after a video ad.
 */
using UnityEngine;

public class ShopItemBuyConfirm : MonoBehaviour {
	public const int defaultBuyNum = 5;//one time buy 5
	
	public WeaponConfiguration.ShopItem item;
	
	public UILabel descriptionLabel;
	public UISprite priceSprite;
	public UILabel priceLabel;
	
	public GameObject updateGameObject;
	
	public UILabel nameLabel;
	public UISprite itemSprite;
	
	
	public GameObject WatchBtn;
	

	void Start() {
		
	}
	

	void Update() {
		if (Input.GetKeyUp (KeyCode.Escape) && GameSetting.GetInstance ().isTutorialsOver) {
			OnClose ();
		}
	}
	
	public void OnClose() {
		Destroy (gameObject);
	}

	public void OnConfirm() {
		// A failed purchase reports the whole batch price, not the unit price.
		if(!GameSetting.GetInstance().buyItems(item,defaultBuyNum))
		{
			updateGameObject.SendMessage("ShowLuckOfMoney",item.resource*defaultBuyNum);
		}
		if(updateGameObject != null)
		{
			updateGameObject.SendMessage("UpdateDataInTable");
		}
		Destroy(gameObject);
	}
	
	public void updateData()
	{
	
	
		descriptionLabel.text = GameSetting.GetInstance().wordManager.GetWord(item.description);
		if(item.resource.cash > 0)
		{
			priceSprite.spriteName = "cash";	
			// The resource is multiplied before cash is read, so a unit price of 40 shows 200.
			priceLabel.text = (item.resource*defaultBuyNum).cash+"";
		}
		else
		{
			priceSprite.spriteName = "gold";	
			priceLabel.text = (item.resource*defaultBuyNum).gold+"";

		}
		priceSprite.MakePixelPerfect ();
		nameLabel.text = item.name;
		itemSprite.spriteName = item.altasName;
		itemSprite.MakePixelPerfect ();
		
		//temporary deal with medkit watch a advertisement
		WatchBtn.SetActive (item.name.Equals ("Med Kit"));
	}
	
	public void ClickWatchBtn(){
		TopBarLogic topBarLogic = FindObjectOfType<TopBarLogic>();
		// The music flag is captured before the ad, so either callback can switch music back on if
		// it was on when the button was pressed.
		bool oldFlag = GameSetting.GetInstance ().playerConfiguration.isMusicOn;
		AdTool.ShowAdAndVideo (AdTool.AdShowType.VideoAd05, () => {
			// The reward item is built here with fixed Med Kit fields rather than taken from item.
			GameSetting.GetInstance ().rewardItems (new WeaponConfiguration.ShopItem(){
				altasName = "healthRecover",
				name = "Med Kit",
				id = "800001",
				description = "id800001"
			}, defaultBuyNum);
			if (updateGameObject != null) {
				updateGameObject.SendMessage ("UpdateDataInTable");
			}
			if(oldFlag){
				GameSetting.GetInstance ().playerConfiguration.isMusicOn = true;
			}
			OnClose ();
			if (topBarLogic != null) {
				topBarLogic.showLoading (false);
				topBarLogic.ShowGetItem ("healthRecover", defaultBuyNum);
			}
		}, () =>{
			if (updateGameObject != null) {
				updateGameObject.SendMessage ("UpdateDataInTable");
			}
			if(oldFlag){
				GameSetting.GetInstance ().playerConfiguration.isMusicOn = true;
			}
			OnClose ();
			if (topBarLogic != null) {
				topBarLogic.showLoading (false);
			}
		});
	}
}
