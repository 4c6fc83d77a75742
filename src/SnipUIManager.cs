/*
 * Runs the sniper mission HUD. It passes on-screen buttons and keyboard shortcuts either to
 * playerPropsManager or, by SendMessage, to itemMessageReciever, and it redraws health, ammo,
 * timer and kill count from values pushed in through its On... callbacks. updateData is the
 * central refresh: it reads the GameSetting singleton to pick the grenade handler, fill the item
 * slots and toggle the helper hints, and most actions call it again after changing inventory or
 * flags. Nearly every action returns early once storyController.isOver is set. The pause panel,
 * the new-zombie panel and the watch-ad popup each pause playerPropsManager and depend on a later
 * OnContinue call to resume play.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Serves as the callback target for the pause panel it creates (IPauseCallback) and for every
/// SnipUIItemSlot (IUIItemSlotCallback), so those objects call straight back into the methods
/// below.
/// </summary>
public class SnipUIManager : MonoBehaviour,IPauseCallback,IUIItemSlotCallback
{

    /// <summary>
    /// Has the same signature as throwNormalGrenade, throwHighGrenade and throwBurnGrenade, so
    /// updateData can store whichever of them matches the equipped grenade.
    /// </summary>
    private delegate void ThrowGrenade();

    /// <summary>
    /// Receives gameplay commands as method-name strings through SendMessage, such as
    /// "healthRecover" or "throwHighGrenade", so one of its components must define a method with
    /// that exact name.
    /// </summary>
    public GameObject itemMessageReciever;

    public UISprite grenadeSprite;
    public UILabel grenadeNumLabel;
    public GameObject grenadeBtnObject;
    public Transform pauseUI;
    public Transform pauseUIParent;

    public PlayerPropsManager playerPropsManager;

    /// <summary>
    /// Stays null until updateData finds a grenade id it recognises; Update and _throwGrenade check
    /// for null before they invoke it.
    /// </summary>
    private ThrowGrenade throwGrenade;

    public UISlider healthSlider;
    public UISlider proofSlider;
    public GameObject healthGameObject;
    public GameObject proofGameObject;

    public GameObject killNumObject;
    public GameObject missionTimeObject;
    public UILabel killNumLabel;
    public UILabel missionTimeLabel;

    public UISprite weapinSprite;

    public UILabel ammoLabel;
    public UILabel ammo2Label;
    public UISprite ammoBg;

    public UILabel hasGoldenClipSign;
    public GameObject warningObject;
    public Transform warningObjectParent;

    public SnipUIItemSlot[] itemSlots;
    public HurtFadeController hurtFadeController;

    public SFSM_Sniper_Zombie.StoryEnemyType enemyType { get; set; }
    public bool isEndlessSniper { get; set; }

    public GameObject successSignObject;
    public GameObject failedSignObject;
    public GameObject[] hideUIs;

    public UIFont redNumFont;

    public NewZombieTypeController newZombieTypeController;
    /// <summary>
    /// Is true only while the new-zombie panel is showing, so the resume, continue and destroy
    /// steps in hideNewZombieTypeController run at most once per showing.
    /// </summary>
    private bool isNewZombieTypeControllerOn = false;

    public StoryController storyController;

    public HurtDirectorController hurtDirectorController;

    public UISprite killAllOrProtectSprite;

    public HeadShotUIController headShotUIController;

    public KillStreakUIController killStreakUIController;

    /// <summary>
    /// Is set only by OnChangeWeapon; OnBuyAmmo reads isMelee from it, so a weapon change must be
    /// reported before ammo can be bought.
    /// </summary>
    private UserWeapon currentWeapon;

    public GameObject flyGoldOriginal;

    public bool hasProof;

    public CrossHairManager crossHairManager;

    public MissionNotificationController missionNotificationController;

    public GameObject ammoObject;

    public DogBitController dogBitController;

    public ClawController clawController;

    public GameObject switchWeaponHelperLeft;
    public GameObject switchWeaponHelperRight;

    public GameObject aimWeaponHelperLeft;
    public GameObject aimWeaponHelperRight;

    public GameObject switchBtn;

    /// <summary>
    /// Keeps the value of showLuckAmmo from the previous frame so Update can spot the frames where
    /// it switches on or off.
    /// </summary>
    private bool lastShowLuckAmmo = false;

    public GameObject luckOfAmmoNotify;

    public AudioClip alertClip;

    /// <summary>
    /// Reads through to playerPropsManager on every access and caches nothing.
    /// </summary>
    public bool showLuckAmmo
    {
        get
        {
            return playerPropsManager.showLuckAmmo;
        }
    }

    /// <summary>
    /// Once cleared by OnAim, nothing in this class sets it again, so the aim hint shows only until
    /// the first aim.
    /// </summary>
    public bool showAimHelper=false;
    public bool showZombieAttractHelper = false;

    private bool _showZombieAttractToturial = false;
    /// <summary>
    /// Setting this to true also turns on showZombieAttractHelper; setting it to false leaves the
    /// helper flag alone, and OnUserItem clears the helper separately.
    /// </summary>
    public bool showZombieAttractToturial
    {
        get
        {
            return _showZombieAttractToturial;
        }
        set
        {
            _showZombieAttractToturial = value;
            if (_showZombieAttractToturial)
            {
                showZombieAttractHelper = true;
            }
        }
    }
    public GameObject zombieAttractHelper;

    /// <summary>
    /// Stops OnPause from stacking several pause panels; OnContinue clears it.
    /// </summary>
    private bool isPauseUIOn = false;

    public AudioClip btn1;
    public AudioClip btn2;
    public AudioClip back;

    /// <summary>
    /// Holds the delayed-ad coroutine started in OnPause so that OnContinue can stop it if the
    /// player resumes before the ad appears.
    /// </summary>
    private IEnumerator watchAd;

    void Start()
    {
        isPauseUIOn = false;
        killNumLabel.text = "0";
        missionTimeLabel.text = "0:00";
        isEndlessSniper = false;

        // Each slot sends its taps back here, where they arrive through the IUIItemSlotCallback
        // interface.
        foreach (SnipUIItemSlot uIItemSlot in itemSlots)
        {
            uIItemSlot.iUIItemSlotCallback = this;
        }
        updateData();
        // When exactly ten missions are complete, a reload is triggered as soon as the HUD starts;
        // updateData also hides the switch button in that same case.
        if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount == 10)
        {
            OnReload();
        }
    }

    /// <summary>
    /// Acts only when exactly ten missions are complete. It scans all weapons for one named "AK47",
    /// and the last match wins. If none is found, mainWeapon is left as it was; otherwise IsSaveGun
    /// is cleared and that weapon becomes the main weapon.
    /// </summary>
    void TryUseAk47()
    {
        if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount == 10)
        {

            UserWeapon AK47 = null;

            for (int w = 0; w < GameSetting.GetInstance().weapons.Length; w++)
            {
                if (GameSetting.GetInstance().weapons[w].name.Equals("AK47"))
                {
                    AK47 = GameSetting.GetInstance().weapons[w];
                }
            }

            if (AK47!=null)
            {
                GameSetting.GetInstance().IsSaveGun = false;
                GameSetting.GetInstance().mainWeapon = AK47;
            }
        }
    }

    /// <summary>
    /// Rebuilds every piece of HUD state that depends on configuration, and it can be called any
    /// number of times. Helper hints, the switch button, the grenade binding and the item slots are
    /// all recomputed from GameSetting and the local helper flags.
    /// </summary>
    public void updateData()
    {
        // The switch hint goes on the side opposite the aiming hand: left-hand aim shows the right
        // helper. It appears only while a second weapon exists and the configuration still asks
        // for it.
        if (GameSetting.GetInstance().secondWeapon!=null&&GameSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper)
        {
            if (GameSetting.GetInstance().playerConfiguration.isLeftHandAim)
            {
                switchWeaponHelperLeft.SetActive(false);
                switchWeaponHelperRight.SetActive(true);
            }
            else
            {
                switchWeaponHelperRight.SetActive(false);
                switchWeaponHelperLeft.SetActive(true);
            }
        }
        else
        {
            switchWeaponHelperRight.SetActive(false);
            switchWeaponHelperLeft.SetActive(false);
        }

        // Unlike the switch hint, the aim hint goes on the same side as the aiming hand.
        if (showAimHelper)
        {
            if (GameSetting.GetInstance().playerConfiguration.isLeftHandAim)
            {
                aimWeaponHelperLeft.SetActive(true);
                aimWeaponHelperRight.SetActive(false);
            }
            else
            {
                aimWeaponHelperLeft.SetActive(false);
                aimWeaponHelperRight.SetActive(true);
            }
        }
        else
        {
            aimWeaponHelperLeft.SetActive(false);
            aimWeaponHelperRight.SetActive(false);
        }

        // Swapping needs both a main and a second weapon; the button is hidden if either one is
        // missing.
        if (GameSetting.GetInstance().secondWeapon==null||GameSetting.GetInstance().mainWeapon == null)
        {
            switchBtn.SetActive(false);
        }
        else
        {
            switchBtn.SetActive(true);
        }

        // The equipped grenade id is compared with the three configured grenade ids. A match sets
        // the button's UIButtonMessage target method, used for on-screen taps, and the
        // throwGrenade delegate, used by the M key and _throwGrenade, to the same throw method.
        string grenadeId = GameSetting.GetInstance().playerConfiguration.grenade.itemId;
        WeaponConfiguration.ShopItem item = null;
        if (grenadeId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id)
        {
            item = GameSetting.GetInstance().weaponConfiguration.normalGrenade;
            grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwNormalGrenade";
            throwGrenade = throwNormalGrenade;
        }
        else if (grenadeId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id)
        {
            item = GameSetting.GetInstance().weaponConfiguration.highGrenade;
            grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwHighGrenade";
            throwGrenade = throwHighGrenade;
        }
        else if(grenadeId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id)
        {
            item = GameSetting.GetInstance().weaponConfiguration.burnGrenade;
            grenadeBtnObject.GetComponent<UIButtonMessage>().functionName = "throwBurnGrenade";
            throwGrenade = throwBurnGrenade;
        }
        else
        {
            // With no match, item stays null, so the count label is hidden below and throwGrenade
            // keeps whatever an earlier call assigned to it.
            Debug.LogError("Empty grenade");
        }

        if (item != null)
        {
            grenadeNumLabel.gameObject.SetActive(true);
            // The count turns green while at least one grenade is in the pack and red at zero; the
            // zero case is when a throw opens the watch-ad popup instead.
            int num = GameSetting.GetInstance().getPackItemNum(item.id);
            grenadeNumLabel.text = num.ToString();
            if (num > 0)
            {
                grenadeNumLabel.color = new Color(159 / 255f, 230 / 255f, 89 / 255f, 1f);
            }
            else
            {
                grenadeNumLabel.color = new Color(1f, 0, 0, 1f);
            }
        }
        else
        {
            grenadeNumLabel.gameObject.SetActive(false);
        }

        if (!showZombieAttractToturial)
        {
            // Configuration slot i drives itemSlots[i], so itemSlots must hold at least as many
            // entries as playerConfiguration.itemSlots.
            for (int i = 0; i < GameSetting.GetInstance().playerConfiguration.itemSlots.Length; i++)
            {
                PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.itemSlots[i];
                // An empty or null item id hides the slot. An id matching none of the four known
                // items still shows the slot, with a null item.
                if (slot != null && slot.itemId != null && slot.itemId.Length > 0)
                {
                    WeaponConfiguration.ShopItem currItem = null;
                    if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id)
                    {
                        currItem = GameSetting.GetInstance().weaponConfiguration.headLargen;
                    }
                    if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id)
                    {
                        currItem = GameSetting.GetInstance().weaponConfiguration.healthRecover;
                    }
                    if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id)
                    {
                        currItem = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
                    }
                    if (slot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id)
                    {
                        currItem = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
                    }
                    itemSlots[i].gameObject.SetActive(true);
                    itemSlots[i].item = currItem;
                    itemSlots[i].updateData();

                    // The check for an existing component lets repeated refreshes add
                    // CheckHealthRecoverBtn at most once per slot object, and only to a slot
                    // holding the health-recover item; it is not removed if the slot later holds
                    // something else.
                    if (itemSlots[i].gameObject.GetComponent<CheckHealthRecoverBtn>() == null)
                    {
                        if (currItem == GameSetting.GetInstance().weaponConfiguration.healthRecover)
                        {
                            CheckHealthRecoverBtn checkSc = itemSlots[i].gameObject.AddComponent<CheckHealthRecoverBtn>();
                            checkSc.iPlayerState = playerPropsManager;
                        }
                    }
                }
                else
                {
                    itemSlots[i].gameObject.SetActive(false);
                }
            }
            zombieAttractHelper.SetActive(false);
        }
        else
        {
            // In the zombie-attract tutorial only slot 0 is shown, and it is forced to the
            // attract-target item whatever the configuration holds.
            for (int i = 0; i < GameSetting.GetInstance().playerConfiguration.itemSlots.Length; i++)
            {
                if (i == 0)
                {
                    itemSlots[i].gameObject.SetActive(true);
                    itemSlots[i].item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
                    itemSlots[i].updateData();
                }
                else
                {
                    itemSlots[i].gameObject.SetActive(false);
                }
            }

            if (showZombieAttractHelper)
            {
                zombieAttractHelper.SetActive(true);
            }
            else
            {
                zombieAttractHelper.SetActive(false);
            }
        }

        // Runs last so that it overrides the switch-button choice made above whenever exactly ten
        // missions are complete.
        if (GameSetting.GetInstance().playerConfiguration.completeMissionsCount == 10)
        {
            switchBtn.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.M) && throwGrenade != null)
        {
            throwGrenade();
        }

        if (Input.GetKeyUp(KeyCode.N))
        {
            OnUserItem(GameSetting.GetInstance().weaponConfiguration.healthRecover);
        }

        if (Input.GetKeyUp(KeyCode.B))
        {
            OnUserItem(GameSetting.GetInstance().weaponConfiguration.headLargen);
        }

        if (Input.GetKeyUp(KeyCode.L))
        {
            OnUserItem(GameSetting.GetInstance().weaponConfiguration.timeFreeze);
        }

        if (Input.GetKeyUp(KeyCode.K))
        {
            OnUserItem(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget);
        }

        if (Input.GetKeyUp(KeyCode.P))
        {
            OnPause();
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            OnBuyAmmo();
        }

        if (Input.GetKeyUp(KeyCode.I))
        {
            showWarningWord(null);
        }

        //android返回键
        if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver )
        {
            OnPause();
        }

        // Acts on the frame showLuckAmmo turns on, and only after tutorials are over. The counter
        // stored in playerConfiguration limits the notice to two showings in total: at values 0
        // and 1 it shows, and from 2 on it stays hidden.
        if (!lastShowLuckAmmo&& showLuckAmmo&&GameSetting.GetInstance().isTutorialsOver)
        {
            if (GameSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes < 2)
            {
                luckOfAmmoNotify.SetActive(true);
                GameSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes+=1;
            }
        }
        // Hides the notice on the frame showLuckAmmo turns off, whether or not it was shown.
        if (lastShowLuckAmmo&&!showLuckAmmo)
        {
            luckOfAmmoNotify.SetActive(false);
        }
        lastShowLuckAmmo = showLuckAmmo;
    }

    /// <summary>
    /// Maps an item to a receiver method by its runtime type. A null item matches none of the
    /// checks, so only the final refresh runs.
    /// </summary>
    public void OnUserItem(WeaponConfiguration.ShopItem item)
    {
        if (storyController.isOver)
        {
            return;
        }
        if (item is WeaponConfiguration.HeadLargen)
        {
            itemMessageReciever.SendMessage("useHeadLargen");
        }
        if (item is WeaponConfiguration.HealthRecover)
        {
            // Health recovery needs at least one pack item; with none, the popup opens and its
            // confirm button is set to call OnClickSureBtn02, the health-recover reward.
            if (GameSetting.GetInstance().GetPackItem(GameSetting.GetInstance().weaponConfiguration.healthRecover.id) != null &&
                    GameSetting.GetInstance().GetPackItem(GameSetting.GetInstance().weaponConfiguration.healthRecover.id).num > 0)
            {
                itemMessageReciever.SendMessage("healthRecover");
            }
            else
            {
                ShowWatchAdPopupWindow(false, "OnClickSureBtn02");
            }
        }
        if (item is WeaponConfiguration.TimeFreeze)
        {
            itemMessageReciever.SendMessage("timeFreeze");
        }
        if (item is WeaponConfiguration.ZombieAttractTarget)
        {
            itemMessageReciever.SendMessage("throwZombieAttracTarget");
            // The first attract-target use clears the tutorial hint; updateData then runs again at
            // the end of the method.
            if (showZombieAttractHelper)
            {
                showZombieAttractHelper = false;
                updateData();
            }
        }
        if (item is WeaponConfiguration.NormalGrenade)
        {
            itemMessageReciever.SendMessage("throwNormalGrenade");
        }
        if (item is WeaponConfiguration.HighGrenade)
        {
            itemMessageReciever.SendMessage("throwHighGrenade");
        }
        if (item is WeaponConfiguration.BurnGrenade)
        {
            itemMessageReciever.SendMessage("throwBurnGrenade");
        }
        updateData();
    }

    /// <summary>
    /// The pack count checked is for the currently equipped grenade id, not for this grenade type
    /// in particular. With none left, the watch-ad popup opens with OnClickSureBtn as its confirm
    /// action. The high and burn versions below follow the same steps and differ only in the
    /// message sent.
    /// </summary>
    public void throwNormalGrenade()
    {
        if (storyController.isOver)
        {
            return;
        }
        if (GameSetting.GetInstance().GetPackItem(GameSetting.GetInstance().playerConfiguration.grenade.itemId) != null &&
            GameSetting.GetInstance().GetPackItem(GameSetting.GetInstance().playerConfiguration.grenade.itemId).num > 0)
        {
            itemMessageReciever.SendMessage("throwNormalGrenade");
            updateData();
        }
        else
        {
                ShowWatchAdPopupWindow(true, "OnClickSureBtn");
        }
    }

    public void throwHighGrenade()
    {
        if (storyController.isOver)
        {
            return;
        }
        if (GameSetting.GetInstance().GetPackItem(GameSetting.GetInstance().playerConfiguration.grenade.itemId) != null &&
            GameSetting.GetInstance().GetPackItem(GameSetting.GetInstance().playerConfiguration.grenade.itemId).num > 0)
        {
            itemMessageReciever.SendMessage("throwHighGrenade");
            updateData();
        }
        else
        {
                ShowWatchAdPopupWindow(true, "OnClickSureBtn");
        }
    }

    public void throwBurnGrenade()
    {
        if (storyController.isOver)
        {
            return;
        }
        if (GameSetting.GetInstance().GetPackItem(GameSetting.GetInstance().playerConfiguration.grenade.itemId) != null &&
            GameSetting.GetInstance().GetPackItem(GameSetting.GetInstance().playerConfiguration.grenade.itemId).num > 0)
        {
            itemMessageReciever.SendMessage("throwBurnGrenade");
            updateData();
        }
        else
        {
                ShowWatchAdPopupWindow(true, "OnClickSureBtn");
        }
    }

    /// <summary>
    /// Opens the pause panel only when none is open and this HUD object is active. The panel is a
    /// fresh instance named "PauseUI_C", placed at z = -15 under pauseUIParent, and it reports back
    /// through iPauseCallback.
    /// </summary>
    public void OnPause()
    {
        if (!isPauseUIOn&&gameObject.activeSelf)
        {
            if (storyController.isOver)
            {
                return;
            }

            Transform pauseUItransform = Instantiate(pauseUI) as Transform;
            pauseUItransform.gameObject.name = "PauseUI_C";

            pauseUItransform.parent = pauseUIParent;
            pauseUItransform.localScale = new Vector3(1f, 1f, 1f);
            pauseUItransform.localPosition = new Vector3(0f, 0f, -15f);
            pauseUItransform.gameObject.SetActive(true);
            pauseUItransform.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
            if (playerPropsManager != null)
            {
                playerPropsManager.OnPause();
            }

            isPauseUIOn = true;

            // Schedules an ad after AdMangager.Instance.pausedelaytime; the coroutine is kept in
            // watchAd so that OnContinue can cancel it.
            watchAd = AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd02, AdMangager.Instance.pausedelaytime, null, null, true);
            StartCoroutine(watchAd);
        }
    }

    /// <summary>
    /// Creates the same panel as OnPause but at z = 0. It does not check or set isPauseUIOn, pause
    /// playerPropsManager, or schedule an ad.
    /// </summary>
    public void OnTutorialsPause()
    {

        if (storyController.isOver)
        {
            return;
        }

        Transform pauseUItransform = Instantiate(pauseUI) as Transform;
        pauseUItransform.gameObject.name = "PauseUI_C";

        pauseUItransform.parent = pauseUIParent;
        pauseUItransform.localScale = new Vector3(1f, 1f, 1f);
        pauseUItransform.localPosition = new Vector3(0f, 0f, 0f);
        pauseUItransform.gameObject.SetActive(true);
        pauseUItransform.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
    }

    /// <summary>
    /// Called by the pause panel when play resumes: it clears the pause flag, resumes the player
    /// and cancels any pending pause ad. The coroutine is stopped only inside the
    /// playerPropsManager null check.
    /// </summary>
    public void OnContinue()
    {
        isPauseUIOn = false;
        if (playerPropsManager != null)
        {
            playerPropsManager.OnContinue();
            if (watchAd != null)
            {
                StopCoroutine(watchAd);
            }
        }
    }

    public void OnExit()
    {
        // Exit acts only once tutorialsState is above 48; before that, the call does nothing. It
        // restores normal time scale, tells the player to exit and then loads the "Equip" scene.
        if (GameSetting.GetInstance().playerConfiguration.tutorialsState > 48)
        {
            Time.timeScale = 1f;
            playerPropsManager.OnGameExit();
            LevelController.GetInstance().loadLevelWithClearAndLoadingScen("Equip");
        }
    }

    public void OnStartFire()
    {
        if (storyController.isOver)
        {
            return;
        }
        playerPropsManager.OnStartFire();
    }

    /// <summary>
    /// Unlike OnStartFire, this has no isOver check, so a held trigger can still be released after
    /// the mission ends.
    /// </summary>
    public void OnStopFire()
    {
        playerPropsManager.OnStopFire();
    }

    /// <summary>
    /// Button entry point for the bound grenade; it does nothing after the mission ends or before
    /// updateData has bound a handler.
    /// </summary>
    public void _throwGrenade()
    {
        if (storyController.isOver || throwGrenade == null)
        {
            return;
        }
        throwGrenade();
    }

    public void OnReload()
    {
        if (storyController.isOver)
        {
            return;
        }
        playerPropsManager.OnReload();
    }

    /// <summary>
    /// The aim hint is cleared even after the mission is over, although the aim itself is not
    /// forwarded then.
    /// </summary>
    public void OnAim()
    {
        if (!storyController.isOver)
        {
            playerPropsManager.OnAim();
        }

        if (showAimHelper)
        {
            showAimHelper = false;
            updateData();
        }
    }

    public void OnSwipWeapon()
    {
        if (storyController.isOver)
        {
            return;
        }
        playerPropsManager.OnSwipWeapon();
        // The switch hint is turned off in the player configuration after the first swap, so
        // updateData keeps it hidden from then on.
        GameSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper = false;
        updateData();
    }

    /// <summary>
    /// Both rates go straight into the sliders. A negative proofRate hides the proof bar and moves
    /// the health bar to y = -30; nothing here restores either change.
    /// </summary>
    public void OnUpdateHp(float healthRate, float proofRate)
    {
        healthSlider.sliderValue = healthRate;
        proofSlider.sliderValue = proofRate;
        if (proofRate<0)
        {
            proofGameObject.SetActive(false);
            healthGameObject.transform.localPosition = new Vector3(healthGameObject.transform.localPosition.x, -30, 0);
        }
    }

    public void OnUpdateKillNum(int num,int sum)
    {
        // Shows how many remain out of the total: num = 7 and sum = 10 give "3/10".
        killNumLabel.text = (sum-num)+"/"+sum;

        // Once fewer than six remain, the label switches to the red font, and each call adds
        // another TweenScale that shrinks it from 15 to 10 over 0.3 s.
        if((sum-num) < 6){
            killNumLabel.font = redNumFont;
            TweenScale tweenScale = killNumLabel.gameObject.AddComponent<TweenScale>();
            tweenScale.duration = 0.3f;
            tweenScale.from = new Vector3(15f,15f,1f);
            tweenScale.to = new Vector3(10,10,1);
        }
    }


    /// <summary>
    /// Formats seconds as m:ss. For example, 125.7 truncates to 125, giving "2" minutes and 5
    /// seconds, which is padded to "05", so the label reads "2:05". Negative times are shown as
    /// 0:00.
    /// </summary>
    public void OnUpdateTime(float time)
    { 
        if (time < 0)
        {
            time = 0;
        }
        int sec = (int)time; 
        string min = (sec / 60).ToString(); 
        int rsec = (sec % 60);
        string strSec = (rsec).ToString();
        if (rsec < 10)
        {
            strSec = "0" + strSec;
        }
        missionTimeLabel.text = min + ":" + strSec; 

        // Below 11 seconds, each update pulses the label and turns it red.
        if (time < 11f)
        {
            TweenScale tweenScale = missionTimeLabel.gameObject.AddComponent<TweenScale>();
            tweenScale.duration = 0.3f;
            tweenScale.from = new Vector3(15f, 15f, 1f);
            tweenScale.to = new Vector3(10, 10, 1);
            missionTimeLabel.font = redNumFont;
        }
    }

    public void OnUpdateWeapon(string name)
    {
    }

    /// <summary>
    /// Has three display modes. The normal mode shows "ammo/" followed by max capped at 999, so 30
    /// and 1500 give "30/" and "999". A golden clip shows "ammo/" with the golden-clip sign instead
    /// of a max. Infinite ammo shows "=" alone.
    /// </summary>
    public void OnUpdateAmmo(int ammo,int max,bool isInfinity,bool hasGoldenClip)
    {
        ammoBg.spriteName = "bullets";
        if (max > 999)
        {
            max = 999;
        }
        if (!isInfinity)
        {
            if (!hasGoldenClip)
            {
                ammoLabel.text = string.Empty + ammo+"/";
                ammo2Label.text = max.ToString();
                hasGoldenClipSign.gameObject.SetActive(false);
            }
            else
            {
                ammoLabel.text = string.Empty + ammo + "/";
                ammo2Label.text = string.Empty;
                hasGoldenClipSign.gameObject.SetActive(true);
            }
                
        }
        else
        {
            ammoLabel.text = "=";
            ammo2Label.text = string.Empty;
            hasGoldenClipSign.gameObject.SetActive(false);
        }


    }


    public void OnUpdateOil(float ammo, bool hasGoldenClip)
    {
        ammoBg.spriteName = "oilFrame";
        if (!hasGoldenClip)
        {
            // Oil is split into whole and hundredths parts. For example, 12.345 shows "12." and
            // "34". The fraction is truncated to two digits, so 12.05 shows "05".
            int whole = (int)ammo;
            int hundredths = (int)((ammo - whole)*100);
            ammoLabel.text = string.Empty + whole+".";
            ammo2Label.text = hundredths.ToString("00");
            hasGoldenClipSign.gameObject.SetActive(false);
        }
        else
        {
            // With a golden clip, the oil readout shows "=" and clears the decimal part.
            ammoLabel.text = "=";
            ammo2Label.text = string.Empty;
            hasGoldenClipSign.gameObject.SetActive(false);
        }
    }

    public void setStoryType(SFSM_Sniper_Zombie.StoryType type, SFSM_Sniper_Zombie.StoryEnemyType enmyType)
    {
        // A KILL_ALL story hides the timer and keeps the kill counter; any other story type hides
        // the kill counter instead.
        if (type == SFSM_Sniper_Zombie.StoryType.KILL_ALL)
        {
            missionTimeObject.SetActive(false);
        }
        else
        {
            killNumObject.SetActive(false);
        }

        if (enmyType == SFSM_Sniper_Zombie.StoryEnemyType.PROTECTED_BOSS)
        {
            killAllOrProtectSprite.spriteName = "xueliang";
            killAllOrProtectSprite.MakePixelPerfect();
        }
        else
        {
            killAllOrProtectSprite.spriteName = "xueliang";
            killAllOrProtectSprite.MakePixelPerfect();
        }

        this.enemyType = enmyType;
    }

    public void showWarningWord(string word)
    {
        // Each call adds a new warning instance at the parent's origin and plays the alert clip;
        // it does not reuse or remove earlier instances.
        GameObject warning = Instantiate(warningObject) as GameObject;
        warning.transform.parent = warningObjectParent;
        warning.transform.localPosition = new Vector3(0f, 0f, 0f);
        warning.transform.localScale = new Vector3(1f, 1f, 1f);

        NGUITools.PlaySound(alertClip);

    }

    public void showMissionWords(string[] words)
    {
        // The log reads words[0], so words must contain at least one entry.
        Debug.Log("showMissionWords:" + words.Length+" 1:"+words[0]);
        missionNotificationController.ShowNotification(words);
    }

    public void OnHurt(int hp)
    {
        hurtFadeController.startHurt(hp);
    }

    /// <summary>
    /// The slider value is not passed on; playerPropsManager is only asked to refresh its
    /// sensitivity.
    /// </summary>
    public void OnUpdateSensitivity(float val)
    {
        playerPropsManager.OnUpdateSensitivity();
    }

    public void OnUpdateMusicState(bool isOn)
    {
        playerPropsManager.updateMusicState();
    }

    /// <summary>
    /// The volume follows isSoundOn in the player configuration rather than the isOn argument: 1
    /// when sound is on, 0 when it is off.
    /// </summary>
    public void OnUpdateSoundState(bool isOn)
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            NGUITools.soundVolume = 1;
        }
        else
        {
            NGUITools.soundVolume = 0;
        }
    }

    public void OnUpdateLeftHandAimState(bool isOn)
    {
        // LeftRightUIController on this same object must be present to refresh the mirrored
        // layout; updateData then moves the helper hints to their new sides.
        GetComponent<LeftRightUIController>().OnUpdateDate();
        updateData();
    }

    /// <summary>
    /// Turns off the hurt overlay on this object, fades every hideUIs entry to alpha 0 over 0.5 s
    /// and then shows the success banner. ShowFailedSignObject does the same with the failure
    /// banner.
    /// </summary>
    public void ShowSuccessSignObject()
    {
        GetComponent<HurtFadeController>().enabled = false;
        foreach (GameObject hideUI in hideUIs)
        {
            TweenAlphaGroup.Begin(hideUI, 0.5f, 0);
        }


        successSignObject.SetActive(true);
    }

    public void ShowFailedSignObject()
    {
        GetComponent<HurtFadeController>().enabled = false;
        foreach (GameObject hideUI in hideUIs)
        {
            TweenAlphaGroup.Begin(hideUI, 0.5f, 0);
        }
        failedSignObject.SetActive(true);
    }

    /// <summary>
    /// The weapon name is used both as the sprite name and as the lookup key for currentWeapon, so
    /// the sprite atlas must name each sprite after its weapon.
    /// </summary>
    public void OnChangeWeapon(string name)
    {
        weapinSprite.spriteName = name;
        currentWeapon = GameSetting.GetInstance().weaponWithName(name);
    }



    /// <summary>
    /// Fades the panel in to alpha 0.8 over 0.5 s and pauses the player. Gameplay stays paused
    /// until hideNewZombieTypeController is called, and that call also resumes the story.
    /// </summary>
    public void ShowNewZombieTypeController(string[] zombies)
    {
        isNewZombieTypeControllerOn = true;

        newZombieTypeController.gameObject.SetActive(true);
        newZombieTypeController.snipUIManager = this;
        newZombieTypeController.setZombies(zombies);

        TweenAlpha ta = newZombieTypeController.gameObject.AddComponent<TweenAlpha>();
        ta.duration = 0.5f;
        ta.from = 0;
        ta.to = 0.8f;

        playerPropsManager.OnPause();
    }

    public void hideNewZombieTypeController()
    {
        if (isNewZombieTypeControllerOn)
        {
            TweenAlpha ta = newZombieTypeController.gameObject.AddComponent<TweenAlpha>();
            ta.duration = 0.5f;
            ta.from = 0.8f;
            ta.to = 0;
            playerPropsManager.OnContinue();
            storyController.continueMission();
            // The destroy is delayed by 0.5 s, the same length as the fade-out, so the panel
            // finishes fading before it is removed.
            Destroy(newZombieTypeController.gameObject, 0.5f);
            isNewZombieTypeControllerOn = false;
        }
    }

    public void GotHurt(float angle)
    {
        hurtDirectorController.GotHurt(angle);
    }

    public void ShowHeadShot(int gold)
    {
        headShotUIController.ShowHeadShot(gold);
        // The head-shot sound does not restart if it is already playing, and it plays only when
        // sound is enabled.
        if (!playerPropsManager.headShootSource.isPlaying&&GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            playerPropsManager.headShootSource.Play();
        }
    }

    public void OnChangeFireRate(float fireRate)
    {
        headShotUIController.fireRate = fireRate;
    }

    public void OnUpdateKillStreak(int num)
    {
        killStreakUIController.ShowKillStreak(num);
    }

    /// <summary>
    /// Buying ammo needs a non-melee weapon, no golden clip equipped (an empty item id) and fewer
    /// than 999 rounds on hand. If buyAmmo fails, nothing else happens.
    /// </summary>
    public void OnBuyAmmo()
    {
        if (!currentWeapon.isMelee
            && GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length<=0)
        {
            if (playerPropsManager.currentAmmo() < 999)
            {
                if (GameSetting.GetInstance().buyAmmo(currentWeapon))
                {
                    Resource res = currentWeapon.buyAmmoResource();
                    // The flying-gold effect starts at (-100, -40, 5) from the weapon icon and
                    // animates the amount spent, taken from the weapon's buyAmmoResource cash.
                    GameObject flyGoldObj = Instantiate(flyGoldOriginal) as GameObject;
                    flyGoldObj.transform.parent = weapinSprite.transform.parent;
                    flyGoldObj.transform.localPosition = weapinSprite.transform.localPosition + new Vector3(-100, -40, 5);
                    flyGoldObj.transform.localScale = new Vector3(1, 1, 1);
                    flyGoldObj.GetComponent<FlyingGoldController>().startNegativeAnim(res.cash, 1);
                    playerPropsManager.updateWeaponAmmo();
                    if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
                        AudioSource.PlayClipAtPoint(Resources.Load("audio/buy_bullet") as AudioClip, playerPropsManager.transform.position);
                    }
                }
            }

            
        }
    }


    /// <summary>
    /// Turns off mouse, touch and keyboard input on the main UI camera; nothing in this class turns
    /// them back on.
    /// </summary>
    public void setTouchDisable()
    {
        UICamera cam = UICamera.mainCamera.GetComponent<UICamera>();
        cam.useMouse = false;
        cam.useTouch = false;
        cam.useKeyboard = false;
    }

    public void OnNoAmmo()
    {
        // Adds the flashing effect only once, so repeated out-of-ammo reports do not stack tweens.
        if (ammoObject.GetComponent<TweenAlphaGroup>() == null)
        {
            ammoObject.AddComponent<TweenAlphaGroup>();
        }
    }

    public void ShowBit()
    {
        dogBitController.ShowBit();
    }

    public void ShowClaw(bool isLeft)
    {
        clawController.ShowClaw(isLeft);
    }

    public void PlayButton1Sound()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(btn1, playerPropsManager.transform.position);
        }
    }

    public void PlayButton2Sound()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(btn2, playerPropsManager.transform.position);
        }
    }

    public void PlayButtonBackSound()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(back, playerPropsManager.transform.position);
        }
    }

    /// <summary>
    /// Refers to the most recently opened watch-ad popup; both confirm handlers close it through
    /// this field once the ad finishes.
    /// </summary>
    GameObject watchAdGetGrenadesWindowObj = null;
    /// <summary>
    /// Loads the popup prefab from Resources, puts it at z = -140 under the kill counter's parent,
    /// and sets its confirm button to call functionName on this object. Closing the popup resumes
    /// the player, and the player is paused while the popup is open.
    /// </summary>
    private void ShowWatchAdPopupWindow(bool isGrenade = true, string functionName = "OnClickSureBtn")
    {
        watchAdGetGrenadesWindowObj = Instantiate(Resources.Load<GameObject>("prefabs/WatchAdGetGrenadesWindow")) as GameObject;
        watchAdGetGrenadesWindowObj.transform.SetParent(killNumObject.transform.parent);
        watchAdGetGrenadesWindowObj.transform.localPosition = new Vector3(0, 0, -140);
        watchAdGetGrenadesWindowObj.transform.localScale = new Vector3(1, 1, 1);
        watchAdGetGrenadesWindowObj.SetActive(true);

        watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().SureButtonMessage.target = gameObject;
        watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().SureButtonMessage.functionName = functionName;
        watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().CloseAction = playerPropsManager.OnContinue;
        watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().SetGrenadeOrhealthRecover(isGrenade);

        if (playerPropsManager != null)
        {
            playerPropsManager.OnPause();
        }
    }

    public void OnClickSureBtn02()
    {

        var topBarLogic = FindObjectOfType<TopBarLogic>();

        // Records whether music was on before the ad; if it was, music is switched back on when
        // the ad ends, whether or not the reward was granted.
        bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
        // The first callback handles a successful view and grants five items under the
        // health-recover id; the second only resumes play and closes the popup. Both hide the top
        // bar's loading state when a TopBarLogic exists.
        AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, () =>
                              {
            GameSetting.GetInstance().rewardItems(new WeaponConfiguration.ShopItem()
                                                 {
                altasName = "normalGrenade",
                name = "Grenade",
                id = GameSetting.GetInstance().weaponConfiguration.healthRecover.id,
                description = "id700001"

            },5);
            updateData();

            if (playerPropsManager != null)
            {
                playerPropsManager.OnContinue();
            }

            watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().OnClickCloseBtn();

            if(oldFlag)
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;

            if(topBarLogic != null)
            {
                topBarLogic.showLoading(false);
                topBarLogic.ShowGetItem(GameSetting.GetInstance().weaponConfiguration.healthRecover.altasName,5);
            }
        },() =>
                              {
            if (playerPropsManager != null)
            {
                playerPropsManager.OnContinue();
            }

            watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().OnClickCloseBtn();

            if(oldFlag)
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;


            if(topBarLogic != null)
            {
                topBarLogic.showLoading(false);
            }
        });
    }

    public void OnClickSureBtn()
    {

        var topBarLogic = FindObjectOfType<TopBarLogic>();


        // Hides the popup's free cash-and-coin part before the ad starts.
        watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().FreeCashAndCoinObj.SetActive(false);
        bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
        AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, () =>
                              {
            // Grants five of whichever grenade is equipped, keyed by its item id, and then
            // refreshes the HUD so the count label turns green again.
            GameSetting.GetInstance().rewardItems(new WeaponConfiguration.ShopItem()
                                                 {
                altasName = "normalGrenade",
                name = "Grenade",
                id = GameSetting.GetInstance().playerConfiguration.grenade.itemId,
                description = "id700001"

            },5);
            updateData();

            if (playerPropsManager != null)
            {
                playerPropsManager.OnContinue();
            }

            watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().OnClickCloseBtn();

            if(oldFlag)
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;

            if(topBarLogic != null)
            {
                topBarLogic.showLoading(false);
                topBarLogic.ShowGetItem("normalGrenade",5);
            }
        },() =>
                              {
            if (playerPropsManager != null)
            {
                playerPropsManager.OnContinue();
            }

            watchAdGetGrenadesWindowObj.GetComponent<WatchAdGetGrenadesWindow>().OnClickCloseBtn();


            if(oldFlag)
                GameSetting.GetInstance().playerConfiguration.isMusicOn = true;

            if(topBarLogic != null)
            {
                topBarLogic.showLoading(false);
            }
        });
    }
}
