/*
 * Runs the mission screen for the endless sniper mode. It reads two rewarded-video counters kept
 * in PlayerPrefs and the shared GameSetting player configuration, and uses them to decide which
 * buttons, labels and weapon tiles are shown. Start only refreshes the counter labels. updateData
 * rebuilds the whole panel; it is called after a weapon is picked and from the ad and purchase
 * callbacks, and it finishes by refreshing the counters again. The mode unlocks after 2 video
 * views. Five views, or the gift purchase, grant the weapon at index 3. OnStart loads the
 * "endless_sniper" level only once a weapon index is stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EndlessSniperMissionViewController : MonoBehaviour
{
	public GameEntry gameEntry;
	void Start()
	{
		// Only the ad counters are set here; weapon tiles, rewards and the start button stay as
		// laid out until updateData runs.
		UpdateWatchAdTime ();
		UpdateWatchGetSniperAdTime ();
	}

	void UpdateWatchAdTime()
	{
		// Once 2 views are reached, the counter label and its button are hidden. Below that, the
		// label reads for example "1/2".
		int hasShow = PlayerPrefs.GetInt ("watchAdForSinperMode", 0);
		if (hasShow >= 2) {
			watchAdObj.SetActive (false);
			watchAdTime.gameObject.SetActive (false);
			return;
		}
		watchAdTime.text = "" + PlayerPrefs.GetInt("watchAdForSinperMode",0) + "/" + 2;
	}

	void UpdateWatchGetSniperAdTime()
	{
		// At 5 views the video button, its label and the big gift button are all hidden. Otherwise
		// the label shows progress, for example "3/5".
		int hasShow = PlayerPrefs.GetInt ("watchAdGetSinperGun", 0);
		if (hasShow >= 5) {
			watchGetSniperAdTime.gameObject.SetActive (false);
			VideoGetSniperBtn.SetActive (false);
			bigGiftBtn.SetActive (false);
			return;
		}
		watchGetSniperAdTime.text = "" + PlayerPrefs.GetInt("watchAdGetSinperGun",0) + "/" + 5;
	}

	void Update()
	{
	}

	#region weapon
	public void OnSelectSniper()
	{
		// The same GetLevel() >= 0 gate also appears in OnStart and at the end of updateData.
		if (GameSetting.GetInstance ().weaponWithName ("Sniper").hasWeapon () && GameSetting.GetInstance ().playerConfiguration.GetLevel () >= 0) 
		{
			// Index 1 means Sniper, 2 means SVD and 0 means none. updateData and OnStart read this
			// value.
			GameSetting.GetInstance ().playerConfiguration.endlessSniperWeaponIndex = 1;
			updateData ();
		}
	}

	public void OnSelectSVD()
	{
		if (GameSetting.GetInstance ().weaponWithName ("SVD").hasWeapon () && GameSetting.GetInstance ().playerConfiguration.GetLevel () >= 0) 
		{
			GameSetting.GetInstance ().playerConfiguration.endlessSniperWeaponIndex = 2;
			updateData ();
		}
	}
	#endregion

	#region UI

	public UISprite sniperBg;
	public UISprite sniperSprite;
	public UISprite svdBg;
	public UISprite svdSprite;


	public UILabel maxEndlessSniperWaveLabel;

	public UILabel waveNameLabel;
	public UILabel unlockLabel;

	public GameObject helper;

	public EndlessSniperMissionWaveRewardViewController[] rewards;

	public void updateData()
	{
		// The start button and wave labels need 2 watched videos; until then only unlockLabel is
		// shown.
		if (PlayerPrefs.GetInt ("watchAdForSinperMode", 0) >= 2) 
		{
			waveNameLabel.gameObject.SetActive (true);
			maxEndlessSniperWaveLabel.gameObject.SetActive (true);
			unlockLabel.gameObject.SetActive (false);
			startBtn.SetActive (true);
			startBtnLabel.SetActive (true);
		} 
		else
		{
			startBtn.SetActive (false);
			startBtnLabel.SetActive (false);
			waveNameLabel.gameObject.SetActive (false);
			maxEndlessSniperWaveLabel.gameObject.SetActive (false);
			unlockLabel.gameObject.SetActive (true);
		}

		// Each index value lights its own background. A value other than 0, 1 or 2 leaves both
		// backgrounds as they were.
		if(GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 0)
		{
			sniperBg.gameObject.SetActive(false);
			svdBg.gameObject.SetActive(false);
		}

		if(GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 1)
		{
			sniperBg.gameObject.SetActive(true);
			svdBg.gameObject.SetActive(false);
		}

		if(GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 2)
		{
			sniperBg.gameObject.SetActive(false);
			svdBg.gameObject.SetActive(true);
		}
		// An owned weapon is drawn at full colour and shows its stars and upgrade icon, and the
		// icon is hidden at top level. An unowned one is dimmed to half grey and shows the lock
		// icon.
		if (GameSetting.GetInstance ().weaponWithName ("Sniper").hasWeapon ()) 
		{
			sniperSprite.color = Color.white;
			ws1.gameObject.SetActive (true);
			leftWeaponInfoSprite.spriteName = "endlessUpgrade";
			if (GameSetting.GetInstance ().weaponWithName ("Sniper").isTopLevel) 
			{
				leftWeaponInfoSprite.gameObject.SetActive (false);
			}
		}
		else
		{
			sniperSprite.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
			ws1.gameObject.SetActive (false);
			leftWeaponInfoSprite.spriteName = "endlessLock";
			leftWeaponInfoSprite.gameObject.SetActive (true);
		}

		if (GameSetting.GetInstance ().weaponWithName ("SVD").hasWeapon ()) 
		{
			svdSprite.color = Color.white;
			ws2.gameObject.SetActive (true);
			rightWeaponInfoSprite.spriteName = "endlessUpgrade";
			if (GameSetting.GetInstance ().weaponWithName ("SVD").isTopLevel) 
			{
				rightWeaponInfoSprite.gameObject.SetActive (false);
			}
		}
		else
		{
			svdSprite.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
			ws2.gameObject.SetActive (false);
			rightWeaponInfoSprite.spriteName = "endlessLock";
			rightWeaponInfoSprite.gameObject.SetActive (true);
		}

		// This runs after the unlock block, so owning neither weapon hides the start button even
		// when the mode is unlocked.
		if (!GameSetting.GetInstance ().weaponWithName ("Sniper").hasWeapon () && !GameSetting.GetInstance ().weaponWithName ("SVD").hasWeapon ()) 
		{
			startBtn.SetActive (false);
			startBtnLabel.SetActive (false);
		}

		int maxWave = GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave;
		maxEndlessSniperWaveLabel.text = maxWave.ToString();
		// This gives the next multiple of 5 strictly above maxWave: 12 gives 15, 15 gives 20, and
		// 0 gives 5. The three rows then show 15, 20 and 25, so rewards needs at least 3 entries.
		int rewardFirstWave = (maxWave / 5 + 1) * 5;
		for (int i = 0; i < 3; i++)
		{
			rewards[i].updateData(rewardFirstWave + i * 5, EndlessSniperSFSM.fWaveResource(rewardFirstWave + i * 5), EndlessSniperSFSM.fWaveExp(rewardFirstWave + i * 5));
		}
		ws1.setStar (GameSetting.GetInstance ().weaponWithName ("Sniper").maxLevel, GameSetting.GetInstance ().weaponWithName ("Sniper").level);
		ws2.setStar (GameSetting.GetInstance ().weaponWithName ("SVD").maxLevel, GameSetting.GetInstance ().weaponWithName ("SVD").level);
		// A negative level overrides the earlier choices and hides both info icons.
		if(GameSetting.GetInstance().playerConfiguration.GetLevel() < 0)
		{
			rightWeaponInfoSprite.gameObject.SetActive(false);
			leftWeaponInfoSprite.gameObject.SetActive(false);
		}

		// These are called last, so the video and gift buttons hide as soon as a counter reaches
		// its limit.
		UpdateWatchAdTime ();
		UpdateWatchGetSniperAdTime ();
	}

	public void OnClose()
	{
		Destroy (gameObject);
	}

	public GameObject startBtn;
	public GameObject startBtnLabel;
	public UIWeaponStarController ws1;
	public UIWeaponStarController ws2;
	public UISprite leftWeaponInfoSprite;
	public UISprite rightWeaponInfoSprite;

	public UILabel watchAdTime;
	public GameObject watchAdObj;

	public GameObject VideoGetSniperBtn;
	public UILabel watchGetSniperAdTime;
	public GameObject bigGiftBtn;

	public GameObject content;
	public GameObject giftPopup;

	public void OnStart()
	{
		// Nothing happens below level 0. With no weapon chosen, the helper is shown instead of
		// loading the level.
		if (GameSetting.GetInstance ().playerConfiguration.GetLevel () >= 0)
		{
			if(GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex != 0)
			{
				LevelController.GetInstance ().loadLevelWithLoadingScen ("endless_sniper");
			}
			else
			{
				ShowHelper();
			}
		}
	}

	void ShowHelper()
	{
		// This guard keeps a second hide coroutine from starting while the helper is already
		// visible.
		if(!helper.activeSelf)
		{
			helper.SetActive(true);
			StartCoroutine(hideHelper());
		}
	}

	IEnumerator hideHelper()
	{
		yield return new WaitForSeconds(3);
		helper.SetActive(false);
	}

	public void OnLeftWeaponInfo()
	{
		// transmitObject hands the weapon to the weapon manager that gameEntry opens, and this
		// panel is then destroyed.
		LevelController.GetInstance().transmitObject = GameSetting.GetInstance().weaponWithName("Sniper");
		gameEntry.OnWeaponManager();
		Destroy (gameObject);
	}

	public void OnRightWeaponInfo()
	{
		LevelController.GetInstance().transmitObject = GameSetting.GetInstance().weaponWithName("SVD");
		gameEntry.OnWeaponManager();
		Destroy (gameObject);
	}

	public void OnClickVideoUnlockBtn()
	{
		// The top bar and the current music setting are captured before the ad. Both callbacks
		// clear the loading state and switch music back on if it was on.
		TopBarLogic topBarLogic = GameObject.FindObjectOfType<TopBarLogic>();
		bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
		AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd06, ()=>
			{
				// On success the counter goes up by one, and reaching 2 calls updateData so the
				// start controls appear.
				int hasShow = PlayerPrefs.GetInt ("watchAdForSinperMode", 0);
				PlayerPrefs.SetInt ("watchAdForSinperMode", hasShow + 1);
				UpdateWatchAdTime ();
				if (hasShow + 1 >= 2) {
					updateData ();
				}
				topBarLogic.showLoading(false);
				if(oldFlag)
				{
					GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
				}
			}, 
			()=>{
				// On failure the counter is left unchanged.
				topBarLogic.showLoading(false);
				if(oldFlag)
				{
					GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
				}
			});	
	}

	public void OnClickVideoGetSniperBtn()
	{
		TopBarLogic topBarLogic = GameObject.FindObjectOfType<TopBarLogic>();
		bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
		AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd06, ()=>
			{
				int hasShow = PlayerPrefs.GetInt ("watchAdGetSinperGun", 0);
				PlayerPrefs.SetInt ("watchAdGetSinperGun", hasShow + 1);
				UpdateWatchGetSniperAdTime ();
				if (hasShow + 1 >= 5) {
					// The fifth view grants the weapon at index 3 for free, refreshes the panel
					// and shows it in the item popup.
					GameSetting.GetInstance().weapons[3].FreeBuy();
					updateData ();
					topBarLogic.ShowGetItem(GameSetting.GetInstance().weapons[3].name, 1);
				}
				topBarLogic.showLoading(false);
				if(oldFlag)
				{
					GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
				}
			}, 
			()=>{
				topBarLogic.showLoading(false);
				if(oldFlag)
				{
					GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
				}
			});	
	}

	public void OnClickGiftClose()
	{
		content.SetActive (true);
		giftPopup.SetActive (false);
	}

	public void OnClickGiftBuy()
	{
		// The loading indicator is shown only when a top bar exists, and the callbacks check for
		// it again.
		TopBarLogic topBarLogic = GameObject.FindObjectOfType<TopBarLogic>();
		if (topBarLogic != null)
		{
			topBarLogic.showLoading(true);
		}
		// Product 12 grants the weapon at index 3, 50 gold and 10000 cash. It also sets the video
		// counter to 5, so updateData hides the video and gift buttons, and the popup then closes.
		PaymentTool.PurchaseProduct(12, string.Empty, (string str)=>{
			GameSetting.GetInstance().weapons[3].FreeBuy();
			GameSetting.GetInstance().addGold(50);
			GameSetting.GetInstance().addCash(10000);
			PlayerPrefs.SetInt ("watchAdGetSinperGun", 5);
			updateData();
			if (topBarLogic != null)
			{
				topBarLogic.updateUserInfo();
				topBarLogic.showLoading(false);
				topBarLogic.ShowGetItem(new List<string>() { GameSetting.GetInstance().weapons[3].name, "gold", "cash" }, new List<int>() { 1, 50, 10000 });
			}
			OnClickGiftClose ();
			}, () =>
			{
				// A failed purchase only clears the loading indicator and leaves the popup open.
				if (topBarLogic != null)
				{
					topBarLogic.showLoading(false);
				}
			});
	}

	public void OnClickBigGiftBtn()
	{
		// The gift popup replaces the main content, and OnClickGiftClose swaps them back.
		content.SetActive (false);
		giftPopup.SetActive (true);
	}


	#endregion
}
