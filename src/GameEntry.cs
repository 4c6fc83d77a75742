/*
 * Drives the main map screen. Awake and Start read the shared GameSetting singleton to decide
 * which buttons, badges, ads and popups appear, then build the clickable mission buttons for this
 * visit. GenerateStory picks those missions from unfinished ones, saved missionInfoList entries
 * and random indices, and stores each new button position back into missionInfoList so it stays
 * put on later visits. UI callbacks either load another scene through LevelController, sometimes
 * handing over a value in its transmitObject, or instantiate popup prefabs under specialOffParent
 * or missionInfoParent. Update polls the back key, the rate-button hold timer and the online
 * reward countdown every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEntry : MonoBehaviour
{
	/// <summary>
	/// Seconds the rate button must be held before OpenGiftDialog runs; Update measures the hold
	/// through giftOpenTimer.
	/// </summary>
	private const float OpenTrigger = 4f;
	public UIRoot root;
	public bool debugMission;
	public GameObject mapButton;
	public Transform mapButtonPanel;
	public GameObject killAllMapButton;
	public GameObject protectMapButton;
	public GameObject bossMapButton;
	public GameObject timeLimitMapButton;
	public GameObject debugMissionGameObject;
	public Transform debugMapButtonPanel;
	public GameObject missionInfoObject;
	public Transform missionInfoParent;
	public TopBarLogic topBarLogic;
	public NewWeaponNotification newWeaponNotification;
	public UISprite newSprite;
	public GameObject spinnerBtn;
	public GameObject bankBtn;
	public GameObject tvBtn;
	public GameObject goldenBarBtn;
	public bool canGoBack = false;
	public GameObject clickMask;
	public GameObject clickMask2;
	private static bool isShowAd = true;

	public GameObject fromFirstLoadObject;
	public GameObject vungleButton;
	public GameObject vungleGold;
	public GameObject vungleGoldFlyObject;
	public GameObject vungleGoldWord;
	public GameObject topBarGoldObject;
	public GameObject topBarCashObject;
	public Transform vungleGoldWordParent;
	private bool showVungle = false;
	/// <summary>
	/// Gold credited by OnClickVungleGold and written onto vungleGoldWord by Start and updateData;
	/// it stays 0 unless set from outside.
	/// </summary>
	public int vungleGoldNum = 0;
	public GameObject spinnerNewSignObject;
	public GameObject ratePopupObject;

	public GameObject specialOffObject;
	public Transform specialOffParent;

	public GameObject specialOffBtn;

	public GameObject dailyTaskObject;
	public GameObject dailyTaskBtn;

	public GameObject onlineRewardObject;
	public GameObject PopupWindowObject;
	public GameObject onlineRewardBtn;

	public GameObject failRecommendObject;

	public GameObject luckOfMoneyGameObject;

	public GameObject endlessSniperMissionGameObject;

	public GameObject jalranoObject;

	public GameObject[] jalranoSigns;

	/// <summary>
	/// True only between OnPressRateBtn and either OnReleaseRateBtn or the trigger firing; Update
	/// adds frame time to giftOpenTimer only while it is set.
	/// </summary>
	private bool startOpenTimer = false;

	/// <summary>
	/// Set once a hold reaches OpenTrigger; ClickRate opens the store page only while this is still
	/// false, so a long press suppresses the store link.
	/// </summary>
	private bool isOpenSuccess = false;

	private float giftOpenTimer = 0;

	public GameObject SpecialGiftBtnObj;
	public UILabel SpecialGiftTime;
	public GameObject specialGiftObj;
	public GameObject Ak47BigGiftWindow;
	public GameObject Ak47BigGiftbtn;

	public GameObject giftPopup;
	public GameObject giftBtn;
	public GameObject grenadePopup;
	/// <summary>
	/// Last mission info popup created by OnShowMissionInfo; the grenade popup handlers continue
	/// through it with OnStart02 and do nothing while no info popup has been opened.
	/// </summary>
	private MissionInfoController _missionInfoController;

	void Awake()
	{
		// Starts the delayed table-screen ad as soon as the scene wakes, using the delay
		// configured on AdMangager.
		this.StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd01,AdMangager.Instance.selectMissondelaytime));
		
		//大礼包显示
		if (!GameSetting.GetInstance().weapons[5].hasWeapon())
		{
			// The bundle button is shown only while weapons[5] is not owned; the purchase success
			// callback in OnClickAk47BigGiftSure hides it again.
			Ak47BigGiftbtn.SetActive(true);
		}
		else
		{
			Ak47BigGiftbtn.SetActive(false);
		}
		// Hides the gift button when the counter has already reached 5.
		if (PlayerPrefs.GetInt("watchAdGetSinperGun") >= 5)
		{
			giftBtn.SetActive(false);
		}

		// Runs in Awake so buttons and currency labels are already set before the first frame;
		// Start repeats several of the same button checks.
		updateData();
		topBarLogic.updateUserInfo();
	}

	// Use this for initialization
	void Start()
	{

		// Records whether any startup popup opened during Start; the Jalrano tutorial check at the
		// end starts only when this is still false.
		bool hasPopup = false;
		if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
		{
			NGUITools.soundVolume = 1f;
		}
		else
		{
			NGUITools.soundVolume = 0f;
		}
		GameSetting.GetInstance().checkTime();
		// Debug mission buttons are built on every visit, one per static mission, whether or not
		// debug mode is switched on.
		generateDebugStory();
		Screen.lockCursor = false;
		Screen.showCursor = true;

		// The interstitial is wanted only on the visit where notShowAdThisSession was set, which
		// also reveals fromFirstLoadObject; clearing the flag afterwards sends later visits in the
		// session down the other branch.
		bool needShowInterstitial = true;
		if (GameSetting.GetInstance().notShowAdThisSession)
		{
			needShowInterstitial = true;
			fromFirstLoadObject.SetActive(true);
		}
		else
		{
			needShowInterstitial = false;
		}
		GameSetting.GetInstance().notShowAdThisSession = false;

		// All reward buttons start hidden; only players past tutorial state 48 get them switched
		// back on below.
		vungleButton.SetActive(false);
		vungleGold.SetActive(false);

		specialOffBtn.SetActive(false);
		dailyTaskBtn.SetActive(false);
		onlineRewardBtn.SetActive(false);

		// Three layouts by tutorial progress: above 48 the full map is generated, 16 or below only
		// a button for mission 0 is created, and 17 to 48 only a button for mission 1. Both
		// tutorial branches cancel the interstitial.
		if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
		{
			GenerateStory();
			if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount >= GameSetting.specialOffShowedAfterMissionCount)
			{
				specialOffBtn.SetActive(true);
			}
			if (!GameSetting.GetInstance().dailyTaskController.isAllCollect())
			{
				dailyTaskBtn.SetActive(true);
			}
			onlineRewardBtn.SetActive(true);

			if (GameSetting.GetInstance().dailyTaskController.hasCompletedMissionButNotGetReward())
			{
				dailyTaskBtn.GetComponent<TweenScale>().enabled = true;
			}
			else
			{
				dailyTaskBtn.GetComponent<TweenScale>().enabled = false;
			}

			if (CountdownTimer.IsEnd())
			{
				onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
			}
			else
			{
				onlineRewardBtn.transform.localRotation = Quaternion.identity;
				onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
			}
			// In states 1 and 3 only the label text is refreshed here; the gold icon stays hidden
			// until a later updateData call shows it.
			if (GameSetting.GetInstance().vungleShowedState == 1 || GameSetting.GetInstance().vungleShowedState == 3)
			{
				vungleButton.SetActive(false);
				vungleGold.SetActive(false);
				vungleGoldWord.GetComponent<UILabel>().text = vungleGoldNum.ToString();
			}
		} else if (GameSetting.GetInstance().playerConfiguration.tutorialsState <= 16)
		{
			Debug.Log("addddddddddddddd++++++++++++++++++++++++++++++++++++++++___");
			needShowInterstitial = false;
			// The tutorial button reuses the killAll prefab and is placed at local (0, 0, -1), the
			// same depth the generated mission buttons use.
			GameObject go = (GameObject)GameObject.Instantiate(killAllMapButton);

			go.name = "Tutorials_Story_0";
			go.transform.parent = mapButtonPanel;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(0, 0, -1);
			MapButton button = go.GetComponent<MapButton>();
			button.missionIndex = 0;
			
		}
		else
		{
			needShowInterstitial = false;
			GameObject go = (GameObject)GameObject.Instantiate(killAllMapButton);
			
			go.name = "Tutorials_Story_1";
			go.transform.parent = mapButtonPanel;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(0, 0, -1);
			MapButton button = go.GetComponent<MapButton>();
			button.missionIndex = 1;
		}
		
		// A UserWeapon left in transmitObject by the previous scene takes priority: the
		// notification opens, the handoff object is cleared so it shows once, and the
		// interstitial, rate and special-offer popups are skipped.
		if (LevelController.GetInstance().transmitObject != null && LevelController.GetInstance().transmitObject is UserWeapon)
		{
			hasPopup = true;
			newWeaponNotification.gameEntry = this;

			
			newWeaponNotification.setWeaponInfo((UserWeapon)LevelController.GetInstance().transmitObject);
			newWeaponNotification.gameObject.SetActive(true);
			LevelController.GetInstance().transmitObject = null;
			needShowInterstitial = false;
		}
		else
		{
			// The rate prompt needs a player who has not rated, has not seen it this session and
			// finished a mission this session. rateShowIndex makes each prompt one-time: the first
			// needs 6 completed missions at index 0, the second 12 at index 1. For example a
			// player at 13 missions who has seen neither gets the first now and the second on a
			// later session.
			bool rateShowed = false;
			if (!needShowInterstitial)
			{
				Debug.Log("GameSetting.GetInstance().playerConfiguration.completeMissionsCount:" + GameSetting.GetInstance().playerConfiguration.completeMissionsCount);
				if (!GameSetting.GetInstance().playerConfiguration.hasRated && 
				    !GameSetting.GetInstance().hasShowedRateThisSession && 
				    GameSetting.GetInstance().completeMissionThisSession > 0)
				{
					if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount >= 6 && 
					    GameSetting.GetInstance().playerConfiguration.rateShowIndex == 0)
					{
						Debug.Log("Show ratePopupObject 1");
						ratePopupObject.SetActive(true);
						GameSetting.GetInstance().playerConfiguration.rateShowIndex++;
						GameSetting.GetInstance().hasShowedRateThisSession = true;
						rateShowed = true;
					hasPopup = true;
					}
					else if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount >= 12 && 
					         GameSetting.GetInstance().playerConfiguration.rateShowIndex == 1)
					{
						Debug.Log("Show ratePopupObject 2");
						ratePopupObject.SetActive(true);
						GameSetting.GetInstance().playerConfiguration.rateShowIndex++;
						GameSetting.GetInstance().hasShowedRateThisSession = true;
						rateShowed = true;
					hasPopup = true;
					}
				}
			}
			
			// The special offer opens only when the rate prompt did not; OnSpecialOff clears
			// needPopupSpecialOff so it opens once.
			if (!rateShowed && GameSetting.GetInstance().needPopupSpecialOff)
			{
				OnSpecialOff();
				hasPopup = true;
			}
		}
		
		
		if (GameSetting.GetInstance().hasNewWeapon())
		{
			newSprite.gameObject.SetActive(true);
		}
		else
		{
			newSprite.gameObject.SetActive(false);
		}
		// A first-load visit always schedules the ad. Otherwise a player without isRMBPlayer who
		// is past the tutorial gets a 50% roll, Random.Range(0, 2) giving 0 or 1, at most once per
		// rise in completeMissionsCount because lastBigAdLevel is raised to the count before
		// rolling.
		if (needShowInterstitial)
		{
			StartCoroutine(showAd());
		} else if (!GameSetting.GetInstance().playerConfiguration.isRMBPlayer && 
		           GameSetting.GetInstance().playerConfiguration.tutorialsState > 48 && 
		           GameSetting.GetInstance().playerConfiguration.lastBigAdLevel < GameSetting.GetInstance().playerConfiguration.completeMissionsCount)
		{
			GameSetting.GetInstance().playerConfiguration.lastBigAdLevel = GameSetting.GetInstance().playerConfiguration.completeMissionsCount;
			if (Random.Range(0, 2) == 0)
			{
				StartCoroutine(showAd());
			}
		}
		
		if (GameSetting.GetInstance().playerConfiguration.freeSpinCount > 0)
		{
			spinnerNewSignObject.SetActive(true);
		}
		else
		{
			spinnerNewSignObject.SetActive(false);
		}
		// Started by name, so StopCoroutine with the same string can stop it.
		StartCoroutine("checkVungle");

		// Both decides and shows: after two or more failures the popup opens and the counter
		// resets, which also marks this visit as having a popup.
		if (checkFailRecommend())
		{
			hasPopup = true;
		}
		// The Jalrano tutorial starts only when no other popup opened this visit. Otherwise its
		// state is reset to 0 so it can try again later.
		if (!hasPopup && GameSetting.GetInstance().isJalrano && GameSetting.GetInstance().playerConfiguration.GetLevel() > 1 && GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState <= 3)
		{
			GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState = 1;
			// Needs an active object named PlayerTutorials in the scene; GameObject.Find returns
			// null otherwise and the GetComponent call throws.
			GameObject.Find("PlayerTutorials").GetComponent<PlayerTutorialsController>().ShowJalrano();
			Debug.Log("ShowJalrano");
		}
		else if (GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState <= 3)
		{
			GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState = 0;
		}

		//show jalrano
		if (GameSetting.GetInstance().isJalrano)
		{
			// The Jalrano entry and all its signs follow isJalrano on every visit; updateData
			// toggles only the entry object, not the signs.
			jalranoObject.SetActive(true);
			foreach (GameObject jalranoSign in jalranoSigns)
			{
				jalranoSign.SetActive(true);
				
			}
		}
		else
		{
			jalranoObject.SetActive(false);
			foreach (GameObject jalranoSign in jalranoSigns)
			{
				jalranoSign.SetActive(false);
				
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// 按下返回键时，如果当前页面处理栈为空，则退出程序。
		if (Input.GetKeyUp(KeyCode.Escape) && topBarLogic.canGoBack() && GameSetting.GetInstance().isTutorialsOver)
		{ 
			// Quits only once the tutorial is over and the top bar reports nothing left to go back
			// to.
			Application.Quit();
		} 

		// Fires OpenGiftDialog once per hold: when the timer reaches OpenTrigger it is stopped and
		// reset, so holding longer does not fire again.
		if (startOpenTimer)
		{
			giftOpenTimer += Time.deltaTime;
			if (giftOpenTimer >= OpenTrigger)
			{
				giftOpenTimer = 0f;
				startOpenTimer = false;
				OpenGiftDialog();
			}
		}

		// The online reward button spins only after the countdown ends; otherwise its rotation is
		// reset every frame so a stopped tween does not leave it tilted.
		if (CountdownTimer.IsEnd())
		{
			onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
		}
		else
		{
			onlineRewardBtn.transform.localRotation = Quaternion.identity;
			onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
		}
	}

	

	/// <summary>
	/// The scene handlers below each ask LevelController for an asynchronous load and raise the top
	/// bar loading overlay; OnCasinoTable alone uses the plain loadLevel and shows no overlay.
	/// </summary>
	public void OnEquipManager()
	{
		LevelController.GetInstance().loadLevelAsync("Equip");

		topBarLogic.showLoading(true);

	}

	public void OnWeaponManager()
	{
		LevelController.GetInstance().loadLevelAsync("weapon");
		topBarLogic.showLoading(true);
	}

	public void OnTools()
	{
		LevelController.GetInstance().loadLevelAsync("propsManager");
		topBarLogic.showLoading(true);
	}

	public void OnSlot()
	{
		LevelController.GetInstance().loadLevelAsync("slot");
		topBarLogic.showLoading(true);
	}

	public void OnCasinoTable()
	{
		LevelController.GetInstance().loadLevel("CasinoTable");
	}

	public void OnShop()
	{
		LevelController.GetInstance().loadLevelAsync("shop");
		topBarLogic.showLoading(true);
	}

	/// <summary>
	/// Lays out one DebugMapButton per static mission in two columns: i % 2 picks x = -100 or +100,
	/// and i / 2 gives rows 30 units apart starting 90 above centre, so i = 0 sits at (-100, 90)
	/// and i = 7 at (100, 0). The UIGrid Reposition call then rearranges the children, so the grid
	/// settings decide the final layout.
	/// </summary>
	public void generateDebugStory()
	{
		StaticMissionContent.Mission[] missionArray = GameSetting.GetInstance().staticMissionContent.missions;
		
		for (int i = 0;i < missionArray.Length;i++)
		{
			Vector3    offSet                = new Vector3((float)((i % 2 * 2 - 1) * 100),(0.0f - (i / 2 - 3)) * 30f,-1f);
			GameObject go                    = (GameObject)GameObject.Instantiate(mapButton);
			go.GetComponent<DebugMapButton>().missionIndex = i;
			go.transform.parent         = debugMapButtonPanel;
			go.transform.localPosition  = offSet;
			go.transform.localScale     = new Vector3(1f, 1f, 1f);
		}
		
		debugMapButtonPanel.gameObject.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Chooses and places the map's mission buttons; missions 0 and 1 are left out of counting and
	/// choosing. The button count is 2 + finished/total*4, truncated: with 40 missions and 10
	/// finished that is 2 + 1 = 3. No finished missions gives one button, and four or more finished
	/// gives at least three.
	/// </summary>
	public void GenerateStory()
	{
		this.RefreshMissionPosition();
		bool[] missionFinish  = GameSetting.GetInstance().playerConfiguration.missionPrecess;
		int missionFinishCount = 0;
		for (int i = 2;i < missionFinish.Length;i++)
		{
			if (missionFinish[i])
			{
				missionFinishCount++;
			}
		}

		int count = 2 + (int)(missionFinishCount / (float)missionFinish.Length * 4);
		if (missionFinishCount == 0)
		{
			count = 1;
		}
		if (missionFinishCount >= 4 && count <= 3)
		{
			count = 3;
		}
		Debug.Log("num:" + count);
		// Slots start at -1, meaning unchosen; the next loop fills them in order with the
		// lowest-index unfinished missions.
		int[] missionIndex = new int[count];
		for (int i = 0;i < count;i++)
		{
			missionIndex[i] = -1;
		}
		int index = 0;
		for (int i = 2;i < missionFinish.Length;i++)
		{
			if (missionFinish[i] == false)
			{
				missionIndex[index++] = i;
				if (index >= count)
				{
					break;
				}
			}
			
		}
		// Slots left empty because too few missions remain unfinished are filled from
		// missionInfoList entries whose index is not already in a slot, later qualifying entries
		// overwriting earlier ones; if none qualifies, a random index is drawn instead.
		for (int i = 0;i < count;i++)
		{
			if (missionIndex[i] < 0)
			{
				bool isExistInNewMission = false;
				foreach (PlayerConfiguration.MissionInfo info in GameSetting.GetInstance().playerConfiguration.missionInfoList)
				{
					bool isExist = true;
					for (int j = 0;j < count;j++)
					{
						if (missionIndex[j] == info.index && missionIndex[j] > 0)
						{
							isExist = false;
						}
					}
					if (isExist)
					{
						missionIndex[i] = info.index;
						isExistInNewMission = true;
					}
				}
				if (!isExistInNewMission)
				{
					bool isExistSameIndex;
					do
					{
						// Random.Range on integers gives 100 to 144; the loop repeats until no
						// other slot holds the same value, which with only a handful of slots ends
						// quickly.
						missionIndex[i] = Random.Range(100, 145);
						isExistSameIndex = false;
						for (int j = 0;j < count;j++)
						{
							if (j != i && missionIndex[j] == missionIndex[i])
							{
								isExistSameIndex = true;
							}
						}
					}while (isExistSameIndex);
				}
				
			}
		}
		
		for (int i = 0;i < count;i++)
		{
			// A stored position is reused so a mission keeps its spot across visits.
			// GetMissionPosition signals "not found" with x == 0, so a saved position whose x is
			// exactly 0 is also redrawn.
			Vector2 pos = this.GetMissionPosition(missionIndex[i]);
			if (pos.x == 0)
			{
				bool isGoodPosition;
				do
				{
					// Candidate spots span the UI root's fixed width less a 30-unit margin per
					// side, with y from -120 to 149 (integer overload). A spot is rejected within
					// 150 units of a placed mission or any of the six fixed map objects, compared
					// in x and y only; the loop runs until a spot passes.
					float rangeLimit = root.GetFixedWidth() / 2f - 30f;
					pos              = new Vector2(Random.Range(-rangeLimit, rangeLimit), Random.Range(-120, 150));
					isGoodPosition  = true;
					for (int j = 0;j < count;j++)
					{
						if (i != j)
						{
							Vector2 otherPos = this.GetMissionPosition(missionIndex[j]);
							// Slots with no stored position are skipped, so only missions already
							// placed, earlier in this loop or on a past visit, constrain the new
							// one.
							if (otherPos.x != 0)
							{
								float distance = Vector2.Distance(pos, this.GetMissionPosition(missionIndex[j]));
								if (distance <= 150f)
								{
									isGoodPosition = false;
									break;
								}
							}
						}
					}
					float buttonDistance = Vector2.Distance(pos, this.spinnerBtn.transform.localPosition);
					if (buttonDistance <= 150f)
					{
						isGoodPosition = false;
					}
					buttonDistance = Vector2.Distance(pos, this.bankBtn.transform.localPosition);
					if (buttonDistance <= 150f)
					{
						isGoodPosition = false;
					}
					buttonDistance = Vector2.Distance(pos, this.tvBtn.transform.localPosition);
					if (buttonDistance <= 150f)
					{
						isGoodPosition = false;
					}
					buttonDistance = Vector2.Distance(pos, this.goldenBarBtn.transform.localPosition);
					if (buttonDistance <= 150f)
					{
						isGoodPosition = false;
					}

					buttonDistance = Vector2.Distance(pos, this.endlessSniperMissionGameObject.transform.localPosition);
					if (buttonDistance <= 150f)
					{
						isGoodPosition = false;
					}

					buttonDistance = Vector2.Distance(pos, this.jalranoObject.transform.localPosition);
					if (buttonDistance <= 150f)
					{
						isGoodPosition = false;
					}
				
				} while (!isGoodPosition);
				// Storing the spot at once makes it visible to later slots in this loop and,
				// through the save at the end, to later visits.
				this.AddMissionPosition(missionIndex[i], pos);
			}
			
			Debug.Log("missionIndex[i]:" + missionIndex[i]);
			// The index is used directly on staticMissionContent.missions, so random picks from
			// 100 to 144 rely on that many entries; each of the four mission types has its own
			// button prefab.
			StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[missionIndex[i]];
			GameObject go                       = null;
			if (mission.type == "boss")
			{
				go = (GameObject)GameObject.Instantiate(bossMapButton);
			}
			if (mission.type == "killAll")
			{
				go = (GameObject)GameObject.Instantiate(killAllMapButton);
			}
			if (mission.type == "protect")
			{
				go = (GameObject)GameObject.Instantiate(protectMapButton);
			}
			if (mission.type == "timeLimit")
			{
				go = (GameObject)GameObject.Instantiate(timeLimitMapButton);
			}
			go.transform.parent      = mapButtonPanel;
			go.transform.localScale  = new Vector3(1f, 1f, 1f);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(pos.x, pos.y, -1f);
			go.GetComponent<MapButton>().missionIndex = missionIndex[i];
			// Only killAll buttons that have a colour sprite are tinted: difficulty 5 red, other
			// values of 3 or more amber, anything lower white.
			if (go.GetComponent<MapButton>().colorChangerSprie != null && mission.type == "killAll")
			{
				if (mission.difficulty == 5)
				{
					go.GetComponent<MapButton>().colorChangerSprie.color = new Color(1f, 0f, 0f, 1f);
				}
				else if (mission.difficulty >= 3)
				{
					// new Color(255, 187, 0)
					go.GetComponent<MapButton>().colorChangerSprie.color = new Color(1f, 0.73f, 0f, 1f);
				}
				else
				{
					go.GetComponent<MapButton>().colorChangerSprie.color = new Color(1f, 1f, 1f, 1f);
				}
			}

			// The first time mission 2 appears on the map the special gift popup opens; the
			// PlayerPrefs flag keeps it from opening again.
			if (missionIndex[i] == 2 && PlayerPrefs.GetInt("popupSpecialGift", 0) == 0)
			{
				PlayerPrefs.SetInt("popupSpecialGift", 1);
				ShowSpecialGift();
			}
			Debug.LogWarning(missionIndex[i]);

		}

		spinnerBtn.SetActive(true);

		// Persists GameSetting so positions added during this call survive the session.
		GameSetting.GetInstance().save();
	}

	/// <summary>
	/// Linear search of the stored positions by mission index, returning Vector2.zero when none
	/// matches; a null list is first replaced with an empty array.
	/// </summary>
	private Vector2 GetMissionPosition(int index)
	{
		if (GameSetting.GetInstance().playerConfiguration.missionInfoList == null)
		{
			GameSetting.GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
		}
		foreach (PlayerConfiguration.MissionInfo missionInfo in GameSetting.GetInstance().playerConfiguration.missionInfoList)
		{
			if (missionInfo.index == index)
			{
				return new Vector2((float)missionInfo.x, (float)missionInfo.y);
			}
		}
		return Vector2.zero;
	}

	private void AddMissionPosition(int index, Vector2 position)
	{
		Debug.Log("AddMissionPosition :" + index);
		// Appends by copying the array into a list and back; an existing entry with the same index
		// is not checked for, and GetMissionPosition returns the first match.
		List<PlayerConfiguration.MissionInfo> list = new List<PlayerConfiguration.MissionInfo>(GameSetting.GetInstance().playerConfiguration.missionInfoList);
		PlayerConfiguration.MissionInfo info        = new PlayerConfiguration.MissionInfo();
		info.index = index;
		info.x     = position.x;
		info.y     = position.y;
		list.Add(info);
		GameSetting.GetInstance().playerConfiguration.missionInfoList = list.ToArray();
	}

	private void RefreshMissionPosition()
	{
		// Guarantees a non-null missionInfoList before GenerateStory searches it and
		// AddMissionPosition copies it.
		if (GameSetting.GetInstance().playerConfiguration.missionInfoList == null)
		{
			GameSetting.GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
		}
	}

	public void OnStartStory(int index)
	{
		// Assigns the chosen mission to LevelController.nextMission, then loads the scene named in
		// its scen field through the loading scene.
		StaticMissionContent.Mission mission = LevelController.nextMission = GameSetting.GetInstance().staticMissionContent.missions[index];
		Debug.Log("OnStartStory:" + index + " " + mission.scen);
		LevelController.GetInstance().loadLevelWithLoadingScen(mission.scen);
	}

	public void OnShowMissionInfo(int index)
	{
		Debug.Log(index);
		StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[index];
		// Each call makes a new info popup and replaces the stored _missionInfoController; mission
		// is set before UpdateUI so the popup renders this mission.
		GameObject go                      = (GameObject)GameObject.Instantiate(missionInfoObject);
		go.name = missionInfoObject.name + "_C";
		go.transform.parent      = missionInfoParent;
		go.transform.localScale  = new Vector3(1f, 1f, 1f);
		go.transform.localPosition = new Vector3(0, 0, 0);
		go.GetComponent<MissionInfoController>().mission = mission;
		go.GetComponent<MissionInfoController>().UpdateUI();
	    _missionInfoController =  go.GetComponent<MissionInfoController>();
	}

	public void OnShowTutorials0MissionInfo()
	{
		// Fixed-index wrappers for tutorial missions 0 and 1, for callers that pass no index.
		OnShowMissionInfo(0);
	}

	public void OnShowTutorials1MissionInfo()
	{
		OnShowMissionInfo(1);
	}

	public void OnStartTutorials0Story()
	{
		OnStartStory(0);
	}

	public void OnStartTutorials1Story()
	{
		OnStartStory(1);
	}

	public void OnTest()
	{
		LevelController.GetInstance().loadLevelWithLoadingScen("street");
	}	

	public void OnDebug()
	{
		// Flips debugMission and shows or hides debugMissionGameObject to match.
		debugMission = !debugMission;
		if (debugMission)
		{
			debugMissionGameObject.SetActive(true);
		}
		else
		{
			debugMissionGameObject.SetActive(false);
		}
	}

	public void OnSpinner()
	{
		LevelController.GetInstance().loadLevelAsync("Spinner");
		topBarLogic.showLoading(true);
	}

	public void OnProfile()
	{
		LevelController.GetInstance().loadLevelAsync("profile");
		topBarLogic.showLoading(true);
	}

	public void OnPushToBank()
	{
		// The bank handlers all load the shop with a string in transmitObject, "bank" or
		// "bank_cash", for the shop scene to read. The bottom panel and map variants also record
		// bankSource; the luck-of-money variants leave whatever was set before.
		GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.BOTTOMPANEL;
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading(true);
	}

	public void OnPushToBankLuckOfMoney()
	{
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading(true);
	}

	public void OnPushToBankLuckOfMoneyCash()
	{
		LevelController.GetInstance().transmitObject = "bank_cash";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading(true);
	}

	public void OnPushToBankMap()
	{
		GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.MAP;
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading(true);
	}

	public void OnPushToJalrano()
	{
		LevelController.GetInstance().loadLevel("JalranoWeapon");
		topBarLogic.showLoading(true);
	}

	public void OnDebugReset()
	{
		// Resets all saved settings, reloads them, then returns to the previous scene.
		GameSetting.GetInstance().reset();
		GameSetting.GetInstance().refreshGameSetting();
		LevelController.GetInstance().backLastLevel();
	}

	IEnumerator showAd()
	{
		// Waits one second and skips the ad if a level load began meanwhile; showAdLong does the
		// same after 3.5 seconds.
		yield return new WaitForSeconds(1f);
		if (!Application.isLoadingLevel)
		{
			ShowAD();
		}
	}

	public IEnumerator showAdLong()
	{
		yield return new WaitForSeconds(3.5f);
		if (!Application.isLoadingLevel)
		{
			ShowAD();
		}
	}

	void ShowAD()
	{
	}
	
	void ClickPlay()
	{
		if (!Application.isLoadingLevel)
		{
		}
	}

	void ClickRate()
	{
		// Opens the store page only if the press did not reach the hold trigger; a hold past
		// OpenTrigger has already set isOpenSuccess, so this does nothing.
		if (!isOpenSuccess)
		{
			Application.OpenURL("market://details?id=com.lantevan.hellzombie");
		}
	}

	void ClickMore()
	{

	}

	public void OpenGiftDialog()
	{
		isOpenSuccess = true;
	}

	void OnPressRateBtn()
	{
		// Each new press restarts the timer from zero and clears isOpenSuccess, so every press is
		// judged on its own.
		startOpenTimer = true;
		giftOpenTimer = 0f;
		isOpenSuccess = false;
	}
	
	void OnReleaseRateBtn()
	{
		// Releasing before OpenTrigger cancels the hold without calling OpenGiftDialog.
		startOpenTimer = false;
		giftOpenTimer = 0f;
	}


	public void OnShowVungle()
	{
	}
	
	public void OnVungleAdEnd()
	{
		// Counts the watched video, then runs the same fly-and-credit path as tapping the gold
		// icon.
		GameSetting.GetInstance().playerConfiguration.videoTimes++;
		OnClickVungleGold();
	}
	
	public void OnClickVungleGold()
	{
		vungleGold.SetActive(false);
		// Removes the icon's TweenPosition so it no longer moves the object during the iTween
		// flight. The middle path point lies two thirds of the label's x plus a third of the
		// icon's x, 0.1 above the icon: icon at x = 0.6 and label at x = 0.9 give 0.6 + 0.2 = 0.8.
		Destroy(vungleGoldFlyObject.GetComponent<TweenPosition>());
		vungleGoldFlyObject.GetComponent<VungleGoldTopController>().setFlyMode();
		vungleGoldFlyObject.transform.parent = vungleGoldWordParent;
		Vector3 p0                           = topBarLogic.goldLabel.transform.position;
		float p1                             = p0.x * 2f / 3f;
		float p0Distance                     = vungleGoldFlyObject.transform.position.x * 1f / 3f;
		float p1X                            = p1 + p0Distance;
		Vector3 p1Position                   = new Vector3(p1X, vungleGoldFlyObject.transform.position.y + 0.1f, 0f);
		Vector3[] parray                     = {
			vungleGoldFlyObject.transform.position,
			p1Position,
			topBarLogic.goldLabel.transform.position,
		};

		iTween.MoveTo(vungleGoldFlyObject, iTween.Hash("path", parray, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time", 1f));
		// Gold is credited immediately; addVungleGold updates the display only after the 1 second
		// flight ends.
		GameSetting.GetInstance().addGold(vungleGoldNum);
		StartCoroutine(addVungleGold());
	}
	
	IEnumerator addVungleGold()
	{
		// Waits out the same 1 second as the flight, then removes the flying icon, pulses the top
		// bar gold and refreshes the labels.
		yield return new WaitForSeconds(1f);
		Destroy(vungleGoldFlyObject);
		topBarGoldObject.GetComponent<TweenScale>().enabled = true;
		topBarLogic.updateUserInfo();
	}

	public void OnSpecialOff()
	{
		// Clearing needPopupSpecialOff first keeps Start from opening the offer again; the popup
		// sits at z -140 under specialOffParent like the other popups and gets a reference to this
		// component.
		GameSetting.GetInstance().needPopupSpecialOff = false;
		GameObject popup = (GameObject)GameObject.Instantiate(specialOffObject);
		popup.transform.parent         = specialOffParent;
		popup.transform.localPosition  = new Vector3(0f, 0f, -140f);
		popup.transform.localScale     = new Vector3(1f, 1f, 1f);
		popup.GetComponent<SpecialOffPopupController>().gameEntry = this;
		popup.GetComponent<SpecialOffPopupController>().updateData();
		popup.SetActive(true);
	}

	public void OnPaySuccess()
	{
		// Run after a purchase to re-evaluate the map buttons and the currency shown.
		updateData();
		topBarLogic.updateUserInfo();
	}

	public void updateTopBar()
	{
		topBarLogic.updateUserInfo();
	}

	IEnumerator checkVungle()
	{
		yield return null;
	}

	public void OnDailyTasks()
	{
		// Same placement as the other popups; the daily task view gets this component before
		// updateData fills it.
		GameObject popup = (GameObject)GameObject.Instantiate(dailyTaskObject);
		popup.transform.parent         = specialOffParent;
		popup.transform.localPosition  = new Vector3(0f, 0f, -140f);
		popup.transform.localScale     = new Vector3(1f, 1f, 1f);
		popup.GetComponent<DailyTaskViewController>().gameEntry = this;
		popup.GetComponent<DailyTaskViewController>().updateData();
		popup.SetActive(true);
	}
	
	public void OnOnlineRewards()
	{
		// The online rewards view is also handed the top bar, unlike the daily tasks view.
		GameObject popup = (GameObject)GameObject.Instantiate(onlineRewardObject);
		popup.transform.parent         = specialOffParent;
		popup.transform.localPosition  = new Vector3(0f,0f,-140f);
		popup.transform.localScale     = new Vector3(1f,1f,1f);
		popup.GetComponent<OnlineRewardsViewController>().topBarLogic = topBarLogic;
		popup.GetComponent<OnlineRewardsViewController>().gameEntry  = this;
		popup.GetComponent<OnlineRewardsViewController>().updateData();
		popup.SetActive(true);
	}

	/// <summary>
	/// Re-evaluates the map buttons from GameSetting. Unlike Start it also switches buttons off and
	/// resets the daily task button scale when its pulse stops, so it can run repeatedly after
	/// purchases. Below state 48 only the Jalrano entry is updated, and the top bar is not
	/// refreshed.
	/// </summary>
	public void updateData()
	{
		if (GameSetting.GetInstance().isJalrano)
		{
			jalranoObject.SetActive(true);
		}
		else
		{
			jalranoObject.SetActive(false);
		}

		
		if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
		{
			if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount >= GameSetting.specialOffShowedAfterMissionCount)
			{
				specialOffBtn.SetActive(true);
			}
			else
			{
				specialOffBtn.SetActive(false);
			}
			if (!GameSetting.GetInstance().dailyTaskController.isAllCollect())
			{
				dailyTaskBtn.SetActive(true);
			}
			else
			{
				dailyTaskBtn.SetActive(false);
			}
			onlineRewardBtn.SetActive(true);

			if (GameSetting.GetInstance().dailyTaskController.hasCompletedMissionButNotGetReward())
			{
				dailyTaskBtn.GetComponent<TweenScale>().enabled = true;
			}
			else
			{
				dailyTaskBtn.GetComponent<TweenScale>().enabled = false;
				dailyTaskBtn.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			if (CountdownTimer.IsEnd())
			{
				onlineRewardBtn.GetComponent<TweenRotation>().enabled = true;
			}
			else
			{
				onlineRewardBtn.transform.localRotation = Quaternion.identity;
				onlineRewardBtn.GetComponent<TweenRotation>().enabled = false;
			}
		
			if (GameSetting.GetInstance().vungleShowedState == 1 || GameSetting.GetInstance().vungleShowedState == 3)
			{
				vungleButton.SetActive(false);
				vungleGold.SetActive(true);
				vungleGoldWord.GetComponent<UILabel>().text = vungleGoldNum.ToString();
			}
			
			topBarLogic.updateUserInfo();
		}
	}

	public void ShowLuckOfMoney(Resource r)
	{
		// The luck-of-money popup gets this GameObject as pushNotificationObject and the resource
		// to show; it is not activated here, so it appears in the active state the prefab copy
		// has.
		GameObject popup = (GameObject)GameObject.Instantiate(this.luckOfMoneyGameObject);
		popup.transform.parent         = specialOffParent;
		popup.transform.localPosition  = new Vector3(0f,0f,-140f);
		popup.transform.localScale     = new Vector3(1f,1f,1f);
		popup.GetComponent<LuckOfMoneyController>().pushNotificationObject = this.gameObject;
		popup.GetComponent<LuckOfMoneyController>().resource  = r;
		popup.GetComponent<LuckOfMoneyController>().updateData();
	}

	public bool checkFailRecommend()
	{
		// After two or more recorded failures a random recommended item is shown. If that item is
		// already in the pack and is not flagged isItem, it is redrawn from the first four entries
		// without a second check. failTimes resets to 0 so the popup waits for two new failures.
		if (GameSetting.GetInstance().failTimes >= 2)
		{
			GameObject popup = (GameObject)GameObject.Instantiate(failRecommendObject);
			popup.transform.parent         = specialOffParent;
			popup.transform.localPosition  = new Vector3(0f,0f,-140f);
			popup.transform.localScale     = new Vector3(1f,1f,1f);
			popup.GetComponent<FailRecommendViewController>().fItem      = GameSetting.GetInstance().weaponConfiguration.failRecommendItems[Random.Range(0,GameSetting.GetInstance().weaponConfiguration.failRecommendItems.Length)];
			if (GameSetting.GetInstance().getPackItemNum(popup.GetComponent<FailRecommendViewController>().fItem.item.id) > 0 && !popup.GetComponent<FailRecommendViewController>().fItem.isItem)
			{
				popup.GetComponent<FailRecommendViewController>().fItem      = GameSetting.GetInstance().weaponConfiguration.failRecommendItems[Random.Range(0,4)];
			}
			popup.GetComponent<FailRecommendViewController>().updateGameObject  = gameObject;
			popup.GetComponent<FailRecommendViewController>().updateData();
			popup.SetActive(true);
			GameSetting.GetInstance().failTimes = 0;
			return true;
		}
		return false;
	}

	public void tryEquipAutomatic(WeaponConfiguration.ShopItem item)
	{
		GameSetting.GetInstance().tryEquipCharacter(item);
	}

	public void OnFreeGold()
	{
		topBarLogic.OnFreeGold();
	}

	public void onBee()
	{
		
	}

	public void disablePanelEvent()
	{
		// Panel input is switched only by showing or hiding clickMask2; enablePanelEvent hides it
		// again.
		clickMask2.SetActive(true);
	}

	public void enablePanelEvent()
	{
		clickMask2.SetActive(false);
	}

	public void OnEndlessSniper()
	{
		Debug.Log("OnEndlessSniper");
		// Instantiates a copy of endlessSniperMissionGameObject, the same object GenerateStory
		// keeps mission buttons away from, under missionInfoParent, with a reference to this
		// component.
		GameObject popup = (GameObject)GameObject.Instantiate(endlessSniperMissionGameObject);
		popup.transform.parent         = missionInfoParent;
		popup.transform.localPosition  = new Vector3(0f, 0f, -140f);
		popup.transform.localScale     = new Vector3(1f, 1f, 1f);
		popup.GetComponent<EndlessSniperMissionViewController>().gameEntry = this;
		popup.GetComponent<EndlessSniperMissionViewController>().updateData();

	}
	public void showVideo()
	{

	}
	
	private bool isVideoReady(string videoName)
	{
		return false;
	}

	public void ShowPopupWindow()
	{
		MyTool.ShowPopupWindow(PopupWindowObject,specialOffParent);
	}

	public void OnClickSpecialGiftBtn()
	{
		ShowSpecialGift();
	}

	public void ShowSpecialGift()
	{
		// gameEntry is set after the popup is activated, whereas the other popups receive their
		// references first.
		GameObject popup = (GameObject)GameObject.Instantiate(specialGiftObj);
		popup.transform.parent         = specialOffParent;
		popup.transform.localPosition  = new Vector3(0f, 0f, -140f);
		popup.transform.localScale     = new Vector3(1f, 1f, 1f);
		popup.SetActive(true);
		popup.GetComponent<SpecialGiftPopupController>().gameEntry = this;
	}

	public void OnClickAk47BigGift()
	{
		// The bundle window is a scene object shown and hidden in place rather than instantiated.
		Ak47BigGiftWindow.SetActive(true);
	}

	public void OnClickAk47BigGiftClose()
	{
		Ak47BigGiftWindow.SetActive(false);

	}

	public void OnClickAk47BigGiftSure()
	{
		// Buys product 14 behind the loading overlay. Success grants 10000 cash, 50 gold and
		// weapons[5], hides the window and the bundle button and lists the three rewards; failure
		// only closes the window. Both paths remove the overlay.
		topBarLogic.showLoading(true);
		PaymentTool.PurchaseProduct(14,string.Empty,new System.Action<string>((str)=>
		{ 
			GameSetting.GetInstance().addCash(10000);
			GameSetting.GetInstance().addGold(50);
			GameSetting.GetInstance().weapons[5].FreeBuy();
			topBarLogic.updateUserInfo();
			Ak47BigGiftWindow.SetActive(false);
			Ak47BigGiftbtn.SetActive(false);
			topBarLogic.showLoading(false);
			topBarLogic.ShowGetItem(new List<string>{GameSetting.GetInstance().weapons[5].name,"cash","gold"},new List<int>{1,10000,50});
			
		}),new System.Action(()=>
		{
			Ak47BigGiftWindow.SetActive(false);
			topBarLogic.showLoading(false);
		}));
	}

	public void OnClickGiftClose()
	{
		giftPopup.SetActive(false);
	}

	public void OnClickGiftBuy()
	{
		topBarLogic.showLoading(true);
		// Success grants weapons[3], 50 gold and 10000 cash and sets watchAdGetSinperGun to 5, the
		// value at which Awake hides giftBtn on later visits; on failure only the overlay is
		// removed and the popup stays open.
		PaymentTool.PurchaseProduct(12,string.Empty,new System.Action<string>((str)=>
		{ 
			GameSetting.GetInstance().weapons[3].FreeBuy();
			GameSetting.GetInstance().addGold(50);
			GameSetting.GetInstance().addCash(10000);
			PlayerPrefs.SetInt("watchAdGetSinperGun", 5);
			updateData();
			topBarLogic.updateUserInfo();
			OnClickGiftClose();
			giftBtn.SetActive(false);
			topBarLogic.showLoading(false);
			topBarLogic.ShowGetItem(new List<string>{GameSetting.GetInstance().weapons[3].name,"gold","cash"},new List<int>{1,50,10000});
			
		}),new System.Action(()=>
		{
			topBarLogic.showLoading(false);
		}));
	}

	public void OnClickBigGiftBtn()
	{
		giftPopup.SetActive(true);
	}

	public void CloseGrenadePopup()
	{
		// Closing the grenade offer continues to the mission start through the stored info popup;
		// with no info popup opened yet nothing happens.
		if (_missionInfoController != null)
		{
			_missionInfoController.OnStart02();

		}
	}

	public void WatchGrenadePopup()
	{
		// Music that was on when the video started is switched back on in both callbacks; music
		// that was off is left as the ad leaves it.
		bool wasMusicOn = GameSetting.GetInstance().playerConfiguration.isMusicOn;

		AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, () => 				
		{
			// The first callback grants 3 of the player's configured grenade item and shows the
			// reward before starting the mission; the second callback starts the mission without a
			// reward.
			GameSetting.GetInstance().rewardItems(new WeaponConfiguration.ShopItem()
			{
				altasName = "normalGrenade",
				name = "Grenade",
				id = GameSetting.GetInstance().playerConfiguration.grenade.itemId,
				description = "id700001",
			}, 3);

			if (wasMusicOn)
			{
				GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
			}
			topBarLogic.ShowGetItem("normalGrenade", 3);
            if (_missionInfoController != null)
            {
                _missionInfoController.OnStart02();

            }
			topBarLogic.showLoading(false);
		}, () =>
		{
			if (wasMusicOn)
			{
				GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
			}
            if (_missionInfoController != null)
            {
                _missionInfoController.OnStart02();

            }
			topBarLogic.showLoading(false);
		});
	}
}
