/*
 * Runs the first-person player's health, armor, zoom and crosshair state, and reports it to a
 * PlayerPropsManager on the parent object. Start reads the chosen bulletproof item from
 * GameSetting, sets physics timing and fades the level in. FixedUpdate then handles, on each step,
 * the restart key, the tap-or-hold zoom timing, crosshair visibility and pick-up raycasts. Damage
 * arrives through ApplyDamage or its left/right variants. These drain armor before hit points,
 * space out pain sounds, kick the camera, point the hurt indicator at the source and call Die at
 * zero. Each health change is sent as two ratios through OnUpdateHP, and a heartbeat plays while
 * health is below 30 percent.
 */
using UnityEngine;
using System.Collections;

public class FPSPlayer : MonoBehaviour {

	// player information
	public float hitPoints = 100f;
	/// <summary>
	/// Health ratios sent to the UI divide by this value, so it must not be zero.
	/// </summary>
	public float maximumHitPoints = 100f;

	[HideInInspector]
	public bool restarting;
	[HideInInspector]
	public GameObject weaponCameraObj;
	[HideInInspector]
	public GameObject weaponObj;
	[HideInInspector]
	public GameObject painFadeObj;
	public GameObject levelLoadFadeObj;
	/// <summary>
	/// Seconds passed to LevelLoadFade for the opening fade and for the restart fade.
	/// </summary>
	public float fadeTime;

	public GameObject CrosshairGuiObj;
	[HideInInspector]
	public GameObject CrosshairGuiObjInstance;
	[HideInInspector]
	public Projector shadow;
	private AudioSource[] aSources;

	/// <summary>
	/// World time before which no new pain sound may play; starting at -1 lets the first hit always
	/// pass the check.
	/// </summary>
	private float gotHitTimer = -1f;
	public Color PainColor = new Color (0.75f, 0f, 0f, 0.5f);
	
	// Record
	public int killNum;
	/// <summary>
	/// Total of every damage amount taken, counting both what the armor absorbed and what reached
	/// hit points.
	/// </summary>
	public float damageHasReceived;

	// Reticle
	public bool crosshairEnabled = true;
	/// <summary>
	/// Tracks whether FixedUpdate last showed or hid the crosshair object, so SetActive is only
	/// called when that state flips.
	/// </summary>
	private bool crosshairVisibleState = true;
	/// <summary>
	/// Current armor points. Start sets this to -1 when no bulletproof item matches, and damage
	/// lowers it to no less than 0.
	/// </summary>
	public float proofPoints;
	/// <summary>
	/// Armor ratios sent to the UI divide by this value, which Start takes from the last entry of
	/// the bulletproof list.
	/// </summary>
	public float maxmumProofPoints;
	/// <summary>
	/// The chosen item's full armor, or 0 when the player starts without armor.
	/// </summary>
	public float currentMaxmumProofPoints;
	private bool crosshairTextureState = false;
	// crosshair texture
	public Texture2D Reticle;
	public Texture2D Hand;
	   // crosshair color
	   private Color handColor = Color.white;
	   private Color reticleColor = Color.white;
	
	//these are to stop the zoom after moving
	private bool zoomBtnState = true;
	/// <summary>
	/// Time of the last zoom press, recorded by OnAim.
	/// </summary>
	private float zoomStart = -2.0f;
	/// <summary>
	/// Time zoom last turned off; the crosshair stays hidden for 0.2 s after it.
	/// </summary>
	private float zoomStopTime;
	/// <summary>
	/// True while zoomed. FixedUpdate clears it when user behaviour is locked, or when a zoom press
	/// is held longer than 0.4 s.
	/// </summary>
	public bool zoomed = false;
	/// <summary>
	/// Press and release latches: OnAim acts only on the first call of a press, and FixedUpdate
	/// acts only on the first step after the release.
	/// </summary>
	private bool zoomStartState = false;
	/// <summary>
	/// Time of the last zoom key release, set in FixedUpdate.
	/// </summary>
	private float zoomEnd;
	private bool zoomEndState = false;
	
	//SFX
	public AudioClip painLittle;
	public AudioClip painBig;
	public AudioClip die;

	// heart sound
	public AudioSource heartSource;

	// raycast masks
	[HideInInspector]
	public LayerMask rayMask = 0;

	// references
	public KeyCode moveForward;
	public KeyCode moveBack;
	public KeyCode strafeLeft;
	public KeyCode strafeRight;
	public KeyCode jump;
	public KeyCode crouch;
	public KeyCode sprint;
	public KeyCode fire;
	public KeyCode zoom;
	public KeyCode reload;
	public KeyCode fireMode;
	public KeyCode holsterWeapon;
	public KeyCode selectNextWeapon;
	public KeyCode selectPreviousWeapon;
	public KeyCode selectWeapon1;
	public KeyCode selectWeapon2;
	public KeyCode selectWeapon3;
	public KeyCode selectWeapon4;
	public KeyCode selectWeapon5;
	public KeyCode selectWeapon6;
	public KeyCode selectWeapon7;
	public KeyCode selectWeapon8;
	public KeyCode selectWeapon9;
	public KeyCode selectWeapon10;
	public KeyCode use;
	public KeyCode moveObject;
	public KeyCode throwObject;
	public KeyCode showHelp;
	public KeyCode restartScene;
	
	// quit for WebPlayers
	public KeyCode exitGame;

	// references
    private PlayerPropsManager mPlayerPropsManager;
	
	/// <summary>
	/// Start overwrites any value assigned here with the StoryController found by object name.
	/// </summary>
	public StoryController mStoryController;

	/// <summary>
	/// What uses the items: the props manager in a mission, the EndlessSniperController beside
	/// this player in endless mode.
	/// </summary>
	public MonoBehaviour itemController {
		get {
			if(mPlayerPropsManager != null) {
				return mPlayerPropsManager;
			}
			// Falls back to a component on this object when the parent has no props manager.
			return GetComponent<EndlessSniperController>();
		}
	}

	/// <summary>
	/// The 'as' cast gives null whenever the controller found is not an EndlessSniperController.
	/// </summary>
	public EndlessSniperController currentItemCtrl {
		get {
			return itemController as EndlessSniperController;
		}
	}

	/// <summary>
	/// The player keeps no burn state, so it never burns.
	/// </summary>
	public bool OnBurning() {
		return false;
	}

	private bool isFirstUpdate;
	
	/// <summary>
	/// Allows the use key to trigger a pick-up; FixedUpdate clears it after sending one PickUpItem
	/// message.
	/// </summary>
	private bool pickUpBtnState=true;
	/// <summary>
	/// Start requires a parent with PlayerPropsManager, an object named StoryController and a
	/// non-empty bulletproof list, because it dereferences each of them without a check.
	/// </summary>
	private void Start ()
	{
	    // get reference to props manager
	    this.mPlayerPropsManager = this.gameObject.transform.parent.gameObject.GetComponent<PlayerPropsManager>();
	    mStoryController = GameObject.Find("StoryController").GetComponent<StoryController>();
		damageHasReceived = 0;
		// -1 marks the state of having no armor; it is kept when the item id is empty or matches
		// no entry.
		proofPoints = -1;
		// default config as maximum
		this.maxmumProofPoints = GameSetting.GetInstance().weaponConfiguration.bulletProofs[GameSetting.GetInstance().weaponConfiguration.bulletProofs.Length-1].hp;
		// try to set current bulletProof as user choose
		string bulletProofId = GameSetting.GetInstance().playerConfiguration.bulletProof.itemId;
		// An empty item id skips the lookup. If several entries share the id, the last match wins.
		if(bulletProofId.Length > 0)
		{
    		foreach(WeaponConfiguration.BulletProof bulletProof in GameSetting.GetInstance().weaponConfiguration.bulletProofs)
    		{
    		    if(bulletProof.id == bulletProofId)
    		    {
    		        this.proofPoints = bulletProof.hp;
    		    }
    		}
    	}
    		
		// Example: an item with 50 hp sets the current maximum to 50. With no item, -1 fails this
		// test and the maximum becomes 0.
		if(this.proofPoints > 0)
		{
		    this.currentMaxmumProofPoints = this.proofPoints;
		}
		else
		{
            this.currentMaxmumProofPoints = 0;
		}
		
		// physics setting
		Time.fixedDeltaTime = 1.0f/100.0f;
		Time.maximumDeltaTime = 1.0f/3.0f;
		Physics.minPenetrationForPenalty = 0.001f;
		Physics.IgnoreLayerCollision(11,12);
		Physics.IgnoreLayerCollision(12,12);
		Physics.IgnoreLayerCollision(11,9);
		Physics.IgnoreLayerCollision(8,13);
		Physics.IgnoreLayerCollision(8,12);
		Physics.IgnoreLayerCollision(8,11);
		Physics.IgnoreLayerCollision(8,10);
		Physics.IgnoreLayerCollision(8,9);
		Physics.IgnoreLayerCollision(8,21);
		
		//level load fade
		GameObject fadeInstance = Instantiate(levelLoadFadeObj) as GameObject;
		// Fades in from black at level start; the restart and death paths pass false as the last
		// argument.
		fadeInstance.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, fadeTime, true);

		// update the reticle state
		if (crosshairEnabled)
		{
			// With the crosshair enabled, the reticle is drawn at quarter opacity; otherwise it is
			// fully transparent.
			reticleColor.a = 0.25f;
		}
		else
		{
			reticleColor.a = 0;
		}
		
		Debug.Log("isProtectMode:" + mStoryController.isProtectMode);
		// for init HP
		this.mPlayerPropsManager.OnUpdateHP( this.hitPoints/maximumHitPoints, proofPoints / maxmumProofPoints );
        // Example: 25 of 100 hit points gives 0.25, under 0.3 with the player alive, so the
        // heartbeat plays if sound is on; otherwise it stops.
        if (hitPoints / maximumHitPoints < 0.3f && hitPoints > 0)
        {
            if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                heartSource.Play();
            }
        } else {
            heartSource.Stop();
        }
	}
	
	/// <summary>
	/// Looks up the aim, motor and weapon components on every physics step. The current weapon is
	/// the one at childNum in the weapons' order list.
	/// </summary>
	private void FixedUpdate ()
	{
		// pull info from other scripts
		Ironsights ironsights = GetComponent<Ironsights>();
		FPSRigidBodyWalker motor = GetComponent<FPSRigidBodyWalker>();
		PlayerWeapons weaponsScript = weaponObj.GetComponent<PlayerWeapons>();
		WeaponBehavior weaponBehaviorScript = weaponsScript.weaponOrder[weaponsScript.childNum].GetComponent<WeaponBehavior>();
		// R key restarts level
		if (Input.GetKey (restartScene))
		{
			GameObject fadeInstance = Instantiate(levelLoadFadeObj) as GameObject;
			fadeInstance.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, fadeTime, false);
			shadow.transform.parent = Camera.main.transform.parent;
			
			restarting = true;

			// disable other player behaviours when restarting, to prevent jitters
			Component[] behaviours = transform.parent.transform.gameObject.GetComponentsInChildren<MonoBehaviour>();
			foreach (Component b in behaviours)
			{
				MonoBehaviour m = b as MonoBehaviour;
				if (m)
				{
					m.enabled = false;
				}
			}
		}

        // for lock Zoom and reset Zoom state when QuestUI show
        if (this.mPlayerPropsManager.lockUserBehaviour)
        {
            this.zoomed = false;
        }

        //this is for stopping the zoom after moving
        if (!Input.GetKey(this.zoom) && !this.zoomEndState) {
            this.zoomEnd = Time.time;
            this.zoomEndState = true;
            this.zoomStartState = false;
            if (this.zoomEnd - this.zoomStart > 0.4f) {
                this.zoomed = false;
            }
        }
        
        // Records the moment zoom ends exactly once, for the 0.2 s crosshair delay below.
        if(this.zoomed)
		{
			this.zoomBtnState=false;
		}else{
			if(!this.zoomBtnState){
				this.zoomStopTime=Time.time;
				this.zoomBtnState=true;
			}
		}
		
		//this is for remove the cross hair when tp
		if(ironsights.reloading || this.zoomed){
			// Hides the crosshair object for reload or zoom only when the weapon is armed and has
			// no melee swing delay.
			if(weaponBehaviorScript.meleeSwingDelay==0 && !weaponBehaviorScript.unarmed && this.crosshairVisibleState){
				this.crosshairVisibleState = false;
				this.mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.SetActive(false);
			}
		}else{
			// Shows the crosshair again once the clip is full, or once the reload timing window
			// has passed, but only 0.2 s after zoom ended and while the current story has not
			// ended.
			if((weaponBehaviorScript.bulletsPerClip!=weaponBehaviorScript.bulletsToReload && weaponBehaviorScript.reloadLastStartTime + weaponBehaviorScript.reloadLastTime < Time.time)
			|| weaponBehaviorScript.bulletsPerClip==weaponBehaviorScript.bulletsToReload){
				if(!this.crosshairVisibleState && this.zoomStopTime+0.2f< Time.time){
					this.crosshairVisibleState = true;
					if(mStoryController != null && mStoryController.currentStoryGameObject != null  && !mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver){
        				this.mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.SetActive(true);
					}
				}
			}
		}
		// if not reloading, crouching, running, switching weapons then...
		if (!ironsights.reloading && !weaponBehaviorScript.lastReload && !weaponsScript.switching && !motor.canRun && (motor.sprintStopTime + 0.4f < Time.time))
		{
			//raycast info
			RaycastHit hitL;
			// if there is a pickup text in the way...
			if (Physics.Raycast (Camera.main.transform.position, (Camera.main.transform.position+ (Camera.main.transform.forward * 5.0f) - Camera.main.transform.position).normalized, out hitL, 2.0f,rayMask))
			{
			    
			    //pick up alarm
				if(hitL.collider.gameObject.tag=="PickUp"){
					Collider msgL=hitL.collider;
					// SendMessageUpwards lets any script on the pick-up or its parents handle
					// PickUpItem, and no receiver is required.
					if (this.pickUpBtnState && Input.GetKey(this.use)){
						msgL.SendMessageUpwards("PickUpItem", SendMessageOptions.DontRequireReceiver);
						this.pickUpBtnState=false;
					}

					if(this.crosshairTextureState)
					{
					    return;
					}
				}else{
					if(this.crosshairTextureState)
					{
					    return;
					}
				}
			}else{
				if(this.crosshairTextureState)
				{
				    return;
				}
			}
		}else if(this.crosshairTextureState){
			return;
		}
	}

	private void UpdateReticle(bool reticleType) {
	}

	/// <summary>
	/// Heals only a living player outside protect mode. Example: 90 + 25 is clamped to
	/// maximumHitPoints, 100. The UI and the heartbeat are then updated as they are after damage.
	/// </summary>
	public void HealPlayer (float healAmt)
	{
		if ( !mStoryController.isProtectMode && hitPoints > 0 )
		{
		    if (hitPoints+healAmt > maximumHitPoints) {
                hitPoints = maximumHitPoints;
            } else {
                hitPoints += healAmt;
            }
            mPlayerPropsManager.OnUpdateHP( hitPoints/maximumHitPoints, proofPoints / maxmumProofPoints );
			if (hitPoints / maximumHitPoints < 0.3f && hitPoints > 0)
			{
				if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
				{
					heartSource.Play();
				}
			} else {
				heartSource.Stop();
			}
		}
	}
    
    /// <summary>
    /// Unzoomed hits get a directed kick toward the right side of the screen; zoomed hits go to
    /// ApplyDamage and its random kick.
    /// </summary>
    public void ApplyDamageFromLeft (Damage d) 
    {
        if (this.zoomed == false) {
            ApplyDamageV2(d, true);
        }
        else {
            ApplyDamage(d);
        }
    }
    
    /// <summary>
    /// Mirror of the left-side handler; the false flag gives a kick with a positive side value.
    /// </summary>
    public void ApplyDamageFromRight (Damage d) 
    {
        if (this.zoomed == false) {
            ApplyDamageV2(d, false);
        }
        else {
            ApplyDamage(d);
        }
    }
    
    /// <summary>
    /// Ignores damage once the current story's sniper state reports it is over, and when the player
    /// is already dead.
    /// </summary>
    public void ApplyDamageV2 (Damage d, bool isLeftAttack) 
    {
        if(mStoryController != null && mStoryController.currentStoryGameObject != null && mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver){
		    return;
		}
        // cache the damage amount for easier updating
        float amount = d.damage;
        
        // if the player is alive
        if (hitPoints > 0)
        {
            // pull shooter position from the damage given (if it's there)
            if (d.target != null && d.target is Component)
            {
                if(d.target is FSMZombieAI){
                    checkDamageSource((d.target as FSMZombieAI).bodyPosition());
                }else{
                    checkDamageSource((d.target as Component).transform.position);
                }
            }
            
            // subtract damage amount when Damage function is called
            int painKickUpAmt = 0;
            int painKickSideAmt = 0;
            // Armor takes the whole hit while it has any points left. Example: 10 armor and 25
            // damage leave armor at 0 and hit points unchanged, so the overflow is not passed on.
            if(proofPoints > 0)
            {
                this.proofPoints -= amount;
                if(proofPoints < 0)
                {
                    this.proofPoints = 0;
                }
            }else{
                this.hitPoints -= amount;
            }
            this.damageHasReceived += amount;
            // Sends health as a whole percent, truncated: 37.9 of 100 becomes 37.
            this.mPlayerPropsManager.OnHurt((int)(this.hitPoints/maximumHitPoints*100));

            // actual player damage
            // sounds are staggered by 0.5 - 0.75 seconds to account for potential automatic weapons firing
            if (Time.time > gotHitTimer && painBig && painLittle)
            {
                // if damage is great enough...
                if (hitPoints < 40 || amount > 30)
                {
                    // play big hurt sound
                    if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
                        AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);
                    }
                    gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
                }
                else
                {
                    if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
                        AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);
                    }
                    gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
                }
            }

            // determine pitch offset
            painKickUpAmt = UnityEngine.Random.Range(100, -100);
            
            if (painKickUpAmt < 50 && painKickUpAmt > 0) {
                painKickUpAmt = 50;
            }
            
            if (painKickUpAmt < 0 && painKickUpAmt > -50) {
                painKickUpAmt = -50;
            }
            
            painKickSideAmt = UnityEngine.Random.Range(70, -70);
            
            if (painKickSideAmt < 50 && painKickSideAmt > 0) {
                painKickSideAmt = 50;
            }
            
            if (painKickSideAmt < 0 && painKickSideAmt > -50) {
                painKickSideAmt = -50;
            }
            
            // set vertical pitch offset
            if (isLeftAttack == false) {
                painKickUpAmt = UnityEngine.Random.Range(0, -50);
                painKickSideAmt = UnityEngine.Random.Range(70, 50);
            }
            else {
                painKickUpAmt = UnityEngine.Random.Range(0, -50);
                painKickSideAmt = UnityEngine.Random.Range(-70, -50);
            }
            
            // pain screen kick
            Quaternion painKickRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));
            Camera.main.GetComponent<CameraKick>().StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.36f), Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.08f));
            
            // if damage reduces hp to 0 or less, player dies
            if (this.hitPoints <= 0.0f)
            {
                // Die runs before the UI update below, so the final ratios still reach the props
                // manager, and the heartbeat stops because health is no longer above 0.
                Die();
            }
            
            // pain screen amount based on amount of damage in comparison to the max player health
            this.mPlayerPropsManager.OnUpdateHP( this.hitPoints/maximumHitPoints, proofPoints / maxmumProofPoints );

            // play heart sounds
            if (hitPoints / maximumHitPoints < 0.3f && hitPoints > 0)
            {
                if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                {
                    heartSource.Play();
                }
            } else {
                heartSource.Stop();
            }
            
        }
        
    }
	
	/// <summary>
	/// Same flow as ApplyDamageV2, but the kick direction is random and dog or flying-zombie
	/// sources also trigger the bite display.
	/// </summary>
	public void ApplyDamage (Damage d) 
	{
	    if(mStoryController != null && mStoryController.currentStoryGameObject != null && mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver){
		    return;
		}
		// cache the damage amount for easier updating
		float amount = d.damage;
		
		// if the player is alive
		if (hitPoints > 0)
		{
			// pull shooter position from the damage given (if it's there)
			if (d.target != null && d.target is Component)
			{
				
				if(d.target is FSMZombieAI){
					checkDamageSource((d.target as FSMZombieAI).bodyPosition());
				}else{
					checkDamageSource((d.target as Component).transform.position);
				}

				if(d.target is FSMDogAI || d.target is FSMFlyZombieAI){
					this.mPlayerPropsManager.ShowBit();
				}
			}
			
			// subtract damage amount when Damage function is called
			int painKickUpAmt = 0;
			int painKickSideAmt = 0;
			if(proofPoints > 0)
			{
			    this.proofPoints -= amount;
			    if(proofPoints < 0)
			    {
			        this.proofPoints = 0;
			    }
			}else{
			    this.hitPoints -= amount;
			}
			this.damageHasReceived += amount;
			this.mPlayerPropsManager.OnHurt((int)(this.hitPoints/maximumHitPoints*100));

			// actual player damage
			// sounds are staggered by 0.5 - 0.75 seconds to account for potential automatic weapons firing
			if (Time.time > gotHitTimer && painBig && painLittle)
			{
				// if damage is great enough...
				if (hitPoints < 40 || amount > 30)
				{
					// play big hurt sound
                    if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
					    AudioSource.PlayClipAtPoint(painBig,Camera.main.transform.position);
                    }
					gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
				}
				else
				{
                    if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
					    AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);
                    }
					gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
				}
			}

			// determine pitch offset
			painKickUpAmt = UnityEngine.Random.Range(100, -100);
			
			// Values strictly between 0 and 50, or between -50 and 0, are pushed out to plus or
			// minus 50, so a kick is either 0 or at least 50. Example: 20 becomes 50 and -10
			// becomes -50.
			if (painKickUpAmt < 50 && painKickUpAmt > 0) {
				painKickUpAmt = 50;
			}
			
			if (painKickUpAmt < 0 && painKickUpAmt > -50) {
				painKickUpAmt = -50;
			}
			
			painKickSideAmt = UnityEngine.Random.Range(70, -70);
			
			if (painKickSideAmt < 50 && painKickSideAmt > 0) {
				painKickSideAmt = 50;
			}
			
			if (painKickSideAmt < 0 && painKickSideAmt > -50) {
				painKickSideAmt = -50;
			}
			
			// pain screen kick
			Quaternion painKickRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));
			Camera.main.GetComponent<CameraKick>().StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.36f), Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.08f));
			
			// if damage reduces hp to 0 or less, player dies
			if (this.hitPoints <= 0.0f)
			{
				Die();
			}
			
			// pain screen amount based on amount of damage in comparison to the max player health
			this.mPlayerPropsManager.OnUpdateHP( this.hitPoints/maximumHitPoints, proofPoints / maxmumProofPoints );

			// play heart sounds
			if (hitPoints / maximumHitPoints < 0.3f && hitPoints > 0)
			{
                if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                {
				    heartSource.Play();
                }
			} else {
			    heartSource.Stop();
			}
		}
	}
	
	/// <summary>
	/// Starts a long 8-second fade to black.
	/// </summary>
	public void ShowFailEffect(){
	    GameObject fadeInstance = Instantiate(levelLoadFadeObj) as GameObject;
    	fadeInstance.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 8.0f, false);
	}
	
	/// <summary>
	/// Same fade as the failure effect, but over 1.5 seconds.
	/// </summary>
	public void ShowSuccessEffect(){
		GameObject fadeInstance = Instantiate(levelLoadFadeObj) as GameObject;
    	fadeInstance.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.5f, false);
	}
	
	/// <summary>
	/// Death camera sequence: a random kick, then after 0.5 s mouse look and kick are turned off,
	/// the camera drops 1.5 units and moves 1.5 units sideways, and 0.5 s later it rolls onto the
	/// fall side.
	/// </summary>
	private IEnumerator playDieAnime(){
	    CameraKick cameraKickScript = Camera.main.GetComponent<CameraKick>();
	    cameraKickScript.enabled = true;
	    // Ends any kick in progress before the death kick starts.
	    cameraKickScript.endPainKick();
	    int painKickUpAmt = UnityEngine.Random.Range(100, -100);
			
			if (painKickUpAmt < 50 && painKickUpAmt > 0) {
				painKickUpAmt = 50;
			}
			
			if (painKickUpAmt < 0 && painKickUpAmt > -50) {
				painKickUpAmt = -50;
			}
			
			int painKickSideAmt = UnityEngine.Random.Range(100, -100);
			
			if (painKickSideAmt < 50 && painKickSideAmt > 0) {
				painKickSideAmt = 50;
			}
			
			if (painKickSideAmt < 0 && painKickSideAmt > -50) {
				painKickSideAmt = -50;
			}
			
			// pain screen kick
			Quaternion painKickRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));
			// Compared with a damage kick, the second rotation here goes 58 percent of the way
			// rather than 8 percent.
			cameraKickScript.StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.36f), Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.58f));
			yield return new WaitForSeconds(0.5f);
			
			cameraKickScript.enabled = false;
			SmoothMouseLook smoothMouseLookScript = Camera.main.transform.parent.GetComponent<SmoothMouseLook>();
			smoothMouseLookScript.enabled = false;
			// fall to a random side
			float fallSide = UnityEngine.Random.Range(0, 2) != 0 ? 1f : -1f;
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", Camera.main.transform.position + new Vector3(0,-1.5f,1.5f * fallSide), "time", 1.5f, "easetype", iTween.EaseType.easeInQuad));
			yield return new WaitForSeconds(0.5f);
			iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", new Vector3(-40, 0, 100 * fallSide), "islocal",true, "time", 1.0f, "easetype", iTween.EaseType.easeInQuad));
			Debug.Log("Die Anime:" + Camera.main.gameObject.name);
	}
	
	/// <summary>
	/// Plays the death sound, tells StoryController by message, keeps the shadow projector by
	/// moving it to the camera's parent, freezes the player and starts the fall animation.
	/// </summary>
	private void Die ()
	{
		// play sound
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
		    AudioSource.PlayClipAtPoint(die, Camera.main.transform.position);
        }
		// fade
		GameObject fadeInstance = Instantiate(levelLoadFadeObj) as GameObject;
		
		GameObject.Find("StoryController").SendMessage("OnPlayerDie");
		
		// detach shadow
		shadow.transform.parent = Camera.main.transform.parent;

		// disable other player behaviours on death
		Component[] behaviours = transform.parent.transform.gameObject.GetComponentsInChildren<MonoBehaviour>();
		foreach (Component b in behaviours)
		{
			MonoBehaviour m = b as MonoBehaviour;
			// iTween components are left enabled because they move and rotate the camera during
			// the death animation.
			if (m && !(m is iTween))
			{
				m.enabled = false;
			}
		}
		StartCoroutine(playDieAnime());
	}
	
	/// <summary>
	/// Acts only on the first call of each press, because zoomStartState stays true until
	/// FixedUpdate sees the key released. zoomEnd holds the previous release, so the difference is
	/// not positive and the press toggles zoom. No toggle happens while user behaviour is locked.
	/// </summary>
	public void OnAim(){
		if(!this.mPlayerPropsManager.lockUserBehaviour){
			Debug.Log("OnAim");
			if (this.zoomStartState == false) {
	            this.zoomStart = Time.time;
	            this.zoomStartState = true;
	            this.zoomEndState = false;
	            if (this.zoomEnd - this.zoomStart < 0.4f) {
	                if (this.zoomed == false) {
	                    this.zoomed = true;
	                }
	                else {
	                    this.zoomed = false;
	                }
	            }
	        }
		}
	}
	
	/// <summary>
	/// Turns a world position into a screen-relative angle for the hurt indicator. mDir is the
	/// direction to the source in camera space.
	/// </summary>
	private void checkDamageSource(Vector3 v){
		Vector3 mDir = Camera.main.transform.InverseTransformDirection(v - Camera.main.transform.position);
		
		Quaternion playerRot = Quaternion.FromToRotation(mDir, new Vector3(0,0,1));
		
		Vector3 playerEulerAngles = playerRot.eulerAngles;
		// Folds each angle into 0 to 180, so only the distance from the view centre counts.
		// Sources within 20 degrees of straight ahead show no indicator.
		if(playerEulerAngles.x>180){
			playerEulerAngles.x = 360-playerEulerAngles.x;
		}
		if(playerEulerAngles.y>180){
			playerEulerAngles.y = 360-playerEulerAngles.y;
		}
		if(playerEulerAngles.x>20||playerEulerAngles.y>20){
			// The result is 90 minus the source's angle from screen-left, measured in the camera's
			// x-y plane: above gives 0, left 90, right -90 and below -180.
			float pDir = Vector3.Angle(Vector3.left, new Vector3( mDir.x, mDir.y, 0 ));
			if(mDir.y<0){
				pDir = 360-pDir;
			}
			pDir-=90;
            pDir=0-pDir;
            Debug.Log("checkDamageSource:"+mDir);
			this.mPlayerPropsManager.GotHurt(pDir);
		}
		 // Editor-only debug line from the source to the camera, kept for 3 seconds.
		 Debug.DrawLine(v, Camera.main.transform.position,Color.blue, 3);
	}
	
	/// <summary>
	/// Sends the current health and armor ratios to the props manager without changing either
	/// value.
	/// </summary>
	public void updateHitPoint(){
	    this.mPlayerPropsManager.OnUpdateHP( this.hitPoints/maximumHitPoints, proofPoints / maxmumProofPoints );
	}
}
