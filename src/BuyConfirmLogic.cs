/*
 * Purchase dialog for one weapon. setWeaponInfo fills in the price, stat bars, stars and which
 * buttons show, and must run before any button handler since it alone sets the weapon. Buying, the
 * big gift button and Escape (once tutorials are over) all close the dialog. For the sniper and
 * three named guns, a watch-ad counter kept in PlayerPrefs hands the weapon over for free after
 * enough watched ads.
 */
using UnityEngine;

public class BuyConfirmLogic : MonoBehaviour {
	public EquipManagerLogic equipManagerLogic;
	UserWeapon weapon;
	public UISprite itemSprite;
	public UILabel name;
	public UILabel price;
	public UISprite priceSprite;

	public UISprite weaponSprite;
	public WeaponUIProgress damageProgress;
	public WeaponUIProgress accProgress;
	public WeaponUIProgress fireProgress;
	public WeaponUIProgress reloadProgress;
	public WeaponUIProgress clipProgress;
	public UISprite damageProgressBg;
	public UISprite accProgressBg;
	public UISprite fireProgressBg;
	public UISprite reloadProgressBg;
	public UISprite clipProgressBg;
	public float maxProcessBgWidth = 204;

	public UIWeaponStarController star;
	public UILabel damageLabel;

	public GameObject watchAdBtnObj;
	public GameObject bigGiftBtnObj;
	public GameObject BuyBtnObj;
	public UILabel WatchAdTimeLabel;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyUp(KeyCode.Escape)&&GameSetting.GetInstance().isTutorialsOver)
		{
			OnClose();
		}
	}

	public void OnClose(){
		Destroy(gameObject);
	}

	public void setWeaponInfo(UserWeapon w){
		weapon = w;
		// Gold is shown whenever the next level costs any gold; otherwise the cash price is shown.
		if(w.nextLevelResource.gold > 0 ){
			priceSprite.spriteName = "gold";
			price.text = w.nextLevelResource.gold.ToString();
		}else{
			priceSprite.spriteName = "cash";
			price.text = w.nextLevelResource.cash.ToString();
		}
		priceSprite.MakePixelPerfect();
		name.text = w.showName;
		damageLabel.text = weapon.NextLevelRdamage.ToString();
		damageProgress.rate = weapon.Rdamage;
		accProgress.rate = (float)weapon.Racc;
		fireProgress.rate = (float)weapon.RfireRate;
		reloadProgress.rate = (float)weapon.RreloadRate;
		clipProgress.rate = (float)weapon.Rammo;
		// Next-level rates are zeroed so the bars show only the current stats.
		damageProgress.nextLevelRate = 0;
		accProgress.nextLevelRate = 0;
		fireProgress.nextLevelRate = 0;
		reloadProgress.nextLevelRate = 0;
		clipProgress.nextLevelRate = 0;
		weaponSprite.spriteName = weapon.name;

		// Each bar background is sized from the weapon's maximum rate: with maxRdamage 0.5 and the
		// default 204 width it becomes 0.5 * 204 + 12 = 114 wide and 13 high.
		damageProgressBg.transform.localScale = new Vector3((float)weapon.maxRdamage*maxProcessBgWidth + 12,13,0);
		accProgressBg.transform.localScale = new Vector3((float)weapon.maxRacc*maxProcessBgWidth + 12,13,0);
		fireProgressBg.transform.localScale = new Vector3((float)weapon.maxRfireRate*maxProcessBgWidth + 12,13,0);
		reloadProgressBg.transform.localScale = new Vector3((float)weapon.maxRreloadRate*maxProcessBgWidth + 12,13,0);
		clipProgressBg.transform.localScale = new Vector3((float)weapon.maxRammo*maxProcessBgWidth + 12,13,0);
		
		star.setStar(weapon.maxLevel, 0);

		// The sniper can only be had through ads or the big gift, so buying and the price are
		// hidden. zuolun, AK47 and Katana offer both ads and buying. Other weapons keep the
		// buttons as the prefab set them.
		if (weapon.name.Equals("Sniper")) 
		{
			watchAdBtnObj.SetActive(true);
			bigGiftBtnObj.SetActive(true);
			BuyBtnObj.SetActive(false);
			
			priceSprite.gameObject.SetActive (false);
			price.gameObject.SetActive (false);
			
			UpdateWatchGetSniperAdTime ();
		}
		else if(weapon.name.Equals("zuolun")||weapon.name.Equals("AK47")||weapon.name.Equals("Katana"))
		{
			watchAdBtnObj.SetActive (true);
			bigGiftBtnObj.SetActive (false);
			BuyBtnObj.SetActive (true);
			
			priceSprite.gameObject.SetActive (true);
			price.gameObject.SetActive (true);
			
			UpdateWatchGetSniperAdTime (weapon.name);
		}
	}

	/// <summary>
	/// The name defaults to Sniper. Once the stored count reaches the weapon's maximum the ad
	/// button is hidden; otherwise its label reads count/max, such as 2/5.
	/// </summary>
	void UpdateWatchGetSniperAdTime(string name="Sniper")
	{
		int maxTime = MyTool.GetWatchGetGunAdMaxTime (name);
		string key = MyTool.GetWatchGetGunAdTimeStr (name);
		int time = PlayerPrefs.GetInt (key, 0);

		if (time >= maxTime) 
		{
			watchAdBtnObj.SetActive (false);
		} 
		else 
		{
			WatchAdTimeLabel.text = PlayerPrefs.GetInt (key, 0) + "/" + maxTime;
		}
	}

	public void OnClickWatchAdBtn()
	{
		TopBarLogic top = GameObject.FindObjectOfType<TopBarLogic> ();
		// Captured before the ad so either callback can turn music back on if it was on at the
		// click.
		bool oldFlag = GameSetting.GetInstance ().playerConfiguration.isMusicOn;

		AdTool.ShowAdAndVideo (AdTool.AdShowType.VideoAd06,
			() => 
			{
				int time = PlayerPrefs.GetInt (MyTool.GetWatchGetGunAdTimeStr (weapon.name), 0);
				PlayerPrefs.SetInt(MyTool.GetWatchGetGunAdTimeStr (weapon.name), time+1);

				// Only the ad that brings the count to the maximum grants the weapon; earlier ads
				// just raise the counter.
				if(time+1>=MyTool.GetWatchGetGunAdMaxTime(weapon.name))
				{
					weapon.FreeBuy();
					equipManagerLogic.UpdateDataInTable();
					top.ShowGetItem (weapon.name,1);
				}

				UpdateWatchGetSniperAdTime (weapon.name);
				top.showLoading (false);
				if (oldFlag) 
				{
					GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
				}
			}, 
			() => 
			{
				top.showLoading (false);
				if (oldFlag) 
				{
					GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
				}
			});
	}

	public void OnClickBigGiftBtn()
	{
		equipManagerLogic.OnClickBigGiftBtn (weapon);
		Destroy (gameObject);
	}

	/// <summary>
	/// The table is refreshed and the dialog closed whether or not the purchase succeeded; a failed
	/// buy first passes the price to ShowLuckOfMoney.
	/// </summary>
	public void OnBuy(){
		if(weapon != null){
			if(!weapon.buy()){
				equipManagerLogic.ShowLuckOfMoney(weapon.nextLevelResource);
			}
			equipManagerLogic.UpdateDataInTable();
		}
		Destroy(gameObject);
	}
}
