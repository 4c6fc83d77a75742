/*
 * Fills a weapon popup from a UserWeapon: price and its sprite, name, damage text, stat bar rates
 * and star count, with each bar's background scaled to that stat's maximum. setWeaponInfo must run
 * before OnBuy, which hands the stored weapon to LevelController and opens the weapon manager
 * through gameEntry. Both OnBuy and OnClose destroy the popup.
 */
using UnityEngine;

public class NewWeaponNotification : MonoBehaviour {
	
	public GameEntry gameEntry;
	private UserWeapon weapon;
	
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
	
	public float maxProcessBgWidth = 204.0f;
	public UIWeaponStarController star;
	
	void Start () {
	}
	
	public UILabel damageLabel;
	
	// Update is called once per frame
	void Update () {
		// Escape closes the popup only once the tutorials are over.
		if(Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
		{
			OnClose();
		}
	}
	
	public void OnClose() {
		Destroy(gameObject);
	}
	
	public void setWeaponInfo(UserWeapon w) {
		weapon = w;
		
		//如果升级资源是金币
		if(w.nextLevelResource.gold > 0){
			priceSprite.spriteName ="gold";
			price.text = "" +  w.nextLevelResource.gold;
		}else{
			priceSprite.spriteName = "cash";
			price.text = "" + w.nextLevelResource.cash;
		}
		
		name.text = w.showName;
		damageLabel.text = weapon.Rdamage.ToString();
		accProgress.rate = (float)weapon.Racc;
		fireProgress.rate = (float)weapon.RfireRate;
		reloadProgress.rate = (float)weapon.RreloadRate;
		clipProgress.rate = (float)weapon.Rammo;
		
		// Zero next-level rates leave only the current value on each bar.
		damageProgress.nextLevelRate = 0f;
		accProgress.nextLevelRate = 0f;
		fireProgress.nextLevelRate = 0f;
		reloadProgress.nextLevelRate = 0f;
		clipProgress.nextLevelRate = 0f;
		
		weaponSprite.spriteName = weapon.name;
		
		//设置背景条
		damageProgressBg.transform.localScale
			= new Vector3((float)w.maxRdamage * maxProcessBgWidth + 12.0f, 13.0f, 0.0f);
		accProgressBg.transform.localScale
			= new Vector3((float)w.maxRacc * maxProcessBgWidth + 12.0f, 13.0f, 0.0f);
		fireProgressBg.transform.localScale
			= new Vector3((float)w.maxRfireRate * maxProcessBgWidth + 12.0f, 13.0f, 0.0f);
		reloadProgressBg.transform.localScale
			= new Vector3((float)w.maxRreloadRate * maxProcessBgWidth + 12.0f, 13.0f, 0.0f);
		clipProgressBg.transform.localScale
			= new Vector3((float)w.maxRammo * maxProcessBgWidth + 12.0f, 13.0f, 0.0f);

		star.setStar(weapon.maxLevel, 0);
	}
	
	public void OnBuy() {
		if (weapon != null){
			LevelController.GetInstance().transmitObject = weapon;
			gameEntry.OnWeaponManager();
		}
		Destroy(gameObject);	
	}
}
