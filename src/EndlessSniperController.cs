/*
 * Runs the player side of endless sniper mode. At start it picks the weapon from the saved
 * configuration, shows only that weapon and sets health and armour. During play it takes damage,
 * heals, and uses pack items such as grenades, time freeze and head enlargement. Hits go through
 * ApplyDamage or ApplyDamageV2: these drain armour before health, play pain and heartbeat sounds,
 * punch the camera, and call Die at zero health, which tells the Story object the mission failed.
 * Zombies read shared values (zombieMotionSpeed, headLargenRate) and get callbacks when these
 * change, while zoom, pause and HUD updates are forwarded to the camera and UI manager.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class EndlessSniperController : MonoBehaviour,IPlayerState,IStoryController,IZombieEnvironment {
	public float fadeTime = 0;
	public EndlessSniperUIManager endlessSniperUIManager;
	public EndlessSniperSFSM endlessSniperSFSM;
	
	/// <summary>
	/// Used both as the cone half-angle, in degrees, for hit indicators in checkDamageSource and as
	/// a multiplier in the grenade force formula.
	/// </summary>
	private const float THROW_ZOMBIE_TARGET_ANGLE = 20f;
	/// <summary>
	/// Farthest distance ahead of the player that findEmptyPosition probes.
	/// </summary>
	private const float THROW_ZOMBIE_TARGET_START_DISTANCE = 8f;
	
	public Color PainColor = new Color(0.75f, 0f, 0f, 0.5f);
	
	public float timeFreezeDuration = 10.0f;
	public float headLargenTime = 10.0f;
	
	/// <summary>
	/// Sum of every hit's full damage, including what armour absorbed; read by
	/// getDamageReceiveRate.
	/// </summary>
	public float damageHasReceived = 0;
	/// <summary>
	/// Armour points; -1 means no vest, so damage skips armour and goes straight to hit points.
	/// </summary>
	public float proofPoints = 0f;
	/// <summary>
	/// Armour of the last configured vest, used as the armour bar's denominator, so every vest
	/// shows as a fraction of that one.
	/// </summary>
	public float maxmumProofPoints = 0f;
	/// <summary>
	/// Armour the run started with, or 0 without a vest; added to maximum health in
	/// getDamageReceiveRate.
	/// </summary>
	public float currentMaxmumProofPoints = 0f;
	
	public float nonScopeFV = 0f;
	private float lastAtmTime = 0f;
	private float lastBurnTime = 0f;
	public float fvRate = 0;
	
	private EndlessSniperCameraController endlessSniperCameraController;
	
	#region IZombieEnvironment implementation
	/// <summary>
	/// Zombie head scale, eased toward 1.7 while isHeadLarge is set and back to 1 otherwise in
	/// Update.
	/// </summary>
	public float headLargenRate {
		get;
		set;
	}
	
	/// <summary>
	/// 1 at normal speed and 0.4 during a time freeze; zombies are told of each change through
	/// updatezombieMotionSpeedHandle.
	/// </summary>
	public float zombieMotionSpeed {
		get;
		set;
	}
	public Action updatezombieMotionSpeedHandle {
		get;set;
	}

	public Action updateZombieTargetHandle {
		get;set;
	}
	
	public ZombieAttractTarget zombieAttractTarget {
		get;set;
	}
	#endregion
	
	#region IPlayerState implementation
	public float hitPoints = 100.0f;							//The current health of the player
	public float maximumHitPoints= 100.0f;					//The maximum health the player can have
	
	/// <summary>
	/// The setter ignores its value, so position always follows this transform.
	/// </summary>
	public Vector3 position {
		get {
			return this.transform.position;
		}
		set {
		}
	}

	public string enemyTag {
		get {
			return "Player";
		}
		set {
		}
	}
	
	/// <summary>
	/// Always false, so the lock checks in the item methods never block.
	/// </summary>
	public bool lockUserBehaviour {
		get {
			return false;
		}
		set {
		}
	}
	#endregion
	
	[HideInInspector]
	public AudioSource audioSource;					//the audio channel of the gui
	public AudioClip addHpAudio;
	public AudioClip timeFreezeAudio;
	public AudioClip headLargenAudio;
	public AudioClip zombieAttractTargetAudio;
	public AudioSource musicSource;
	public AudioSource missionEffectSource;
	public AudioSource headShootSource;
	/// <summary>
	/// No new pain sound plays before this time; the starting value of -1 lets the first hit sound
	/// at once.
	/// </summary>
	private float gotHitTimer = -1f;					//time between being hit where nothing happens
	/// <summary>
	/// Shared by every item method, so using any item blocks all items for 0.5 seconds.
	/// </summary>
	public float lastUseItemTime = 0;
	
	public int healthRecoverPoint = 100;
	
	/// <summary>
	/// Zoom fraction from OnUpdateFV, kept so changeToScopeMode can return to the same zoom.
	/// </summary>
	private float currentFv = 0f;
	
	public EndlessSniperCameraKickBack endlessSniperCameraKickBack;
	

	private GameSetting setting = null;
	
	public bool isHeadLarge = false;
	
	public AudioSource heartSource;
	
	public AudioClip painLittle = null;						//sound when hit by a zombie
	public AudioClip painBig = null;
	public AudioClip die = null;
	
	public bool isOver {
		get {
			return hitPoints <= 0;
		}
	}
	
	public GameObject levelLoadFadeObj = null;				//object for fading the level
	
	public EndlessSniperWeaponBehavior[] endlessSniperWeaponBehaviors = null;
	[HideInInspector]public EndlessSniperWeaponBehavior currentEndlessSniperWeaponBehavior = null;
	
	public bool showLuckAmmo {
		get {
			return currentEndlessSniperWeaponBehavior.showLuckAmmo;
		}
	}
	
	public AudioClip[] scenMusic;
	
	public UserWeapon weapon = null;
	
	public GameObject testObject = null;
	
	public GameObject currentStoryGameObject{
		get{
			return null;
		}
	}
	
	/// <summary>
	/// Weapon index 2 selects the SVD; every other index selects the Sniper.
	/// </summary>
	void Awake() {
		string weaponName = "Sniper";
		if(GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 2) {
			weaponName = "SVD";
		}
		weapon = GameSetting.GetInstance().weaponWithName(weaponName);
	}
	
	void Start () {
		
		string weaponName = "Sniper";
		if(GameSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 2) {
			weaponName = "SVD";
		}
		weapon = GameSetting.GetInstance().weaponWithName(weaponName);
		// Stays -1 when the item id is empty or matches no configured vest.
		proofPoints = -1;
		maxmumProofPoints = GameSetting.GetInstance().weaponConfiguration.bulletProofs[GameSetting.GetInstance().weaponConfiguration.bulletProofs.Length - 1].hp;
		string itemId = GameSetting.GetInstance().playerConfiguration.bulletProof.itemId;
		if(itemId.Length > 0) {
			foreach(WeaponConfiguration.BulletProof bulletProof in GameSetting.GetInstance().weaponConfiguration.bulletProofs) {
				if(bulletProof.id == itemId) {
					proofPoints = bulletProof.hp;
				}
			}
		}
		if(proofPoints > 0) {
			currentMaxmumProofPoints = proofPoints;
		} else {
			currentMaxmumProofPoints = 0;
		}
		// Fades in from black over fadeTime when the scene starts.
		GameObject fsObj = (GameObject) Instantiate(levelLoadFadeObj);
		fsObj.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, fadeTime, true);
		
		damageHasReceived = 0;
		zombieMotionSpeed = 1;
		headLargenRate = 1;
		endlessSniperCameraController = GetComponent<EndlessSniperCameraController>();
		
		setting = GameSetting.GetInstance();
		isHeadLarge = false;
		
		audioSource = this.audio;
		
		// The integer Random.Range excludes its upper bound, so the index always names an existing
		// clip.
		musicSource.clip = scenMusic[UnityEngine.Random.Range(0, scenMusic.Length)];
		updateMusicState();
		
		// Only the behaviour whose GameObject name equals the weapon name stays active and becomes
		// current; all others are hidden.
		foreach(EndlessSniperWeaponBehavior endlessSniperWeaponBehavior in endlessSniperWeaponBehaviors) {
			if(endlessSniperWeaponBehavior.gameObject.name == weapon.name) {
				currentEndlessSniperWeaponBehavior = endlessSniperWeaponBehavior;
				endlessSniperWeaponBehavior.gameObject.SetActive(true);
				Debug.Log("active weapon:" + weapon.name);
			} else {
				endlessSniperWeaponBehavior.gameObject.SetActive(false);
			}
		}
		endlessSniperUIManager.OnChangeWeapon(weapon.name);
		OnUpdateHP(hitPoints / maximumHitPoints, proofPoints / maxmumProofPoints);
		// Starts at the unscoped view; each view change also copies the field of view into the
		// kick-back component.
		Camera.main.fieldOfView = nonScopeFV;
		endlessSniperCameraKickBack.fov = Camera.main.fieldOfView;
	}
	
	void Update() {
		// MoveTowards moves at most one unit per second, so growing from 1 to 1.7 takes 0.7
		// seconds, and shrinking back takes the same.
		headLargenRate = Mathf.MoveTowards(headLargenRate, isHeadLarge ? 1.7f : 1f, Time.deltaTime);
	}
	
	public void Fire() {
		if(currentEndlessSniperWeaponBehavior != null) {
			currentEndlessSniperWeaponBehavior.Fire();
		}
	}
	
	/// <summary>
	/// fv is a 0 to 1 fraction mapped between the weapon's minFV and maxFV; for example minFV 5,
	/// maxFV 25 and fv 0.5 give a view of 15.
	/// </summary>
	public void OnUpdateFV(float fv) {
		currentFv = fv;
		Camera.main.fieldOfView = Mathf.Lerp(currentEndlessSniperWeaponBehavior.minFV, currentEndlessSniperWeaponBehavior.maxFV, currentFv);
		endlessSniperCameraKickBack.fov = Camera.main.fieldOfView;
		if(endlessSniperCameraController != null) {
			endlessSniperCameraController.fvRate = currentFv;
		}
	}
	
	/// <summary>
	/// Returns true at most once every 5 seconds; the time is stamped only on true, so refused
	/// calls don't extend the wait.
	/// </summary>
	public bool canAtmSound() {
		if((Time.time - lastAtmTime) > 5) {
			lastAtmTime = Time.time;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same limiter with a 2 second gap, used for the burning sound.
	/// </summary>
	public bool canGetBurnSound() {
		if((Time.time - lastBurnTime) > 2) {
			lastBurnTime = Time.time;
			return true;
		}
		return false;
	}
	
	public void showWarningWord(string word) {
		endlessSniperUIManager.showWarningWord(word);
	}
	
	public int getHp() {
		return (int)hitPoints;
	}
	
	/// <summary>
	/// A time scale of 0 makes EndlessSniperSFSM switch to its PAUSE state; OnContinue restores 1
	/// and the machine returns to PLAY.
	/// </summary>
	public void OnPause() {
		Debug.Log("OnPause:" + Time.timeScale);
		Time.timeScale = 0;
		musicSource.volume = 0f;
	}

	public void OnContinue() {
		Time.timeScale = 1;
		musicSource.volume = 0.8f;
	}
	
	/// <summary>
	/// Saves the current weapon's ammo before the score scene loads.
	/// </summary>
	public void OnGameExit() {
		currentEndlessSniperWeaponBehavior.saveWeaponAmmo();
	}
	
	public void OnStartFire() {
		Fire();
	}
	
	public void OnStopFire() {
	}
	
	public void OnReload() {
		currentEndlessSniperWeaponBehavior.reload();
	}
	
	public void OnReloadUI(float duration) {
		endlessSniperUIManager.OnReloadUI(duration);
	}
	
	public void OnAim() {
	}
	
	public int currentAmmo() {
		return currentEndlessSniperWeaponBehavior.ammo;
	}
	
	public void updateWeaponAmmo() {
		currentEndlessSniperWeaponBehavior.updateWeaponAmmo();
	}
	/// <summary>
	/// Takes one grenade from the pack and saves, spawns it one unit up and to the side of the
	/// player in local space, then pushes it along the weapon's facing.
	/// </summary>
	public void throwNormalGrenade() {
		if((Time.time - lastUseItemTime) < 0.5f) {
			return;
		}
		if(lockUserBehaviour) {
			return;
		}
		GameSetting setting = GameSetting.GetInstance();
		if(setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id) != null 
			&& setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id).num > 0) {
			lastUseItemTime = Time.time;
			setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id).num --;
			setting.save();
			GameObject grenadeObj = (GameObject)Instantiate (Resources.Load("Prefabs/grenades_1"), transform.position + transform.rotation * (new Vector3(1,1,0)),UnityEngine.Random.rotation);
			grenadeObj.GetComponent<Grenade>().damage = setting.weaponConfiguration.normalGrenade.damage;
			grenadeObj.SetActive(true);
			GameObject weaponObject = GameObject.Find("FPS Weapons");
			if(weaponObject == null) {
				Debug.LogError("cannot find weaponObject");
			}
			// y and z are the throw's lift and forward push; the formula below replaces x with a
			// sideways term.
			Vector3 orignalF = new Vector3(0,30,2000);
			float a = orignalF.y * 0.001f;
			float c = Mathf.Pow(0.01f * orignalF.y, 2);
			// Trace with the weapon at height 0: a = 0.03, c = 0.09, v = sqrt(0.09 + 20 * 5) / 10
			// ≈ 1.0004, so x = -1 / 1.0304 / 0.02 ≈ -48.5.
			float v = Mathf.Sqrt(c + THROW_ZOMBIE_TARGET_ANGLE * (5 + weaponObject.transform.position.y)) / 10f;
			orignalF.x = -1 / (a + v) / 0.02f;
			// Rotates the local force into world space by the weapon's rotation.
			Vector3 forceV = weaponObject.transform.rotation * orignalF;
			Debug.Log("orignalF :" + orignalF.x + " " + (a + v));
			grenadeObj.rigidbody.AddForce(forceV);
		}
	}
	
	/// <summary>
	/// Same throw as throwNormalGrenade, with its own prefab and damage and a lift of 300 instead
	/// of 30.
	/// </summary>
	public void throwHighGrenade() {
		if((Time.time - lastUseItemTime) < 0.5f) {
			return;
		}
		if(setting.GetPackItem(setting.weaponConfiguration.highGrenade.id) != null 
			&& setting.GetPackItem(setting.weaponConfiguration.highGrenade.id).num > 0) {
			lastUseItemTime = Time.time;
			setting.GetPackItem(setting.weaponConfiguration.highGrenade.id).num --;
			setting.save();
			GameObject grenadeObj = (GameObject)Instantiate (Resources.Load("Prefabs/grenades_2"), transform.position + transform.rotation * (new Vector3(1,1,0)),UnityEngine.Random.rotation);
			grenadeObj.GetComponent<HighGrenade>().damage = setting.weaponConfiguration.highGrenade.damage;
			grenadeObj.SetActive(true);
			GameObject weaponObject = GameObject.Find("FPS Weapons");
			if(weaponObject == null) {
				Debug.LogError("cannot find weaponObject");
			}
			Vector3 orignalF = new Vector3(0,300,2000);
			float a = orignalF.y * 0.001f;
			float c = Mathf.Pow(0.01f * orignalF.y, 2);
			float v = Mathf.Sqrt(c + THROW_ZOMBIE_TARGET_ANGLE * (5 + weaponObject.transform.position.y)) / 10f;
			// With the weapon at height 0: a = 0.3, c = 9, v = sqrt(109) / 10 ≈ 1.044, so x ≈ -1 /
			// 1.344 / 0.02 ≈ -37.2.
			orignalF.x = -1 / (a + v) / 0.02f;
			Vector3 forceV = weaponObject.transform.rotation * orignalF;
			Debug.Log("orignalF :" + orignalF.x + " " + (a + v));
			grenadeObj.rigidbody.AddForce(forceV);
		}
	}
	
	/// <summary>
	/// Same throw as throwHighGrenade, with the burning grenade prefab and its damage.
	/// </summary>
	public void throwBurnGrenade() {
		if((Time.time - lastUseItemTime) < 0.5f) {
			return;
		}
		if(setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id) != null 
			&& setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id).num > 0) {
			lastUseItemTime = Time.time;
			setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id).num --;
			setting.save();
			GameObject grenadeObj = (GameObject)Instantiate (Resources.Load("Prefabs/grenades_3"), transform.position + transform.rotation * (new Vector3(1,1,0)),UnityEngine.Random.rotation);
			grenadeObj.GetComponent<BurnGrenade>().damage = setting.weaponConfiguration.burnGrenade.damage;
			grenadeObj.SetActive(true);
			GameObject weaponObject = GameObject.Find("FPS Weapons");
			if(weaponObject == null) {
				Debug.LogError("cannot find weaponObject");
			}
			Vector3 orignalF = new Vector3(0,300,2000);
			float a = orignalF.y * 0.001f;
			float c = Mathf.Pow(0.01f * orignalF.y, 2);
			float v = Mathf.Sqrt(c + THROW_ZOMBIE_TARGET_ANGLE * (5 + weaponObject.transform.position.y)) / 10f;
			orignalF.x = -1 / (a + v) / 0.02f;
			Vector3 forceV = weaponObject.transform.rotation * orignalF;
			Debug.Log("orignalF :" + orignalF.x + " " + (a + v));
			grenadeObj.rigidbody.AddForce(forceV);
		}
	}
	
	/// <summary>
	/// Heals healthRecoverPoint; the default of 100 refills a 100 point bar from any level above
	/// zero.
	/// </summary>
	public void healthRecover() {
		if((Time.time - lastUseItemTime) < 0.5f) {
			return;
		}
		if(setting.GetPackItem(setting.weaponConfiguration.healthRecover.id) != null 
			&& setting.GetPackItem(setting.weaponConfiguration.healthRecover.id).num > 0) {
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				audioSource.PlayOneShot(addHpAudio);
			}
			lastUseItemTime = Time.time;
			HealPlayer(healthRecoverPoint);
			setting.GetPackItem(setting.weaponConfiguration.healthRecover.id).num --;
			setting.save();
		}
	}
	
	public void timeFreeze() {
		if((Time.time - lastUseItemTime) < 0.5f) {
			return;
		}
		//use this ability
		if(lockUserBehaviour) {
			return;
		}
		// A zombieMotionSpeed below 1 means a freeze is running, so another freeze can't be used
		// until it ends.
		if(setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id) != null 
			&& setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id).num > 0
			&& zombieMotionSpeed >= 1)
		{
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				audioSource.PlayOneShot(timeFreezeAudio);
			}
			lastUseItemTime = Time.time;
			// Zombies drop to 40% speed, and the handler passes the new value to them at once.
			zombieMotionSpeed = 0.4f;
			StartCoroutine(recoverZombieMotionSpeed());
			if(updatezombieMotionSpeedHandle != null) {
				updatezombieMotionSpeedHandle();
			}
			setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id).num --;
			setting.save();
		}
	}
	
	public void useHeadLargen() {
		if((Time.time - lastUseItemTime) < 0.5f) {
			return;
		}
		//use this ability
		if(lockUserBehaviour) {
			return;
		}
		if(setting.GetPackItem(setting.weaponConfiguration.headLargen.id) != null 
			&& setting.GetPackItem(setting.weaponConfiguration.headLargen.id).num > 0) {
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				audioSource.PlayOneShot(headLargenAudio);
			}
			lastUseItemTime = Time.time;
			// A second use during the effect restarts the timer, so it lasts its full time.
			StopCoroutine("recoverZombieHeadLarger");
			StartCoroutine("recoverZombieHeadLarger");
			isHeadLarge = true;
			setting.GetPackItem(setting.weaponConfiguration.headLargen.id).num --;
			setting.save();
		}
	}
	
	public void throwSelfDestructTarget() {
	}
	
	/// <summary>
	/// Restores full zombie speed after timeFreezeDuration seconds and notifies the zombies again.
	/// </summary>
	IEnumerator recoverZombieMotionSpeed() {
		yield return new WaitForSeconds(timeFreezeDuration);
		zombieMotionSpeed = 1;
		if(updatezombieMotionSpeedHandle != null) {
			updatezombieMotionSpeedHandle();
		}
	}
	
	/// <summary>
	/// Started and stopped by name in useHeadLargen, so a new use can cancel the running timer.
	/// </summary>
	IEnumerator recoverZombieHeadLarger() {
		yield return new WaitForSeconds(headLargenTime);
		isHeadLarge = false;
	}
	
	/// <summary>
	/// Probes straight ahead on the horizontal plane and returns the first World Collision hit
	/// within 8 units, or else the point 8 units along the flattened forward direction.
	/// </summary>
	private Vector3 findEmptyPosition() {
		
		float distance = THROW_ZOMBIE_TARGET_START_DISTANCE;
		FPSPlayer player = transform.GetComponentInChildren<FPSPlayer>();
		Vector3 forward = player.transform.rotation * new Vector3(0,0,1);
		forward.y = 0;
		Debug.Log("director:" + forward);
		Ray ray = new Ray(player.transform.position, forward);
		RaycastHit hit;
		
		Vector3 result;
		if (Physics.Raycast(ray, out hit, distance, 1 << LayerMask.NameToLayer("World Collision"))) {
			result = hit.point;
			Debug.Log("HERE11111");
		} else {
			result = player.transform.position + forward * THROW_ZOMBIE_TARGET_START_DISTANCE;
			Debug.Log("HERE22222");
		}
		return result;
	}
	
	/// <summary>
	/// The 2D position holds world x and z; returns true when any zombie lies within 0.5 units on
	/// both axes.
	/// </summary>
	private bool isPositionInZombieRange(Vector2 position) {
		float threshold = 0.5f;
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
		Debug.Log("Checking zombies:" + zombies.Length);
		List<GameObject> zombieList = new List<GameObject>(zombies);
		List<GameObject> removeList = new List<GameObject>();
		foreach(GameObject zombie in zombieList) {
			if(Mathf.Abs(zombie.transform.position.x - position.x) <= threshold 
				&& Mathf.Abs(zombie.transform.position.z - position.y) <= threshold) {
				
			} else {
				removeList.Add(zombie);
			}
		}
		foreach(GameObject removeObj in removeList) {
			zombieList.Remove(removeObj);
		}
		if(zombieList.Count > 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Clears the attract target and invokes updateZombieTargetHandle so subscribers can react.
	/// </summary>
	public void OnZombieAttractTargetDie() {
		zombieAttractTarget = null;
		if(updateZombieTargetHandle != null) {
			updateZombieTargetHandle();
		}
	}
	
	/// <summary>
	/// A dead player is not revived, and healing is capped at the maximum: 80 plus 100 gives 100.
	/// </summary>
	public void HealPlayer(float healAmt) {
		if(hitPoints <= 0) {
			return;
		}
		if((hitPoints + healAmt) > maximumHitPoints) {
			hitPoints = maximumHitPoints;
		} else {
			hitPoints += healAmt;
		}
		OnUpdateHP(hitPoints/maximumHitPoints,proofPoints/maxmumProofPoints);
		// The heartbeat loops below 30% health and stops otherwise, including at zero.
		if(hitPoints / maximumHitPoints < 0.3f && hitPoints > 0) {
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				heartSource.Play();	
			}
		} else {
			heartSource.Stop();
		}
	}
	
	/// <summary>
	/// Left and right hits go to ApplyDamageV2, which differs from ApplyDamage in its punch
	/// direction and in not calling ShowBit.
	/// </summary>
	public void ApplyDamageFromLeft(Damage d) {
		ApplyDamageV2(d, true);
	}
	
	public void ApplyDamageFromRight(Damage d) {
		ApplyDamageV2(d, false);
	}
	
	/// <summary>
	/// Hits on a dead player are ignored, so Die runs once per death.
	/// </summary>
	public void ApplyDamage(Damage d) {
		float damage = d.damage;													//just damage
		if(hitPoints <= 0) {
			return;
		}
		// Only components have a position; for zombies the body position is used, and the
		// indicator shows only when the source is outside the front cone.
		if(d.target != null && d.target is Component) {
			if(d.target is FSMZombieAI) {
				checkDamageSource(((FSMZombieAI)d.target).bodyPosition());
			} else {
				checkDamageSource(((Component)d.target).transform.position);
			}
			if(d.target is FSMDogAI || d.target is FSMFlyZombieAI) {
				ShowBit();
			}
		}
		
		int kickUpAmt = 0;
		int kickSideAmt = 0;
		
		//the bullet proof absorbs the damage first
		if(proofPoints > 0) {
			// While armour is above zero it takes the whole hit and any overflow is lost: 10
			// armour and 25 damage leave 0 armour and health unchanged.
			proofPoints -= damage;
			if(proofPoints < 0) {
				proofPoints = 0;
			}
		} else {
			hitPoints-=damage;
		}
		damageHasReceived += damage;
		//update the health bar
		OnHurt((int)(hitPoints / maximumHitPoints * 100));
		
		//play a pain sound
		if(Time.time > gotHitTimer && painBig && painLittle)
		{		
			// The heavy pain sound plays under 40 health or for a hit over 30; both clips must be
			// assigned for any pain sound to play.
			if(hitPoints < 40 || damage > 30)
			{
				if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
					AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);
				}
			}
			else
			{
				if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
					AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);
				}
			}

			// The next pain sound is allowed 0.5 to 0.75 seconds later, so rapid hits don't stack
			// sounds.
			gotHitTimer = Time.time + UnityEngine.Random.Range(.5f, .75f);
			
		}
		
		// Any non-zero kick is pushed out to a size of at least 50, so a punch is never a tiny
		// twitch; zero stays zero.
		kickUpAmt = UnityEngine.Random.Range(100, -100);
		if(kickUpAmt < 50 && kickUpAmt > 0) {
			kickUpAmt = 50;
		}
		if(kickUpAmt < 0 && kickUpAmt > -50) {
			kickUpAmt = -50;
		}
		
		kickSideAmt = UnityEngine.Random.Range(70, -70);
		if(kickSideAmt < 50 && kickSideAmt > 0) {
			kickSideAmt = 50;
		}
		if(kickSideAmt < 0 && kickSideAmt > -50) {
			kickSideAmt = -50;
		}
		// Turns only 8% of the way to the punch rotation over 0.2 seconds, giving a small jolt
		// rather than the full offset.
		Quaternion punchRot = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(kickUpAmt, kickSideAmt, 0));
		iTween.RotateTo(Camera.main.gameObject,iTween.Hash("rotation",Quaternion.Slerp(Camera.main.transform.localRotation,
				punchRot,0.08f).eulerAngles,"islocal",true,"time", 0.2f, "easetype", iTween.EaseType.easeOutQuint));
		
		//if the player's health is zero or less, end the game
		if(hitPoints <= 0) 
		{				
			//end the game
			Die();
		}
		
		// Still runs after Die, so the bar shows the final value.
		OnUpdateHP(hitPoints/maximumHitPoints,proofPoints/maxmumProofPoints);
		if(hitPoints / maximumHitPoints < 0.3f && hitPoints > 0) {
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				heartSource.Play();	
			}
		} else {
			heartSource.Stop();
		}
	}

	/// <summary>
	/// Same flow as ApplyDamage, but the punch direction follows the side of the attack.
	/// </summary>
	public void ApplyDamageV2(Damage d, bool isLeftAttack) {
		float damage = d.damage;													//just damage
		if(hitPoints <= 0) {
			return;
		}
		if(d.target != null && d.target is Component) {
			if(d.target is FSMZombieAI) {
				checkDamageSource(((FSMZombieAI)d.target).bodyPosition());
			} else {
				checkDamageSource(((Component)d.target).transform.position);
			}
		}
		
		int kickUpAmt = 0;
		int kickSideAmt = 0;
		
		//the bullet proof absorbs the damage first
		if(proofPoints > 0) {
			proofPoints -= damage;
			if(proofPoints < 0) {
				proofPoints = 0;
			}
		} else {
			hitPoints-=damage;
		}
		damageHasReceived += damage;
		//update the health bar
		OnHurt((int)(hitPoints / maximumHitPoints * 100));
	
		//play a pain sound
		if(Time.time > gotHitTimer && painBig && painLittle)
		{		
			if(hitPoints < 40 || damage > 30)
			{
				if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
					AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);
				}
			}
			else
			{
				if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
					AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);
				}
			}

			gotHitTimer = Time.time + UnityEngine.Random.Range(.5f, .75f);
		}
		
		kickUpAmt = UnityEngine.Random.Range(100, -100);
		if(kickUpAmt < 50 && kickUpAmt > 0) {
			kickUpAmt = 50;
		}
		if(kickUpAmt < 0 && kickUpAmt > -50) {
			kickUpAmt = -50;
		}
		
		kickSideAmt = UnityEngine.Random.Range(70, -70);
		if(kickSideAmt < 50 && kickSideAmt > 0) {
			kickSideAmt = 50;
		}
		if(kickSideAmt < 0 && kickSideAmt > -50) {
			kickSideAmt = -50;
		}
		
		// Replaces the random kick: a right attack uses a side value from 50 to 70 and a left one
		// from -50 to -70, each with an upward value from 0 to -50.
		if(!isLeftAttack) {
			kickUpAmt = UnityEngine.Random.Range(0, -50);
			kickSideAmt = UnityEngine.Random.Range(70, 50);
		} else {
			kickUpAmt = UnityEngine.Random.Range(0, -50);
			kickSideAmt = UnityEngine.Random.Range(-70, -50);
		}
		
		Quaternion punchRot = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(kickUpAmt, kickSideAmt, 0));
		iTween.RotateTo(Camera.main.gameObject,iTween.Hash("rotation",Quaternion.Slerp(Camera.main.transform.localRotation,
				punchRot,0.08f).eulerAngles,"islocal",true,"time", 0.2f, "easetype", iTween.EaseType.easeOutQuint));

		//if the player's health is zero or less, end the game
		if(hitPoints <= 0) 
		{				
			//end the game
			Die();
		}
		
		OnUpdateHP(hitPoints/maximumHitPoints,proofPoints/maxmumProofPoints);
		if(hitPoints / maximumHitPoints < 0.3f && hitPoints > 0) {
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				heartSource.Play();	
			}
		} else {
			heartSource.Stop();
		}
	}
	
	public void OnUpdateHP(float healthRate,float proofRate) {
		endlessSniperUIManager.OnUpdateHp(healthRate,proofRate);
	}
	
	/// <summary>
	/// Converts the source into camera space and folds its pitch and yaw off forward into 0 to 180;
	/// only when either exceeds 20 degrees does it send a screen angle to the hurt indicator.
	/// </summary>
	private void checkDamageSource(Vector3 v) {
		Vector3 localPosition = Camera.main.transform.InverseTransformDirection(
			v - Camera.main.transform.position);
		Vector3 euler = Quaternion.FromToRotation(localPosition, new Vector3(0,0,1)).eulerAngles;
		if(euler.x > 180) {
			euler.x = 360 - euler.x;
		}
		if(euler.y > 180) {
			euler.y = 360 - euler.y;
		}
		if(euler.x > THROW_ZOMBIE_TARGET_ANGLE || euler.y > THROW_ZOMBIE_TARGET_ANGLE) {
			Quaternion dirRotation = Quaternion.FromToRotation(localPosition, new Vector3(1,0,0));
			// Measured on the screen plane from the left: a source to the right gives 180, above
			// gives 90 and left gives 0, while a source below mirrors to 270.
			float angle = Vector3.Angle(Vector3.left, new Vector3(localPosition.x, localPosition.y, 0));
			if(localPosition.y < 0) {
				angle = 360f - angle;
			}
			// The result is 90 minus that angle: above gives 0, left 90, right -90 and below -180.
			angle -= 90;
			angle = 0 - angle;
			Debug.Log("checkDamageSource:" + localPosition );
			GotHurt(angle);
		}
		Debug.DrawLine(v, Camera.main.transform.position, Color.blue, 3);
	}
	
	public void GotHurt(float angle) {
		endlessSniperUIManager.GotHurt(angle);
	}
	
	public void OnHurt(int hp) {
		endlessSniperUIManager.OnHurt(hp);
	}
	
	/// <summary>
	/// Plays the death sound and sends OnMissionFailed to the Story object. It then disables every
	/// behaviour on this object and its children except iTween, so the death tweens still run,
	/// starts the fall animation and hides the HUD.
	/// </summary>
	private void Die() {
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
			AudioSource.PlayClipAtPoint(die, Camera.main.transform.position);
		}
		GameObject fsObj = (GameObject) Instantiate(levelLoadFadeObj);
		
		GameObject.Find("Story").SendMessage("OnMissionFailed");
		
		Component[] behaviours = transform.gameObject.GetComponentsInChildren<MonoBehaviour>();
		foreach (Component behaviour in behaviours)
		{
			MonoBehaviour mc = behaviour as MonoBehaviour;
			if(mc && !(behaviour is iTween)) { 
				mc.enabled = false;
			}
		}
		
		StartCoroutine(playDieAnime());
		
		endlessSniperUIManager.hideEndlessSniper();
	}
	
	private IEnumerator playDieAnime() {
		
		int painKickUpAmt = UnityEngine.Random.Range(100, -100);
		if(painKickUpAmt < 50 && painKickUpAmt > 0) {
			painKickUpAmt = 50;
		}
		if(painKickUpAmt < 0 && painKickUpAmt > -50) {
			painKickUpAmt = -50;
		}
		
		int painKickSideAmt = UnityEngine.Random.Range(100, -100);
		if(painKickSideAmt < 50 && painKickSideAmt > 0) {
			painKickSideAmt = 50;
		}
		if(painKickSideAmt < 0 && painKickSideAmt > -50) {
			painKickSideAmt = -50;
		}
		
		Quaternion painPunchRot = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));
		// After half a second the camera sinks 1.5 units and slides 1.5 units to a random side
		// over 1.5 seconds; half a second later it rolls 100 degrees toward that side.
		yield return new WaitForSeconds(0.5f);
		float sign = UnityEngine.Random.Range(0,2) != 0 ? 1 : -1;
	    iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position",Camera.main.transform.position + new Vector3(0,-1.5f, 1.5f * sign),"time",1.5f,"easetype", iTween.EaseType.easeInQuad));
		yield return new WaitForSeconds(0.5f);
		iTween.RotateTo(Camera.main.gameObject,iTween.Hash("rotation",new Vector3(-40, 0, 100 * sign),"islocal",true,"time", 1f, "easetype", iTween.EaseType.easeInQuad));
		
		Debug.Log("Die Anime:" + Camera.main.gameObject.name);
	}
	
	/*
	 * Ammo Pack
	 */
	public void OnUpdateAmmo(int ammo,int max,bool isInfinity,bool hasGoldenClip) {
		endlessSniperUIManager.OnUpdateAmmo(ammo,max,isInfinity,hasGoldenClip);
	}
	
	public void SplashBlood() {
		endlessSniperUIManager.GetComponent<SplashBloodController>().SplashBlood();
	}
	
	public void OnStartReloading(float time) {
	}
	
	private void playFailSound() {
		// Fades the music to 0 over 0.5 seconds, but only if it is audible.
		if(musicSource.volume > 0) {
			iTween.AudioTo(musicSource.gameObject,0,1,0.5f);
		}
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
			missionEffectSource.PlayOneShot(Resources.Load("audio/fail",typeof(AudioClip)) as AudioClip);
		}
	}
	
	public void updateMusicState() {
		if(GameSetting.GetInstance().playerConfiguration.isMusicOn) {
			// Plays only when stopped, so turning the setting on doesn't restart a clip that is
			// already playing.
			if(!musicSource.isPlaying) {
				musicSource.Play();	
			}
		} else {
			musicSource.Stop();
		}
	}
	
	public void changeToNonScopeMode() {
		TweenFOV.Begin(Camera.main.gameObject,0.3f,nonScopeFV);
		endlessSniperCameraKickBack.fov = nonScopeFV;
		if(endlessSniperCameraController != null) {
			endlessSniperCameraController.fvRate = 0;
		}
	}
	
	/// <summary>
	/// Tweens back over 0.3 seconds to the zoom last set by OnUpdateFV; changeToNonScopeMode
	/// instead tweens to nonScopeFV and zeroes the camera's zoom rate.
	/// </summary>
	public void changeToScopeMode() {
		float fv = Mathf.Lerp(currentEndlessSniperWeaponBehavior.minFV, currentEndlessSniperWeaponBehavior.maxFV, currentFv);
		TweenFOV.Begin(Camera.main.gameObject,0.3f,fv);
		endlessSniperCameraKickBack.fov = fv;
		if(endlessSniperCameraController != null) {
			endlessSniperCameraController.fvRate = currentFv;
		}
	}
	
	public void OnUpdateWave(int wave) {
		endlessSniperUIManager.updateWave(wave);
	}
	
	public void ShowBit() {
		endlessSniperUIManager.ShowBit();
	}
	
	/*
	 * Evaluation system
	 */
	public int getDamageReceiveRate() {
		// Damage taken as a truncated percentage of health plus starting armour: 150 damage with
		// 100 health and 50 armour gives 100, and a final hit that overshoots can push it past
		// 100.
		return (int)((damageHasReceived / (maximumHitPoints + currentMaxmumProofPoints)) * 100);
	}
	
	public void ShowFailEffect() {
	}
	
	/*
	 * Show Mark
	 */
	public Vector3[] zombieEularOutFOV() {
		// Returns null as soon as any live zombie's yaw from the camera forward lies within
		// fieldOfView - 5 degrees of centre; otherwise returns every live zombie's rotation sorted
		// by yaw. With a view of 60, a yaw under 55 or over 305 ends the call with null.
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
		List<GameObject> zombieList = new List<GameObject>(zombies);
		List<Vector3> outFovlist = new List<Vector3>();
		foreach(GameObject zombie in zombieList) {
			// Every object tagged Zombie must carry FSMZombieAI.
			if(!zombie.GetComponent<FSMZombieAI>().isLive) {
				continue;
			}
			Quaternion rotation = Quaternion.FromToRotation(zombie.transform.position - Camera.main.transform.position,Camera.main.transform.rotation * new Vector3(0,0,1) );
			if(rotation.eulerAngles.y < Camera.main.fieldOfView - 5 || rotation.eulerAngles.y > 360 - Camera.main.fieldOfView + 5) {
				return null;
			}
			outFovlist.Add(rotation.eulerAngles);
		}
		outFovlist.Sort(compareVector3);
		return outFovlist.ToArray();
	}
	
	public static int compareVector3(Vector3 v1,Vector3 v2) {
		return v1.y.CompareTo(v2.y);
	}
	
	public float goldRate() {
		return 1f;
	}
	
	/*
	 * Head shoot
	 */
	
	public void addHeadShot(int gold) {
		// Shows the head-shot reward on the HUD, and the state machine counts the head shot and
		// credits the same cash.
		endlessSniperUIManager.ShowHeadShot(gold);
		endlessSniperSFSM.addHeadShot(gold);
	}
}
