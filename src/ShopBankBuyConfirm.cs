/*
 * Confirmation dialog for a bank payment. updateData fills the sprite, the real-money price and
 * the resource amount. OnConfirm credits the resource through GameSetting, asks updateGameObject
 * to refresh its table, then destroys the dialog. Once tutorials are over, Escape or OnClose
 * destroys it without buying.
 */
using UnityEngine;

public class ShopBankBuyConfirm : MonoBehaviour {
	public WeaponConfiguration.Payment payment;
	
	public UISprite itemSprite;
	public UILabel descriptionLabel;
	
	public UISprite priceSprite;
	public UILabel priceLabel;
	
	public GameObject updateGameObject;
	
	public UILabel buyMoneyLabel;
	
	void Start() {
		
	}
	

	void Update() {
		if (Input.GetKeyUp (KeyCode.Escape) && GameSetting.GetInstance ().isTutorialsOver) {
			OnClose ();
		}
	}
	
	public void OnClose() {
		Destroy(gameObject);
	}
	
	public void OnConfirm() {
		if(GameSetting.GetInstance().isCutOff)
		{
			// During a cut-off, the credited amount is scaled by 1 + cutOffRate, the same factor
			// updateData uses for the displayed price.
			Resource r = payment.resource * (1.0 + payment.cutOffRate);
			GameSetting.GetInstance().purchaseResource(r);
		}
		else
		{
			GameSetting.GetInstance().purchaseResource(payment.resource);
		}
		
		updateGameObject.SendMessage("UpdateDataInTable");
		Destroy(gameObject);

	}
	
	public void updateData()
	{
	
		itemSprite.spriteName = payment.altasName;
		itemSprite.MakePixelPerfect ();
		
		// payment.dollar counts cents: 499 shows as 4.99 and 500 as 5.
		int cents = payment.dollar % 100;
		if (cents > 0) {
			buyMoneyLabel.text = "" + payment.dollar/100 + "." + cents.ToString("00");
		} else {
			buyMoneyLabel.text = "" + payment.dollar/100 + "";
		}
		
		double cutOffRate = 1.0;
		if(GameSetting.GetInstance().isCutOff)
		{
			cutOffRate += payment.cutOffRate;
		}
		if(payment.resource.cash > 0)
		{
			priceSprite.spriteName = "cash";	
			priceLabel.text = ((int)(payment.resource.cash * cutOffRate))+"";
		}
		else
		{
			priceSprite.spriteName = "gold";	
			priceLabel.text = ((int)(payment.resource.gold*cutOffRate))+"";
		}
		priceSprite.MakePixelPerfect ();
	
	}
}
