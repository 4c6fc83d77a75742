/*
 * Drives the end-of-round score screen for the endless mode. Start takes the round's MissionReward
 * from LevelController, or builds a test one. startInit then applies the resources, experience and
 * best wave to the player settings, saves them, and parks the stat rows off-screen. Staggered
 * coroutines slide each row back in with a sound, start the count-ups, grow the XP bar, reveal the
 * rank, and finally show the resource totals and any level-up award. OnClose leaves the screen
 * only after canClose is set, either at the end of downAnimation or by OnLevelupClosed.
 */
using UnityEngine;
using System.Collections;

public class EndlessScoreViewController : MonoBehaviour {

    /// <summary>
    /// Test values, used only when no MissionReward was passed in.
    /// </summary>
    public int testExp = 200, testMissionTime = 100, testKills = 20, testHeadshots = 10;
    public float testOriginalXpRate = 0.3f;
    public float testAddedXpRate = 0.3f;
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
    /// Gate for OnClose. It is set at the end of downAnimation when there was no level-up, and
    /// otherwise by OnLevelupClosed.
    /// </summary>
    public bool canClose;

    /// <summary>
    /// The round's results, assigned in Start and non-null from then on.
    /// </summary>
    private MissionReward missionReward;
    /// <summary>
    /// Designed world positions of the rows, captured in startInit before the rows are moved
    /// off-screen and used as the tween targets that bring them back.
    /// </summary>
    private Vector3 missionTimeGameObjectPosition;
    private Vector3 killsGameObjectPosition;
    private Vector3 headshotsGameObjectPosition;
    private Vector3 xpGameObjectPosition;
    private Vector3 downObjectPosition;
    public UILabel waveLabel;

    /// <summary>
    /// XP bar fill and level before and after the round's experience is added; moveXp and
    /// downAnimation read them.
    /// </summary>
    private float XPRate;
    private float originalXPRate;
    private int level;
    private int originalLevel;
    /// <summary>
    /// Set in startInit when the level rose. It decides whether downAnimation ends by allowing
    /// close or by opening the level-up popup.
    /// </summary>
    private bool hasLevelup = false;

    public ScoreSlotItem goldSlot;
    public ScoreSlotItem cashSlot;
    public ScoreSlotItem itemSlot;
    public UIGrid slotGrid;

    public AudioClip moveInClip;
    public AudioClip scoreClip;
    public AudioSource numAudioSource;
    public AudioClip levelUpClip;

    public GameObject levelUpNotificationObject;
	
	void Start () {
        // WaitForSeconds in the coroutines uses scaled time, so a zero timeScale left over from
        // gameplay would stall every animation.
        Time.timeScale = 1f;
        // The cast yields null when nothing of this type was passed, and a test reward is then
        // built from the inspector values.
        this.missionReward = LevelController.GetInstance().transmitObject as MissionReward;
        if (missionReward == null)
        {
            missionReward = new MissionReward();
            missionReward.time = this.testMissionTime;
            missionReward.kills = this.testKills;
            missionReward.headshots = this.testHeadshots;
            missionReward.exp = this.testExp;
            missionReward.isSuccess = true;
            missionReward.lostHP = 0;
            missionReward.endlessResource = new Resource(999, 999);
        }
        // startInit must run before the coroutines, because it captures the target positions and
        // moves the rows off-screen before they are tweened back.
        this.startInit();
        StartCoroutine(this.moveMissionTime());
        StartCoroutine(this.moveKills());
        StartCoroutine(this.moveHeadshots());
        StartCoroutine(this.moveXp());

        // These coroutines run side by side on fixed delays: the rows arrive at 0.5, 0.6, 0.7 and
        // 0.8 s, the rank appears at 2 s, and the totals at 2.5 s.
        StartCoroutine(this.wordAnimation());
        StartCoroutine(this.downAnimation());
        Screen.lockCursor = false;
        Screen.showCursor = true;
        GameSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper = false;
  
	}
	
	// Update is called once per frame
	void Update () {
        // Escape, which is also the Android back button, tries to close; OnClose ignores it until
        // canClose is set.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.OnClose();
        }
	}

    private void startInit()
    {
        // Rank by wave: up to 5 gives C, 6 to 20 gives B, 21 to 40 gives A, and above 40 gives S.
        // For example, wave 21 gives A.
        MissionReward.Rank rank;
        if (missionReward.wave > 5)
        {
            if (missionReward.wave > 20)
            {
                if (missionReward.wave > 40)
                {
                    rank = MissionReward.Rank.S;
                }
                else
                {
                    rank = MissionReward.Rank.A;
                }
            }
            else
            {
                rank = MissionReward.Rank.B;
            }
        }
        else
        {
            rank = MissionReward.Rank.C;
        }
        // Only the endless resource is added to the player here. The kill and headshot shares are
        // summed into totalResource, which the gold and cash counters count up to.
        Resource missionResouce = missionReward.endlessResource;
        // Records a new best wave; the save call further down persists it.
        if (missionReward.wave > GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave)
            GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave = missionReward.wave;
        this.zombieKillAddResource = missionReward.resource;
        this.headshotAddResource = new Resource(0,missionReward.headshotCash);
        this.totalResource = missionResouce + this.zombieKillAddResource + this.headshotAddResource;
        GameSetting.GetInstance().playerConfiguration.resource += missionResouce;
        Debug.Log("missionResouce:" + missionResouce.gold + "head:" + totalResource.gold + " zombieKillAddResource:" + this.zombieKillAddResource.gold);
        // A slot is shown only when its total is positive. Its counter starts at the endless
        // share, and downAnimation later counts it up to the total.
        if (totalResource.cash > 0) 
        {
            cashSlot.label.GetComponent<WordCountAnimation>().startNum = missionResouce.cash;
        }
        else
        {
            cashSlot.gameObject.SetActive(false);
        }

        if (totalResource.gold > 0)
        {
            goldSlot.label.GetComponent<WordCountAnimation>().startNum = missionResouce.gold;
        }
        else
        {
            goldSlot.gameObject.SetActive(false);
        }
        // Re-lays out the grid after slots are hidden, so the visible ones close up.
        slotGrid.Reposition();
        itemSlot.gameObject.SetActive(false);

        waveLabel.text = "wave " + missionReward.wave;

        rankSprite.spriteName = "score_" + rank.ToString();

        // Level and bar fill are read both before and after the round's experience is added. A
        // higher level afterwards marks a level-up.
        this.originalXPRate = GameSetting.GetInstance().playerConfiguration.GetLevelRate();
        this.originalLevel = GameSetting.GetInstance().playerConfiguration.GetLevel();
        GameSetting.GetInstance().playerConfiguration.experience += missionReward.exp;
        XPRate = GameSetting.GetInstance().playerConfiguration.GetLevelRate();
        this.level = GameSetting.GetInstance().playerConfiguration.GetLevel();
        if (originalLevel < this.level)
        {
            
            // transmitObject now holds the result of checkNewWeapon in place of the reward already
            // read into missionReward.
            LevelController.GetInstance().transmitObject = GameSetting.GetInstance().checkNewWeapon(originalLevel, level);
            hasLevelup = true;
        }
        else
        {
            hasLevelup = false;
        }
        Debug.Log("originalXPRate:" + this.originalXPRate + " " + XPRate + " " + GameSetting.GetInstance().playerConfiguration.experience + " " + originalLevel);
        // Off-screen x sits half the root's fixed width plus 450 units left of centre; for
        // example, a width of 1024 gives -962.
        float x = -root.GetFixedWidth() / 2 - 450;
        // World positions are stored before the rows move, because iTween.MoveTo later returns
        // each row to these positions.
        this.missionTimeGameObjectPosition = missionTimeGameObject.transform.position;
        this.killsGameObjectPosition = killsGameObject.transform.position;
        this.headshotsGameObjectPosition = headshotsGameObject.transform.position;
        this.xpGameObjectPosition = xpGameObject.transform.position;
        this.downObjectPosition = this.downObject.transform.position;
        // The lower block starts half of manualHeight below centre and slides up in downAnimation.
        downObject.transform.localPosition = (new Vector3(0, -root.manualHeight / 2, 0));

        // The bar starts at the pre-round fill. levelSprite already holds the new level but stays
        // hidden until the bar finishes.
        xpBar.sliderValue = originalXPRate;
        xpBar.GetComponent<SlideBarValueAnimation>().startValue = originalXPRate;

        levelSprite.gameObject.SetActive(false);
        levelSprite.text = "Lv." + this.level;
        // Rewards, experience and best wave are saved here, before any animation plays.
        GameSetting.GetInstance().save();
        missionTimeGameObject.transform.localPosition = new Vector3(x, missionTimeGameObject.transform.localPosition.y, missionTimeGameObject.transform.localPosition.z);
        killsGameObject.transform.localPosition = new Vector3(x, killsGameObject.transform.localPosition.y, killsGameObject.transform.localPosition.z);
        headshotsGameObject.transform.localPosition = new Vector3(x, headshotsGameObject.transform.localPosition.y, headshotsGameObject.transform.localPosition.z);
        xpGameObject.transform.localPosition = new Vector3(x, xpGameObject.transform.localPosition.y, xpGameObject.transform.localPosition.z);

        // Counters target the round's figures, and each one starts when its row coroutine sets
        // startAnimation.
        missionTime.GetComponent<WordCountAnimation>().endNum = (missionReward.time);
        kills.GetComponent<WordCountAnimation>().endNum = (missionReward.kills);
        headshots.GetComponent<WordCountAnimation>().endNum = (missionReward.headshots);
    }

    /// <summary>
    /// Each row coroutine waits for its own delay, tweens its row in over 0.15 s with a sound, and
    /// 0.3 s later starts that row's counter.
    /// </summary>
    IEnumerator moveMissionTime()
    {
        yield return new WaitForSeconds(0.50f);
        iTween.MoveTo(missionTimeGameObject, missionTimeGameObjectPosition, 0.15f);
        NGUITools.PlaySound(moveInClip);
        yield return new WaitForSeconds(0.30f);
        missionTime.GetComponent<WordCountAnimation>().startAnimation = true;
    }

    IEnumerator moveKills()
    {
        yield return new WaitForSeconds(0.60f);
        iTween.MoveTo(killsGameObject, killsGameObjectPosition, 0.15f);
        NGUITools.PlaySound(moveInClip);
        yield return new WaitForSeconds(0.30f);
        kills.GetComponent<WordCountAnimation>().startAnimation = true;
    }

    IEnumerator moveHeadshots()
    {
        yield return new WaitForSeconds(0.70f);
        iTween.MoveTo(headshotsGameObject, headshotsGameObjectPosition, 0.15f);
        NGUITools.PlaySound(moveInClip);
        yield return new WaitForSeconds(0.30f);
        headshots.GetComponent<WordCountAnimation>().startAnimation = true;
    }

    IEnumerator moveXp()
    {
        yield return new WaitForSeconds(0.80f);
        iTween.MoveTo(xpGameObject, xpGameObjectPosition, 0.15f);
        NGUITools.PlaySound(moveInClip);
        yield return new WaitForSeconds(0.30f);
        // endValue adds one per gained level, so the bar runs past full once per level. For
        // example, going from 0.8 at level 3 to 0.2 at level 4 gives 0.2 + 4 - 3 = 1.2.
        xpBar.GetComponent<SlideBarValueAnimation>().endValue = XPRate + level - this.originalLevel;
        // Duration is half the fill distance, so in the example above (1.2 - 0.8) / 2 gives 0.2 s;
        // with no experience gained the duration is 0.
        float xpBarTime = xpBar.GetComponent<SlideBarValueAnimation>().endValue - xpBar.GetComponent<SlideBarValueAnimation>().startValue;
        xpBarTime /= 2;
        xpBar.GetComponent<SlideBarValueAnimation>().duration = xpBarTime;
        xpBar.GetComponent<SlideBarValueAnimation>().startAnimation = true;
        yield return new WaitForSeconds(xpBarTime);
        // The new level label appears once the bar has finished.
        levelSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts after the rows and the rank. It slides the lower block up, runs TweenAlpha on kills
    /// and headshots for a second, and counts gold and cash up to their totals. It then sets the
    /// glove badge and either allows closing or opens the level-up popup.
    /// </summary>
    IEnumerator downAnimation()
    {
        yield return new WaitForSeconds(2.5f);
        this.dividerObject.SetActive(true);
        iTween.MoveTo(downObject, this.downObjectPosition, 0.3f);

        yield return new WaitForSeconds(0.3f);
        kills.GetComponent<TweenAlpha>().enabled = true;
        headshots.GetComponent<TweenAlpha>().enabled = true;
        
        yield return new WaitForSeconds(1f);
        kills.GetComponent<TweenAlpha>().enabled = false;
        headshots.GetComponent<TweenAlpha>().enabled = false;
        // Only slots left active by startInit, meaning those with positive totals, count up.
        if (this.goldSlot.gameObject.activeSelf)
        {
            goldSlot.label.gameObject.GetComponent<WordCountAnimation>().endNum = totalResource.gold;
            goldSlot.label.gameObject.GetComponent<WordCountAnimation>().startAnimation = true;
        }

        if (this.cashSlot.gameObject.activeSelf)
        {
            cashSlot.label.gameObject.GetComponent<WordCountAnimation>().endNum = totalResource.cash;
            cashSlot.label.gameObject.GetComponent<WordCountAnimation>().startAnimation = true;
        }

        // The badge sprite is picked by the equipped glove's id; an id other than the three listed
        // keeps the sprite's current name.
        WeaponConfiguration.Glove glove = GameSetting.GetInstance().gloveWithId(GameSetting.GetInstance ().playerConfiguration.glove.itemId);
        if (glove != null)
        {
            gloveSignObject.SetActive(true);

            if (glove.id == "400001")
                gloveSignObject.GetComponent<UISprite>().spriteName = "glove30";
            if (glove.id == "400002")
                gloveSignObject.GetComponent<UISprite>().spriteName = "glove50";
            if (glove.id == "400003")
                gloveSignObject.GetComponent<UISprite>().spriteName = "glove100";
        }
        else
        {
            gloveSignObject.SetActive(false);
        }
        touchToContinueSprite.SetActive(true);
        // Without a level-up the screen can close now. With one, closing waits for
        // OnLevelupClosed, and the popup receives this object as scoreControllerGameObject.
        if (!hasLevelup)
        {  
            canClose = true;
        }
        else
        {
            this.levelUpNotificationObject.gameObject.SetActive(true);
            // The award index is the old level minus one, floored at 0 and capped at the table's
            // last entry. For example, old level 1 uses entry 0, and an old level past the table's
            // end uses the last award. Only one award is given even when several levels were
            // gained.
            int awardIndex = originalLevel - 1;
            if (awardIndex < 0)
                awardIndex = 0;
            if (GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards.Length > awardIndex)
            {
                levelUpNotificationObject.GetComponent<LevelupController>().award = GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards[awardIndex];
            }
            else
            {
                levelUpNotificationObject.GetComponent<LevelupController>().award = GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards[GameSetting.GetInstance().levelupAwardConfiguration.levelupAwards.Length - 1];
            }
            levelUpNotificationObject.GetComponent<LevelupController>().scoreControllerGameObject = this.gameObject;
            levelUpNotificationObject.GetComponent<LevelupController>().updateData();
            // The award's item, gold and cash are granted when the popup opens, not when it
            // closes.
            GameSetting.GetInstance().rewardItems(levelUpNotificationObject.GetComponent<LevelupController>().award.item, levelUpNotificationObject.GetComponent<LevelupController>().award.itemNum);
            GameSetting.GetInstance().addResource(new Resource(levelUpNotificationObject.GetComponent<LevelupController>().award.gold,levelUpNotificationObject.GetComponent<LevelupController>().award.cash));        
            NGUITools.PlaySound(this.levelUpClip);
                
        }
    }

    /// <summary>
    /// Reveals the rank sprite at 2 s and plays the score sound 0.3 s later.
    /// </summary>
    IEnumerator wordAnimation()
    {
        yield return new WaitForSeconds(2f);
        rankGameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        NGUITools.PlaySound(this.scoreClip);
    }

    /// <summary>
    /// Unlocks OnClose after a level-up popup.
    /// </summary>
    public void OnLevelupClosed()
    {
        this.canClose = true;
    }

    
    /// <summary>
    /// Loads the Equip scene through LevelController, ignoring every call until canClose is set.
    /// </summary>
    public void OnClose()
    {
        if (this.canClose)
        {
            Debug.Log("OnClose");
            LevelController.GetInstance().loadLevelWithClearAndLoadingScen("Equip");
        }
    }

    /// <summary>
    /// Filled in startInit with the kill reward, the headshot cash, and their sum with the endless
    /// resource.
    /// </summary>
    private Resource zombieKillAddResource;
    private Resource headshotAddResource;
    private Resource totalResource;

    /// <summary>
    /// Badge shown in downAnimation while a known glove is equipped.
    /// </summary>
    public GameObject gloveSignObject;


}
