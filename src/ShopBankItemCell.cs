/*
 * Drives one row of the bank shop. updateData lays out the row from payment: the gold or cash
 * amount, shown as a struck-through original next to a raised amount when GameSetting.isCutOff is
 * set, or as a plain amount with an optional buff-up badge otherwise. OnBuy starts a store
 * purchase through PaymentTool behind the top bar's loading indicator, and on success credits a
 * fixed reward chosen by product index.
 */
using UnityEngine;

public class ShopBankItemCell : MonoBehaviour {

	public ShopManagerLogic shopManagerLogic;
	
	public UISprite sprite;
	public UILabel label;
	
	public WeaponConfiguration.Payment payment;
	
	public UILabel buyMoneyLabel;
	
	public UILabel nameLabel;
	public UILabel cutOffOriginalLabel;
	public UILabel cutOffNowLabel;
	
	public UISprite cutOffLine;
	public UISprite hotSprite;
	
	public UILabel buffUpLabel;
	public GameObject buffUpObject;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnBuy()
	{
		string id = payment.id;
		// The last two characters of payment.id pick the product, and an id ending in 11 is
		// treated like one ending in 01. Ids shorter than two characters, or not ending in digits,
		// throw here.
		int rightId = int.Parse (id.Substring(id.Length-2,2));
		if (rightId == 11) {
			rightId = 1;
		}
		shopManagerLogic.topBar.showLoading(true);
		// PaymentTool gets a zero-based index. The first callback credits the reward and refreshes
		// the top bar; the second only hides the loading indicator.
		PaymentTool.PurchaseProduct(rightId-1,"",(string st)=>{
			// Indexes 0 to 4 add gold and 5 to 9 add cash. Any other index credits nothing but
			// still refreshes the top bar.
			switch(rightId-1)
			{
			
			case 0:
				GameSetting.GetInstance().addGold(125);
				shopManagerLogic.topBar.ShowGetItem("gold",125);
				break;
			case 1:
				GameSetting.GetInstance().addGold(300);
				shopManagerLogic.topBar.ShowGetItem("gold",300);
				break;
			case 2:
				GameSetting.GetInstance().addGold(700);
				shopManagerLogic.topBar.ShowGetItem("gold",700);
				break;
			case 3:
				GameSetting.GetInstance().addGold(2000);
				shopManagerLogic.topBar.ShowGetItem("gold",2000);
				break;
			case 4:
				GameSetting.GetInstance().addGold(3600);
				shopManagerLogic.topBar.ShowGetItem("gold",3600);
				break;
			case 5:
				GameSetting.GetInstance().addCash(25000);
				shopManagerLogic.topBar.ShowGetItem("cash",25000);
				break;
			case 6:
				GameSetting.GetInstance().addCash(150000);
				shopManagerLogic.topBar.ShowGetItem("cash",150000);
				break;
			case 7:
				GameSetting.GetInstance().addCash(350000);
				shopManagerLogic.topBar.ShowGetItem("cash",350000);
				break;
			case 8:
				GameSetting.GetInstance().addCash(1000000);
				shopManagerLogic.topBar.ShowGetItem("cash",1000000);
				break;
			case 9:
				GameSetting.GetInstance().addCash(1800000);
				shopManagerLogic.topBar.ShowGetItem("cash",1800000);
				break;
			
			}
			shopManagerLogic.topBar.updateUserInfo();
			shopManagerLogic.topBar.showLoading(false);
			
		},()=>{
			shopManagerLogic.topBar.showLoading(false);
			
		});
		
	}
	
	public void updateData()
	{
		int num = 0;
		
		string numText = "";
		if(payment.resource.gold > 0)
		{
			sprite.spriteName = "gold";
			num = payment.resource.gold;
			
			label.text = ("*")+numText;
		}
		else
		{
			sprite.spriteName = "cash";
			num = payment.resource.cash;
			
			label.text = ("*")+numText;
		}
		
		// Only one of the two layouts is active at a time. Each branch turns the other layout's
		// objects off, so a cell can switch between them on a later updateData.
		if(GameSetting.GetInstance().isCutOff)
		{
			string numOriginal = num+"";
			numOriginal = addComma(numOriginal);
			
			// The raised amount is truncated to int: 300 with a cutOffRate of 0.5 becomes 450.
			num =(int) (num * (1.0 + payment.cutOffRate));
			numText = num+"";
			numText = addComma(numText);
			
			label.gameObject.SetActive(false);
			
			cutOffLine.gameObject.SetActive(true);
			cutOffNowLabel.gameObject.SetActive(true);
			cutOffOriginalLabel.gameObject.SetActive(true);
			cutOffNowLabel.text = "*"+numText;
			cutOffOriginalLabel.text = "*"+numOriginal;
			
			// The strike line's width follows the original label's rendered width plus 15, with a
			// fixed height of 4.
			cutOffLine.transform.localScale = new Vector3(cutOffOriginalLabel.relativeSize.x*cutOffOriginalLabel.transform.localScale.x+15,4,1);
		
			buffUpObject.SetActive(false);
			
			if(payment.isHot)
			{
				hotSprite.gameObject.SetActive(true);
			}else
			{
				hotSprite.gameObject.SetActive(false);
			}
		}
		else
		{
			numText = num+"";
			numText = addComma(numText);

			label.gameObject.SetActive(true);
			cutOffLine.gameObject.SetActive(false);
			cutOffNowLabel.gameObject.SetActive(false);
			cutOffOriginalLabel.gameObject.SetActive(false);
			
			label.text = ("*")+numText;
		
			
			if(payment.buffUp > 0) 
			{
				buffUpObject.SetActive(true);
				buffUpLabel.text = "+"+payment.buffUp+"%";
			}else
			{
				buffUpObject.SetActive(false);
			}
			hotSprite.gameObject.SetActive(false);
		}
	
		// This replaces the gold or cash icon name set above with the payment's own sprite.
		sprite.spriteName = payment.altasName;
		sprite.MakePixelPerfect ();
		
		int cents = payment.dollar % 100;
		if (cents > 0) {
			buyMoneyLabel.text = "" + payment.dollar/100 + "." + cents.ToString("00");
		} else {
			buyMoneyLabel.text = "" + payment.dollar/100 + "";
		}
		
		nameLabel.text = payment.name;
	}
	
	/// <summary>
	/// Inserts a comma before every third digit counted from the right, never at the front:
	/// "1800000" becomes "1,800,000", and "125" stays "125".
	/// </summary>
	private static string addComma(string content){
		string r = string.Empty;
		for(int i=content.Length-1;i>=0;i--){
			r = content[i]+r;
			if((content.Length-i)%3==0 && i!=0){
				r = ","+r;
			}
		}
		return r;
	}
}
