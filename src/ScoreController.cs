/*
 * Drives the end-of-mission score screen, from reward calculation to the card-flip prize panel.
 * Start reads the MissionReward passed through LevelController, rolls seasonal tokens, and calls
 * startInit. startInit works out resources, experience, level-up and slot contents, saves, and
 * moves the stat rows off screen. Coroutines started after it slide the rows back, count the
 * numbers up, and finally set canClose or show the level-up notice. Closing with Escape or OnClose
 * opens the card-flip panel; the button handlers there and in the ad and gift popups grant extra
 * rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreController : MonoBehaviour
{
		public UILabel missionTime;
		public UILabel kills;
		public UILabel headshots;
		
		public UISlider xpBar;
		
		public UISprite rankSprite;
		
		public GameObject rankGameObject;
		public GameObject missionTimeGameObject;
		public GameObject killsGameObject;
		public GameObject headshotsGameObject;
		public GameObject xpGameObject;
		public GameObject touchToContinueSprite;
		
		public UIRoot root;
		public GameObject downObject;
		public GameObject dividerObject;
		
		public UILabel levelSprite;
		
		/// <summary>
		/// Becomes true once the closing animation ends with no level-up, or when OnLevelupClosed
		/// is called; OnClose ignores input until then.
		/// </summary>
		public bool canClose;
		
		public UISprite missionSuccessOrFailSprite;
		
		/// <summary>
		/// Mission result read in Start; every later step reads its rank, success flag, counts and
		/// mission data.
		/// </summary>
		private MissionReward missionReward;
		
		/// <summary>
		/// Inspector values used only when LevelController did not hand over a MissionReward, so
		/// the screen can run on its own.
		/// </summary>
		public int	 testExp = 200,
		testMissionTime = 100,
		testKills = 20,
		testHeadshots = 10;
		
		public float testOriginalXpRate = 0.3f,testAddedXpRate = 0.3f;
		
		/// <summary>
		/// Resting positions stored in startInit before the rows are moved off screen; the move
		/// coroutines tween the rows back to these.
		/// </summary>
		private Vector3 missionTimeGameObjectPosition,killsGameObjectPosition,
	headshotsGameObjectPosition,xpGameObjectPosition,downObjectPosition;
		
		/// <summary>
		/// XPRate and level hold the values after this mission's experience is added; the original
		/// pair holds the values before it, for the XP bar animation.
		/// </summary>
		private float XPRate;
		private float originalXPRate;
		private int level;
		private int originalLevel;
		private bool hasLevelup;
		
		/// <summary>
		/// Kill and headshot bonuses plus their sum with the mission resource; totalResource is the
		/// end value for the gold and cash count-up and the base for the ad multipliers.
		/// </summary>
		private Resource zombieKillAddResource ;
		private Resource headshotAddResource ;
		private Resource totalResource;
		
		
		public ScoreSlotItem goldSlot,cashSlot,itemSlot;
		/// <summary>
		/// Token slots filled in startInit from index 0; slots left unused are hidden.
		/// </summary>
		public ScoreSlotItem[] jalranoSlot;
		public UIGrid slotGrid;
		
		public AudioClip moveInClip;
		public AudioClip scoreClip;
		public AudioSource numAudioSource;
		public AudioClip yinXiaoSource;

		public AudioClip levelUpClip;
		
		public GameObject levelUpNotificationObject;
		
		public GameObject gloveSignObject;
        public JalranoResource jalranoResource;
         
         public GameObject TribleRewardObj;
         public GameObject DoubleRewardBtnObj;
         public GameObject FreeCashAndCoinObj;
    public GameObject Ak47BigGiftObj;

    public GameObject PaiObj;
    /// <summary>
    /// Set once the double-reward button is used, so RandomTribleReward no longer opens the triple
    /// offer.
    /// </summary>
    private bool isClickDouble = false;
    /// <summary>
    /// These four lists are indexed by the card number taken from a flip button's name, minus one,
    /// so each list must have an entry per card.
    /// </summary>
    public List<UISprite> PaiPropSpriteList;
    public List<GameObject> PaiPropTeXiaoList01;
    public List<GameObject> PaiPropTeXiaoList02;
    public List<UILabel> PaiPropNumList;
    public UILabel residueNumLabel;
    /// <summary>
    /// Card flips left; each flip uses one, and one successful video adds three more.
    /// </summary>
    private int residueNum = 3;
    /// <summary>
    /// True after the flip video has been watched; from then on the video button stays hidden even
    /// with no flips left.
    /// </summary>
    private bool isVideo = false;
    public GameObject VideoFlopButton;
    public GameObject LoadObj;

    
    // Use this for initialization
    void Start ()
	{
        isClickDouble=false;
        // The as-cast yields null when transmitObject is not a MissionReward, which sends control
        // to the test fallback below.
        missionReward = LevelController.GetInstance ().transmitObject as MissionReward;		
		
		if (missionReward == null) {
				missionReward = new MissionReward ();
				missionReward.time = testMissionTime;
				missionReward.kills = testKills;
				missionReward.headshots = testHeadshots;	
				missionReward.exp = testExp;
				missionReward.isSuccess = true;
				missionReward.lostHP = 0;
				// A fixed entry of the mission list stands in so that later steps, which read
				// mission data, have something to work with.
				missionReward.mission = GameSetting.GetInstance ().staticMissionContent.missions [3];
		}

        //计算chris奖励
        if (missionReward.isSuccess && GameSetting.GetInstance().isJalrano)
        {
            // Boss missions always produce at least one of the three non-hat tokens; hat is 0 or 1
            // because the integer Random.Range excludes its upper bound.
            if (missionReward.mission.type == "boss")
            {
                jalranoResource = new JalranoResource(0, 0, 0, Random.Range(0, 2));
                int award_num = 1;
                // Each pass checks how many kinds are already non-zero and stops once award_num is
                // met; otherwise it sets a random kind to 1 to 3. A pass can hit a kind already
                // set, so the loop stops after 20 passes whatever the count.
                for (int i = 0; i < 20; i++)
                {
                    int rwdnum = ((jalranoResource.gingerbread > 0) ? 1 : 0) + ((jalranoResource.snow > 0) ? 1 : 0) + ((jalranoResource.tree > 0) ? 1 : 0);
                    if (rwdnum >= award_num)
                        break;
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            jalranoResource.gingerbread = Random.Range(1, 4);
                            break;
                        case 1:
                            jalranoResource.snow = Random.Range(1, 4);
                            break;
                        case 2:
                            jalranoResource.tree = Random.Range(1, 4);
                            break;
                    }
                } 
            }
            else
            {
                // Random.Range(0, 11) gives 0 to 10, so a hat comes with a 1 in 11 chance.
                jalranoResource = new JalranoResource(0, 0, 0, Random.Range(0, 11)==0?1:0);

                // With a hat, one extra kind is sought; without one, 0, 1 or 2 kinds, so a
                // non-boss mission may give no tokens at all.
                int award_num = jalranoResource.hat > 0 ? 1 : Random.Range(0, 3);
                for (int i = 0; i < 20; i++)
                {
                    int rwdnum = ((jalranoResource.gingerbread > 0) ? 1 : 0) + ((jalranoResource.snow > 0) ? 1 : 0) + ((jalranoResource.tree > 0) ? 1 : 0);
                    if (rwdnum >= award_num)
                        break;
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            jalranoResource.gingerbread = Random.Range(1, 4);
                            break;
                        case 1:
                            jalranoResource.snow = Random.Range(1, 4);
                            break;
                        case 2:
                            jalranoResource.tree = Random.Range(1, 4);
                            break;
                    }
                }
            }


            // The play counter goes up only after the tutorials; on the 1st, 3rd and 6th such play
            // the rolled tokens are swapped for exactly one hat.
            if (GameSetting.GetInstance().isTutorialsOver)
            {
                GameSetting.GetInstance().playerConfiguration.hasPlayedInJalrano++;
                if (GameSetting.GetInstance().playerConfiguration.hasPlayedInJalrano == 1 ||
                    GameSetting.GetInstance().playerConfiguration.hasPlayedInJalrano == 3 ||
                    GameSetting.GetInstance().playerConfiguration.hasPlayedInJalrano == 6)
                {
                    jalranoResource.hat = 1;
                    jalranoResource.snow = jalranoResource.tree = jalranoResource.gingerbread = 0;
                }

            }
            else
            {
                // Before the tutorials end, and on failure or outside this mode, no tokens are
                // given.
                jalranoResource = new JalranoResource(0, 0, 0, 0);
            }
        }
        else
        {
            jalranoResource = new JalranoResource(0, 0, 0, 0);
        }


        Debug.Log("jalranoIndex:" + jalranoResource.hat + "|" + jalranoResource.snow + "|" + jalranoResource.tree + "|" + jalranoResource.gingerbread);

        PlayerConfiguration playerConf = GameSetting.GetInstance().playerConfiguration;
        // Tokens are added to the player here, before startInit saves, so the save at the end of
        // startInit includes them.
        playerConf.jalranoResource += jalranoResource;

        // startInit has to run before the coroutines start because they read the positions, XP
        // values and totals it sets.
        startInit ();
		
		
		// The rows slide in at 0.5, 0.6, 0.7 and 0.8 seconds, the rank appears at 2 seconds, and
		// the closing animation begins at 2.5 seconds.
		StartCoroutine (moveMissionTime());
		StartCoroutine (moveKills());
		StartCoroutine (moveHeadshots());
		StartCoroutine (moveXp());
		StartCoroutine (wordAnimation());
		StartCoroutine (downAnimation());
		
		Screen.lockCursor = false;
		Screen.showCursor = true;
		
		GameSetting.GetInstance ().playerConfiguration.shouldShowSwitchBtnHelper = false;
                // If the main weapon was swapped during the mission, the previous one is restored
                // and IsSaveGun is set.
                if(GameSetting.GetInstance().oldMainWeapon!=GameSetting.GetInstance().mainWeapon)
        {
           GameSetting.GetInstance().IsSaveGun = true;
           GameSetting.GetInstance().mainWeapon=GameSetting.GetInstance().oldMainWeapon;
        }
                Debug.LogError(GameSetting.GetInstance().playerConfiguration.completeMissionsCount);
	}

	
	// Update is called once per frame
	void Update ()
	{
		// The back key goes through the same guarded path as the close button.
		if (Input.GetKeyUp(KeyCode.Escape)){
			OnClose();
		}
	}
		
	/// <summary>
	/// Works out every reward and display value once, applies resources, items and experience to
	/// the player, saves, and sets up the start state the coroutines animate from.
	/// </summary>
	void startInit ()
	{
		// Experience comes from the mission definition, not from the value carried in the
		// MissionReward.
		missionReward.exp = missionReward.mission.exp;
		
		if (missionReward.rank == MissionReward.Rank.D) {
			// Rank D earns no experience and adds one to failTimes.
			missionReward.exp = (int)(missionReward.mission.exp * 0f);
			GameSetting.GetInstance ().failTimes += 1; 
		}
		
		Debug.Log ("ThirdPartUtil.CountlyEvent:" + missionReward.mission.missionName + " " + missionReward.rank);
		
		Resource missionResouce= new Resource(missionReward.mission.gold,missionReward.mission.cash);
		// The mission resource is scaled by rank, with S 1.5, A 1.2, B 1.1, C 1.0 and D 0; rank S
		// also records a daily task entry.
		if (missionReward.rank == MissionReward.Rank.S)
		{
			missionResouce *= 1.5f;
			GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.GETS);
		}
		else if (missionReward.rank == MissionReward.Rank.A)
		{
			missionResouce *= 1.2f;
		}
		else if (missionReward.rank == MissionReward.Rank.B)
		{
			missionResouce *= 1.1f;
		}else if (missionReward.rank == MissionReward.Rank.C)
		{
			missionResouce *=1.0f ;
		}
		else if (missionReward.rank == MissionReward.Rank.D)
		{
			missionResouce *=0.0f ;
		}
		
		if (missionReward.isSuccess && missionReward.mission.type == "protect")
		{
			GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPELETE_PROTECT_MISSION);	
		}
		
		// For every rank but D, gold is reset to the unscaled mission gold, so the rank multiplier
		// is kept only for cash, and D keeps the zeroed gold.
		if (missionReward.rank != MissionReward.Rank.D) {
			missionResouce.gold = missionReward.mission.gold;
		}
		
		Debug.Log ("missionResouce:"+missionResouce.gold + "head:" + headshotAddResource.gold + " zombieKillAddResource:" + zombieKillAddResource.gold);
		
		if (missionReward.isSuccess)
			GameSetting.GetInstance ().completeMission (missionReward.mission);
		
		
		// The kill bonus comes straight from the MissionReward, and the headshot bonus is cash
		// only.
		zombieKillAddResource = missionReward.resource;
		headshotAddResource = new Resource (0,missionReward.headshotCash);
		
		totalResource = missionResouce + zombieKillAddResource + headshotAddResource;
		
		
		PlayerConfiguration playerConf = GameSetting.GetInstance ().playerConfiguration;
		// Only the mission part is added to the player here, while the total below also holds the
		// kill and headshot bonuses.
		playerConf.resource += missionResouce;
		
		
		// A slot is shown when the total is above zero, and its counter starts from the mission
		// part alone; downAnimation later counts it up to the total.
		if (totalResource.cash > 0) {
			cashSlot.label.gameObject.GetComponent<WordCountAnimation> ().startNum = missionResouce.cash;
		}else {
			cashSlot.gameObject.SetActive(false);
		}
		
		if (totalResource.gold > 0) {
			goldSlot.label.gameObject.GetComponent<WordCountAnimation> ().startNum = missionResouce.gold;
		} else {
			goldSlot.gameObject.SetActive(false);
		}
		
		slotGrid.Reposition();
		
		// An item reward is shown and granted only for a non-D rank; the sprite is looked up
		// through the item id from the mission.
		if (missionReward.mission.reward_item_num > 0 && missionReward.rank != MissionReward.Rank.D) {
			itemSlot.label.text = missionReward.mission.reward_item_num.ToString ();
			WeaponConfiguration.ShopItem item = GameSetting.GetInstance ().GetItemWithId (missionReward.mission.reward_item_id);
			itemSlot.sprite.spriteName = item.altasName;
			itemSlot.sprite.MakePixelPerfect ();
			itemSlot.label.text = missionReward.mission.reward_item_num.ToString ();
			
			GameSetting.GetInstance ().rewardItems (item, missionReward.mission.reward_item_num);
		} else {
			itemSlot.gameObject.SetActive(false);
		}
		
		// Shown tokens fill jalranoSlot from index 0 in the order hat, snow, tree, gingerbread;
		// unused slots are hidden. jalranoSlot needs room for every kind that can be non-zero.
		int jalranoShowCnt = 0;
		if (jalranoResource.hat > 0){
			jalranoSlot[jalranoShowCnt].label.text = jalranoResource.hat.ToString();
			jalranoSlot[jalranoShowCnt].sprite.spriteName = "hat";
			jalranoShowCnt++;
		}
		if (jalranoResource.snow > 0){
			jalranoSlot[jalranoShowCnt].label.text = jalranoResource.snow.ToString();
			jalranoSlot[jalranoShowCnt].sprite.spriteName = "snow";
			jalranoShowCnt++;
		}
		if (jalranoResource.tree > 0){
			jalranoSlot[jalranoShowCnt].label.text = jalranoResource.tree.ToString();
			jalranoSlot[jalranoShowCnt].sprite.spriteName = "tree";
			jalranoShowCnt++;
		}
		if (jalranoResource.gingerbread > 0){
			jalranoSlot[jalranoShowCnt].label.text = jalranoResource.gingerbread.ToString();
			jalranoSlot[jalranoShowCnt].sprite.spriteName = "gingerbread";
			jalranoShowCnt++;
		}
		for (int i = jalranoShowCnt;i < jalranoSlot.Length;i++){
			jalranoSlot[i].gameObject.SetActive(false);
		}
		if(missionReward.isSuccess)
		{
			missionSuccessOrFailSprite.spriteName = "score_mission_success";
		}
		else
		{
			missionSuccessOrFailSprite.spriteName = "score_mission_failed";
		}
		
		
		slotGrid.Reposition();
		
		// The rank sprite name is built from the enum name, for example score_S for rank S.
		rankSprite.spriteName = "score_" + missionReward.rank.ToString();
		missionSuccessOrFailSprite.MakePixelPerfect();
        
		// The level and progress rate are read before and after the experience is added, so a
		// level-up shows as a change in level.
		originalXPRate = GameSetting.GetInstance ().playerConfiguration.GetLevelRate ();
		originalLevel = GameSetting.GetInstance ().playerConfiguration.GetLevel ();
		
		GameSetting.GetInstance ().playerConfiguration.experience += missionReward.exp;
		XPRate = GameSetting.GetInstance ().playerConfiguration.GetLevelRate ();
		level = GameSetting.GetInstance ().playerConfiguration.GetLevel ();
		
		if(originalLevel < level){
			// transmitObject is now reused for the result of the new-weapon check, which is why
			// Start reads the MissionReward from it first.
			LevelController.GetInstance().transmitObject = GameSetting.GetInstance().checkNewWeapon(originalLevel,level);
			hasLevelup = true;
		}else{
			hasLevelup = false;
		}
		
		Debug.Log ("originalXPRate:" + originalXPRate + " " + XPRate + " " + 
			GameSetting.GetInstance ().playerConfiguration.experience + " " + originalLevel);
		
		// Places the rows half the UI width plus 450 units to the left of centre, which is where
		// they start their slide in.
		float fixedwidth = -root.GetFixedWidth () / 2- 450;

		missionTimeGameObjectPosition = missionTimeGameObject.transform.position;
		killsGameObjectPosition = killsGameObject.transform.position;
		headshotsGameObjectPosition = headshotsGameObject.transform.position;
		xpGameObjectPosition = xpGameObject.transform.position ;
		// The positions are captured before anything moves, so the tweens return each row to where
		// it was placed in the scene.
		downObjectPosition = downObject.transform.position;	
		
		// The bottom panel starts at the lower edge of the UI root and rises in downAnimation.
		downObject.transform.localPosition = new Vector3 (0, -(root.manualHeight / 2), 0);
		
	    xpBar.sliderValue = originalXPRate;
        xpBar.GetComponent<SlideBarValueAnimation> ().startValue = originalXPRate;

		levelSprite.gameObject.SetActive (false);

		levelSprite.text =  "Lv." + (level);
		// Saves after experience, resources, items and tokens are applied, so leaving before the
		// animations end loses nothing.
		GameSetting.GetInstance ().save ();
		
		missionTimeGameObject.transform.localPosition = new Vector3 (fixedwidth, missionTimeGameObject.transform.localPosition.y,missionTimeGameObject.transform.localPosition.z);
		killsGameObject.transform.localPosition = new Vector3 (fixedwidth, killsGameObject.transform.localPosition.y, killsGameObject.transform.localPosition.z);
		headshotsGameObject.transform.localPosition = new Vector3 (fixedwidth,  headshotsGameObject.transform.localPosition.y, headshotsGameObject.transform.localPosition.z);
		xpGameObject.transform.localPosition = new Vector3	(	fixedwidth ,xpGameObject.transform.localPosition.y,xpGameObject.transform.localPosition.z     );
		
		// Only end values are set for the mission stats; the counters run once the move coroutines
		// set startAnimation.
		missionTime.gameObject.GetComponent<WordCountAnimation> ().endNum = missionReward.time;
		kills.gameObject.GetComponent<WordCountAnimation> ().endNum = missionReward.kills;
		headshots.gameObject.GetComponent<WordCountAnimation> ().endNum = missionReward.headshots;

        PaiObj.SetActive(false);

        // Runs last, after completeMission may have changed the mission count that Ak47BigGift
        // checks.
        Ak47BigGift();
	}


    /// <summary>
    /// Opens the triple-reward offer on a 50% roll, only after a success, when the double reward
    /// has not been used, and never at the mission count that opens the big-gift popup.
    /// </summary>
    private void RandomTribleReward()
    {
        if(Random.Range(0, 2) == 1 && GameSetting.GetInstance().playerConfiguration.completeMissionsCount != 11 && missionReward.isSuccess&&!isClickDouble)
        {
            TribleRewardObj.SetActive(true);
        }
    }

	/// <summary>
	/// Each row waits for its delay, tweens in over 0.15 seconds with a sound, then starts its
	/// counter 0.3 seconds later, once the tween is over.
	/// </summary>
	IEnumerator moveMissionTime(){
		yield return new WaitForSeconds (0.5f);
		iTween.MoveTo (missionTimeGameObject, missionTimeGameObjectPosition, 0.15f);
		NGUITools.PlaySound (moveInClip);
		yield return new WaitForSeconds (0.3f);	
		missionTime.gameObject.GetComponent<WordCountAnimation> ().startAnimation = true;
	}
	
	IEnumerator moveKills(){
		yield return new WaitForSeconds (0.6f);
		iTween.MoveTo (killsGameObject, killsGameObjectPosition, 0.15f);
		NGUITools.PlaySound (moveInClip);
		yield return new WaitForSeconds (0.3f);
		kills.gameObject.GetComponent<WordCountAnimation> ().startAnimation = true;
	
	}
	IEnumerator moveHeadshots(){
		yield return new WaitForSeconds (0.7f);
		iTween.MoveTo (headshotsGameObject, headshotsGameObjectPosition, 0.15f);
		NGUITools.PlaySound (moveInClip);
		yield return new WaitForSeconds (0.3f);	
		headshots.gameObject.GetComponent<WordCountAnimation> ().startAnimation = true;
		
	}
	
	IEnumerator moveXp(){
		yield return new WaitForSeconds (0.8f);
		iTween.MoveTo (xpGameObject, xpGameObjectPosition, 0.15f);
		NGUITools.PlaySound (moveInClip);
		yield return new WaitForSeconds (0.3f);		

        // The bar end value adds whole levels gained to the new rate; for example 0.3 at level 4
        // rising to 0.2 at level 5 gives an end of 1.2.
        xpBar.GetComponent<SlideBarValueAnimation> ().endValue = XPRate + level - originalLevel;

        // The animation takes half a second per unit of bar travel; the example above moves 0.9,
        // so it takes 0.45 seconds.
        float xpBarTime = xpBar.GetComponent<SlideBarValueAnimation>().endValue - xpBar.GetComponent<SlideBarValueAnimation>().startValue;
        
        xpBarTime /= 2;
        xpBar.GetComponent<SlideBarValueAnimation>().duration = xpBarTime;
        
        xpBar.GetComponent<SlideBarValueAnimation>().startAnimation = true;
        
        yield return new WaitForSeconds(xpBarTime);
        // The level label appears only once the bar has finished moving.
        levelSprite.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Ends the sequence: raises the bottom panel, pulses the kill and headshot labels for one
	/// second, counts the gold and cash up to their totals, shows the glove sign, then either
	/// allows closing or shows the level-up award.
	/// </summary>
	IEnumerator downAnimation(){
		yield return new WaitForSeconds (2.5f);
		dividerObject.SetActive(true);
		iTween.MoveTo (downObject, downObjectPosition, 0.3f);
		yield return new WaitForSeconds (0.3f);	
		kills.gameObject.GetComponent<TweenAlpha>().enabled=true;
        headshots.gameObject.GetComponent<TweenAlpha>().enabled=true;
        
		yield return new WaitForSeconds (1f);	
		kills.gameObject.GetComponent<TweenAlpha>().enabled=false;
		headshots.gameObject.GetComponent<TweenAlpha>().enabled=false;
		
		// Slots hidden in startInit because their total was zero are skipped.
		if(goldSlot.gameObject.activeSelf){
			goldSlot.label.gameObject.GetComponent<WordCountAnimation> ().endNum = totalResource.gold;
			goldSlot.label.gameObject.GetComponent<WordCountAnimation> ().startAnimation = true;
		}
		
		if (cashSlot.gameObject.activeSelf)
		{
			cashSlot.label.gameObject.GetComponent<WordCountAnimation> ().endNum = totalResource.cash;
			cashSlot.label.gameObject.GetComponent<WordCountAnimation> ().startAnimation = true;
		}
		
		WeaponConfiguration.Glove glove = GameSetting.GetInstance ().gloveWithId (GameSetting.GetInstance ().playerConfiguration.glove.itemId);

		if (glove != null) {
			gloveSignObject.SetActive(true);
			// Each of the three known glove ids selects its own sprite; any other glove shows the
			// sign object with its sprite unchanged.
			if (glove.id == "400001")
			{
				gloveSignObject.GetComponent<UISprite>().spriteName = "glove30";
			}
			if (glove.id == "400002")
			{
				gloveSignObject.GetComponent<UISprite>().spriteName = "glove50";
			}
			if (glove.id == "400003")
			{
				gloveSignObject.GetComponent<UISprite>().spriteName = "glove100";
			}
		} else {
			gloveSignObject.SetActive(false);
		}
		
		touchToContinueSprite.SetActive(true);		 
		
		if (!hasLevelup){
			canClose = true;
		}else{
			levelUpNotificationObject.gameObject.SetActive(true);
			
			// The award is chosen by the level before the mission, less one and at least 0, and
			// indexes past the end use the last award; for example an original level of 3 reads
			// awards[2].
			int awardIndex = originalLevel - 1;
			
			if (awardIndex < 0)
				awardIndex = 0;
			
			if (GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards.Length > awardIndex)
			{
				levelUpNotificationObject.GetComponent<LevelupController>().award = 
					GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards[awardIndex];
			}
			else
			{
				levelUpNotificationObject.GetComponent<LevelupController>().award = 
					GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards[
						GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards.Length-1];
			}

			// The notification is given this object so that it can call back here, while canClose
			// stays false until OnLevelupClosed is called.
			levelUpNotificationObject.GetComponent<LevelupController>().scoreControllerGameObject = this.gameObject;
			levelUpNotificationObject.GetComponent<LevelupController>().updateData();
			
			// The level-up item, gold and cash are granted as soon as the notice appears, not when
			// it is closed.
			GameSetting.GetInstance().rewardItems(levelUpNotificationObject.GetComponent<LevelupController>().award.item,
				levelUpNotificationObject.GetComponent<LevelupController>().award.itemNum);
			
			GameSetting.GetInstance().addResource(new Resource(levelUpNotificationObject.GetComponent<LevelupController>().award.gold,
				levelUpNotificationObject.GetComponent<LevelupController>().award.cash));
		
			NGUITools.PlaySound(levelUpClip);
		}
        // The triple offer is rolled only after the sequence has ended, on both the level-up and
        // the no-level-up path.
        RandomTribleReward();
    }
	
	IEnumerator wordAnimation(){
		yield return new WaitForSeconds(2f);
		rankGameObject.SetActive(true);
		yield return new WaitForSeconds (0.3f);
		NGUITools.PlaySound(scoreClip);
	}
	
	public void OnLevelupClosed(){
		canClose = true;
	}
	/// <summary>
	/// Goes on to the card-flip panel, not back to the menu; leaving the screen happens in
	/// OnClickCloseAtRandomReward.
	/// </summary>
	public void OnClose(){
		if (canClose) {
			OnClickRandomRewardButton();
		}
	}
	public void OnClickSureBtn(){
         FreeCashAndCoinObj.SetActive(false);
	// Both ad callbacks set isMusicOn back to true only when it was true before the ad started.
	bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
        AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd07, new System.Action(() =>
        {
        PlayerConfiguration playerConf = GameSetting.GetInstance().playerConfiguration;
		// After a watched ad, twice the total is added and the labels show three times the total,
		// counting the first share the screen already showed.
		playerConf.resource += totalResource*2;
             goldSlot.label.text = (totalResource.gold*3 ).ToString();
             cashSlot.label.text = (totalResource.cash*3).ToString();

            TribleRewardObj.SetActive(false);
            DoubleRewardBtnObj.SetActive(false);
            if (oldFlag)
            {
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
                    
            }
        }), new System.Action(() =>
        {
            // When the ad does not complete, only the offer is hidden; DoubleRewardBtnObj stays
            // visible, so the double reward can still be claimed.
            TribleRewardObj.SetActive(false);
            if (oldFlag)
            {
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
            }
        }));
    }

        #region 三倍奖励点击事件
    /// <summary>
    /// 如果界面存在三倍奖励点击这个函数则取消
    /// </summary>
	public void OnClickCloseBtn(){
        TribleRewardObj.SetActive(false);
    }
    /// <summary>
    /// 点击双倍广告按钮
    /// </summary>
    public void OnClickDoubleRewardBtn()
    {
        // Set before the ad runs, so the triple offer cannot come back even if the ad fails.
        isClickDouble=true;
        TribleRewardObj.SetActive(false);
        FreeCashAndCoinObj.SetActive(false);
        
        bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
        AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd07, new System.Action(() =>
        {
                PlayerConfiguration playerConf = GameSetting.GetInstance().playerConfiguration;
                // One more total is added and the labels show double, the total that was shown
                // plus this grant.
                playerConf.resource += totalResource;
                goldSlot.label.text = (totalResource.gold*2  ).ToString();
                cashSlot.label.text = (totalResource.cash*2).ToString(); 

             TribleRewardObj.SetActive(false);
            DoubleRewardBtnObj.SetActive(false);
            if (oldFlag)
            {
                GameSetting. GetInstance().playerConfiguration.isMusicOn=true;
              
            }
        }), new System.Action(() =>
        {
            TribleRewardObj.SetActive(false);
            if (oldFlag)
            {
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
            }
        }));
    }
    #endregion

    #region 分享机制 翻牌

    /// <summary>
    /// 点击分享按钮 开启翻牌
    /// </summary>
    public void OnClickRandomRewardButton()
    {
        ShowRandomReward();
    }

    /// <summary>
    /// 关闭翻牌界面
    /// </summary>
    public void OnClickCloseAtRandomReward()
    {
        Debug.Log("OnClose");
        // Leaves for the Equip scene; the condition below only logs a message, for sessions where
        // the count is 2, 5, 8 and so on.
        LevelController.GetInstance().loadLevelWithClearAndLoadingScen("Equip");
		if (!GameSetting.GetInstance().playerConfiguration.isRMBPlayer
		    && (GameSetting.GetInstance().completeMissionThisSession - 2)%3 == 0 
		    && GameSetting.GetInstance().completeMissionThisSession >= 2 
		    && GameSetting.GetInstance().playerConfiguration.completeMissionsCount > 6 
		    && missionReward.isSuccess)
		{

			Debug.Log("Show KIIP");
		}
    }

    /// <summary>
    /// 点击视频翻牌广告观看按钮
    /// </summary>
    public void OnClickVideoAtRandomReward()
    {
        bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
        AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd08, new System.Action(() =>
        {
            // A watched video gives three more flips and hides its button for the rest of the
            // screen, because isVideo is now set.
            VideoFlopButton.SetActive(false);
            isVideo = true;
            residueNum += 3;
            residueNumLabel.text = residueNum.ToString();
            LoadObj.SetActive(false);
            if (oldFlag)
            {
                GameSetting.GetInstance().playerConfiguration.isMusicOn=true;
            }
        }), new System.Action(() =>
        {
            LoadObj.SetActive(false);
            if (oldFlag)
            {
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
            }
        }));
    }

    /// <summary>
    /// 翻牌确认按钮事件
    /// </summary>
    /// <param name="btn"></param>
    public void OnClickSureAtRandomReward(RandomRewardBtn btn)
    {
        //减少翻牌时间
        if (residueNum < 1)
        {
            return;
        }
        residueNum--;
        residueNumLabel.text = residueNum.ToString();
        // When the last flip is used and the video has not been watched, the video button appears
        // to offer more.
        if (residueNum <= 0 && !isVideo)
        {
            VideoFlopButton.SetActive(true);
        }
        string buttonName = btn.name;
        // The card number is read from the last two characters of the button name, for example a
        // name ending in 03 gives 3 and list index 2; the name must end in two digits or int.Parse
        // throws.
        int buttonNameNum = int.Parse(buttonName.Substring(buttonName.Length - 2, 2));
        // The button is hidden so the same card cannot be flipped again.
        btn.gameObject.SetActive(false);
        PaiPropSpriteList[buttonNameNum - 1].gameObject.SetActive(true);
        PaiPropTeXiaoList01[buttonNameNum - 1].gameObject.SetActive(true);
        PaiPropTeXiaoList02[buttonNameNum - 1].gameObject.SetActive(true);

        NGUITools.PlaySound(yinXiaoSource);
        PaiPropNumList[buttonNameNum - 1].gameObject.SetActive(true);
        // Each case sets the card sprite and label and grants the prize straight to the player;
        // the value -1 matches no case and would leave the card blank.
        switch (GetRewardType())
        {
            case 1:
                PaiPropSpriteList[buttonNameNum - 1].spriteName = "cash2";
                GameSetting.GetInstance().addCash(2000);
                PaiPropNumList[buttonNameNum - 1].text = "X 2000";
                break;
            case 2:
                PaiPropSpriteList[buttonNameNum - 1].spriteName = "cash2";
                GameSetting.GetInstance().addCash(1000);
                PaiPropNumList[buttonNameNum - 1].text = "X 1000";
                break;
            case 3:
                PaiPropSpriteList[buttonNameNum - 1].spriteName = "gold1";
                GameSetting.GetInstance().addGold(6);
                PaiPropNumList[buttonNameNum - 1].text = "X 6";
                break;
            case 4:
                PaiPropSpriteList[buttonNameNum - 1].spriteName = "gold1";
                GameSetting.GetInstance().addGold(3);
                PaiPropNumList[buttonNameNum - 1].text = "X 3";
                break;
            case 5:
                {
                    PaiPropSpriteList[buttonNameNum - 1].spriteName = "normalGrenade";
                    // A ShopItem is built by hand with the fields rewardItems needs, since no
                    // lookup by id is done here.
                    WeaponConfiguration.ShopItem item = new WeaponConfiguration.ShopItem();
                    item.altasName = "normalGrenade";
                    item.name = "Grenade";
                    item.id = "700001";
                    item.description = "id700001";
                    GameSetting.GetInstance().rewardItems(item, 3);
                    PaiPropNumList[buttonNameNum - 1].text = "X 3";
                    break;
                    }
            case 6:
                {
                    PaiPropSpriteList[buttonNameNum - 1].spriteName = "normalGrenade";
                    WeaponConfiguration.ShopItem item = new WeaponConfiguration.ShopItem();
                    item.altasName = "normalGrenade";
                    item.name = "Grenade";
                    item.id = "700001";
                    item.description = "id700001";
                    GameSetting.GetInstance().rewardItems(item, 1);
                    PaiPropNumList[buttonNameNum - 1].text = "X 1";
                break;
                }
                
            case 7:
                {
                    PaiPropSpriteList[buttonNameNum - 1].spriteName = "healthRecover";
                    WeaponConfiguration.ShopItem item = new WeaponConfiguration.ShopItem();
                    item.altasName = "healthRecover";
                    item.name = "Med Kit";
                    item.id = "800001";
                    item.description = "id800001";
                    GameSetting.GetInstance().rewardItems(item, 2);
                    PaiPropNumList[buttonNameNum - 1].text = "X 2";
                    break;
            }
            case 8:
                {
                    PaiPropSpriteList[buttonNameNum - 1].spriteName = "healthRecover";
                    WeaponConfiguration.ShopItem item = new WeaponConfiguration.ShopItem();
                    item.altasName = "healthRecover";
                    item.name = "Med Kit";
                    item.id = "800001";
                    item.description = "id800001";
                    GameSetting.GetInstance().rewardItems(item, 1);
                    PaiPropNumList[buttonNameNum - 1].text = "X 1";
                    break;
                }
        }
      
    }
    #endregion
    #region 翻牌功能
    /// <summary>
    /// 展示翻牌界面
    /// </summary>
    private void ShowRandomReward()
    {
        // Opens the panel and shows the video button only when no flips are left and the video has
        // not yet been used.
        PaiObj.SetActive(true);
        residueNumLabel.text = residueNum.ToString();
        if (!isVideo)
        {
            if (residueNum < 1)
            {
                VideoFlopButton.SetActive(true);
            }
            else
            {
                VideoFlopButton.SetActive(false);
            }
        }
        else
        {
            VideoFlopButton.SetActive(false);
        }
     }
    /// <summary>
    /// 翻牌概率计算
    /// </summary>
    /// <returns></returns>
    private int GetRewardType()
    {
        // Random.Range with integers excludes the maximum, so index is 1 to 100 and the -1 branch
        // cannot be reached.
        int index = UnityEngine.Random.Range(1, 101);
        // Odds are 10% for 2000 cash, 15% for 1000 cash, 10% for 6 gold, 15% for 3 gold, 10% for
        // three grenades, 15% for one, 10% for two med kits and 15% for one.
        if (index <= 10)
        {
            return 1;
        }
        else if ((index > 10) && (index <= 25))
        {
            return 2;
        }
        else if ((index > 25) && (index <= 35))
        {
            return 3;
        }
        else if ((index > 35) && (index <= 50))
        {
            return 4;
        }
        else if ((index > 50) && (index <= 60))
        {
            return 5;
        }
        else if ((index > 60) && (index <= 75))
        {
            return 6;
        }
        else if ((index > 75) && (index <= 85))
        {
            return 7;
        }
        else if ((index > 85) && (index <= 100))
        {
            return 8;
        }
        else{
            return -1;
        }
    }
    #endregion
    #region 大礼包按钮切换脚本

    private void Ak47BigGift()
    {
        // The gift popup opens only at exactly 11 completed missions and only while the player
        // does not own weapons[5].
        if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount == 11 && !GameSetting.GetInstance().weapons[5].hasWeapon())
        {
            Ak47BigGiftObj.SetActive(true);
        }
    }

    /// <summary>
    /// 关闭大礼包
    /// </summary>
    public void OnClickCloseAtAk47()
    {
        Ak47BigGiftObj.SetActive(false);
    }

    /// <summary>
    /// 购买大礼包
    /// </summary>
    public void OnClickBuyAtAk47()
    {
        // The top bar may not be in the scene, so every use of it is null-checked.
        TopBarLogic topBarLogic = FindObjectOfType<TopBarLogic>();
        if (topBarLogic != null)
        {
            topBarLogic.showLoading(true);
        }
        Ak47BigGiftObj.SetActive(false);
        // On a completed purchase, 10000 cash, 50 gold and weapons[5] are granted and listed in
        // the top bar; on failure only the loading indicator is hidden, and the popup stays closed
        // either way.
        PaymentTool.PurchaseProduct(14, string.Empty, new System.Action<string>((string str) =>
        {
            GameSetting.GetInstance().addCash(10000);
            GameSetting.GetInstance().addGold(50);
            GameSetting.GetInstance().weapons[5].FreeBuy();
            if(topBarLogic!=null)
            {
                 topBarLogic.showLoading(false);
                 topBarLogic.ShowGetItem(new List<string>{GameSetting.GetInstance().weapons[5].name, "cash", "gold"}, new List<int>{1,10000,50});
            }
        }), new System.Action(()=>
        {
             if (topBarLogic != null)
            {
                 topBarLogic.showLoading(false);
            }
        }));
    }
    #endregion

}
