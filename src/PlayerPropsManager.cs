/*
 * Runs the player's consumable items and passes game events on to the UI, weapons and audio. Each
 * item method follows the same gate: a 0.5-second cooldown on lastUseItemTime, usually the
 * lockUserBehaviour flag, and a pack-item count from GameSetting. When the gate passes, the method
 * applies the effect, decrements the count and saves. State the zombies read (motion speed, head
 * size rate, the single attract target) lives in properties, and Action callbacks fire when the
 * speed or the target changes. Coroutines undo the timed effects, while the remaining methods
 * forward calls to SnipUIManager, PlayerWeapons, FPSPlayer and SmoothMouseLook and handle pause
 * and music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PlayerPropsManager : MonoBehaviour,IPlayerState
	,IZombieEnvironment
{
	/// <summary>
	/// Multiplied by (5 + weapon height) under a square root in the untargeted throw formula that
	/// all three grenade methods share.
	/// </summary>
	private const float  THROW_ZOMBIE_TARGET_ANGLE = 20;
	/// <summary>
	/// Length of the horizontal ray cast by findEmptyPosition, and the distance used when that ray
	/// hits nothing.
	/// </summary>
	private const float THROW_ZOMBIE_TARGET_START_DISTANCE = 8f;
	
	/// <summary>
	/// While true, Update grows headLargenRate toward 1.7; recoverZombieHeadLarger clears it once
	/// the timer ends.
	/// </summary>
	public bool isHeadLarge;
	private GameSetting setting;
	private FPSPlayer player;
	/// <summary>
	/// Invoked on every assignment to lockUserBehaviour, even when the value does not change.
	/// </summary>
	public System.Action lockUserBehaviourHandle;
	public ScoreViewController scoreViewController;
	/// <summary>
	/// Time.time of the last accepted item use; every item method refuses a new use within 0.5 s of
	/// it. Time.time stops while paused, so the cooldown does not run out during a pause.
	/// </summary>
	public float lastUseItemTime;
	/// <summary>
	/// Resets the item effects to neutral: speed 1, rate 1, no lock. The first updateMusicState
	/// call may start or stop the source before the random clip is chosen; the second plays the
	/// chosen clip if music is on and the source is idle.
	/// </summary>
	void Start()
	{
		zombieMotionSpeed = 1f;
		setting = GameSetting.GetInstance ();
		headLargenRate = 1;
		isHeadLarge = false;
		lockUserBehaviour = false;
		this.player = this.transform.GetComponentInChildren<FPSPlayer> ();
		lastUseItemTime = 0;

		//播放背景音乐

		this.updateMusicState ();
		// With int arguments Random.Range excludes the upper bound, so any index from 0 to
		// Length-1 can be picked.
		musicSource.clip = scenMusic[Random.Range(0,scenMusic.Length)];
		this.updateMusicState ();

	}

	
	private bool _lockUserBehaviour;
	public  bool lockUserBehaviour {
		get {
			return _lockUserBehaviour;
		}
		set {
			_lockUserBehaviour = value;

			if (lockUserBehaviourHandle != null) {
				lockUserBehaviourHandle ();
			}///通知锁住角色状态


		}
	}

	public bool showLuckAmmo {
		get {
			return playerWeapons.showLuckAmmo;
		}
	}
	
	/// <summary>
	/// MoveTowards at 1 unit per second, so going from 1 to 1.7 takes 0.7 s, and going back after
	/// isHeadLarge clears takes the same.
	/// </summary>
	void Update(){
		if(isHeadLarge){
			headLargenRate = Mathf.MoveTowards(headLargenRate,1.7f,Time.deltaTime*1f);
		}

		else if(headLargenRate != 1){
			headLargenRate = Mathf.MoveTowards(headLargenRate,1,Time.deltaTime*1f);
		}

		// Setting this flag from the inspector triggers ShowSuccessEffect once on the next frame,
		// then resets it.
		if(debugSuccess){
			this.ShowSuccessEffect();
			debugSuccess = false;
		}
	}
	//扔手榴弹
	public void throwNormalGrenade(){
		if (Time.time - lastUseItemTime < 0.5f ) {
			return ;
		}

		if (lockUserBehaviour) {
			return;
		}

		GameSetting setting = GameSetting.GetInstance ();

		//判断是否有手雷
		if (setting.GetPackItem (setting.weaponConfiguration.normalGrenade.id)==null
		    || setting.GetPackItem (setting.weaponConfiguration.normalGrenade.id).num <= 0) {

			return ;
		}

		lastUseItemTime = Time.time;

		setting.GetPackItem (setting.weaponConfiguration.normalGrenade.id).num--;
		setting.save ();
		GameObject grenade = (GameObject)Instantiate (Resources.Load ("Prefabs/grenades_1"), player.transform.position + player.transform.rotation*(new Vector3 (1, 1, 0)),
		                                              Random.rotation);
		grenade.GetComponent<Grenade>().damage = setting.weaponConfiguration.normalGrenade.damage;
		grenade.SetActive (true);
		GameObject weaponObject = GameObject.Find ("FPS Weapons");
		if (weaponObject == null) {
			Debug.LogError ("cannot find weaponObject");
		}

		// Ray along the weapon's forward axis, throwRange long, that only hits the Zombie layer; a
		// hit gives an aimed throw, a miss a fixed arc.
		Ray r = new Ray (weaponObject.transform.position, weaponObject.transform.rotation * new Vector3 (0, 0, Grenade.throwRange));
		
		Debug.DrawRay (weaponObject.transform.position, weaponObject.transform.rotation * new Vector3 (0, 0, Grenade.throwRange), Color.blue, 5);

		RaycastHit hitInfo;
		if (Physics.Raycast (r, out hitInfo, Grenade.throwRange, 1 << (LayerMask.NameToLayer ("Zombie")))) {
			Vector3 grenadePos = grenade.transform.position;
			Vector3 zombiePos = hitInfo.collider.gameObject.transform.position;
			float t=0.5f;
			// Aimed throw: each horizontal force grows with the distance to the zombie, and the
			// vertical force is a fixed lift minus the height gap. With t=0.5, a zombie 4 units
			// further along x gives Vx = 4*150/0.5 = 1200, and a grenade 1 unit above it gives Vy
			// = 400 - 300 = 100.
			float Vx=(grenadePos.x-zombiePos.x)*(-1)*150/t;
			float Vz=(grenadePos.z-zombiePos.z)*(-1)*150/t;
			float Vy=(800 * t-(grenadePos.y-zombiePos.y)*150/t);
			grenade.rigidbody.AddForceAtPosition(new Vector3(Vx,Vy,Vz),grenadePos);
		} else {
			//设置普通手雷力度
			float maxForceY = 30;
			float maxForceZ = 2000;
			Vector3 force = new Vector3(
				0,
				maxForceY,
				maxForceZ);
			// Untargeted throw: force.x is derived from V. With force.y=30 and the weapon at
			// height 0: a=0.03, y=0.09, V = 0.03 + sqrt(100.09)/10 ≈ 1.030, so force.x ≈
			// -1/1.030/0.02 ≈ -48.5. The force is then rotated into the weapon's frame, so local z
			// points forward.
			float a = force.y * 0.001f;
			float y = Mathf.Pow(0.01f * force.y, 2);
			Vector3 weaponPosition = weaponObject.transform.position;
			float V = a + Mathf.Sqrt(y + THROW_ZOMBIE_TARGET_ANGLE* (5+weaponPosition.y)) / 10.0f;
			force.x = -1 / V / 0.02f;
			Vector3 newForce = weaponObject.transform.rotation *force;
			
			Debug.Log("orignalF :"+force.x+ " " +  V);

			grenade.rigidbody.AddForce(newForce);
		}
	}
	
	/// <summary>
	/// Like the normal grenade, refused while lockUserBehaviour is set. Its damage is taken from
	/// highGrenade's configuration.
	/// </summary>
	public void throwHighGrenade(){
		if (Time.time - lastUseItemTime < 0.5f ) {
			return ;
		}

		if (lockUserBehaviour) {
			return;
		}
		//判断是否有手雷
		if (setting.GetPackItem (setting.weaponConfiguration.highGrenade.id)==null
		    || setting.GetPackItem (setting.weaponConfiguration.highGrenade.id).num <= 0) {
			return;
		}
		lastUseItemTime = Time.time;


		setting.GetPackItem (setting.weaponConfiguration.highGrenade.id).num--;
		setting.save ();
		GameObject grenade = (GameObject)Instantiate (Resources.Load ("Prefabs/grenades_2"), player.transform.position + player.transform.rotation*(new Vector3 (1, 1, 0)),
		                                              Random.rotation);
		grenade.GetComponent<HighGrenade>().damage = setting.weaponConfiguration.highGrenade.damage;
		grenade.SetActive (true);
		GameObject weaponObject = GameObject.Find ("FPS Weapons");
		if (weaponObject == null) {
			Debug.LogError ("cannot find weaponObject");
		}
		
		Ray r = new Ray (weaponObject.transform.position, weaponObject.transform.rotation * new Vector3 (0, 0, Grenade.throwRange));
		
		RaycastHit hitInfo;
		if (Physics.Raycast (r, out hitInfo, Grenade.throwRange, 1 << (LayerMask.NameToLayer ("Zombie")))) {
			
			Vector3 grenadePos = grenade.transform.position;
			Vector3 zombiePos = hitInfo.collider.gameObject.transform.position;
			float t=0.5f;
			// Same aimed formula as the normal grenade, with 100 in place of 150 and 500 in place
			// of 800. A 4-unit x gap gives Vx = 800, and a grenade 1 unit above gives Vy = 250 -
			// 200 = 50.
			float Vx=(grenadePos.x-zombiePos.x)*(-1)*100/t;
			float Vz=(grenadePos.z-zombiePos.z)*(-1)*100/t;
			float Vy=(500 * t-(grenadePos.y-zombiePos.y)*100/t);
			grenade.rigidbody.AddForceAtPosition(new Vector3(Vx,Vy,Vz),grenadePos);
		} else {

			//设置起爆手雷力度
			float maxForceY = 300;
			float maxForceZ = 2000;
			Vector3 force = new Vector3(
				0,
				maxForceY,
				maxForceZ);
			// With force.y=300 and the weapon at height 0: a=0.3, y=9, V = 0.3 + sqrt(109)/10 ≈
			// 1.344, force.x ≈ -37.2. This gives more lift and less sideways push than the normal
			// grenade.
			float a = force.y * 0.001f;
			float y = Mathf.Pow(0.01f * force.y, 2);
			Vector3 weaponPosition = weaponObject.transform.position;
			float V = a + Mathf.Sqrt(y + THROW_ZOMBIE_TARGET_ANGLE* (5+weaponPosition.y)) / 10.0f;
			force.x = -1 / V / 0.02f;
			Vector3 newForce = weaponObject.transform.rotation *force;
			
			Debug.Log("orignalF :"+force.x+ " " +  V);
			grenade.rigidbody.AddForce(newForce);
		}
	}

	/// <summary>
	/// This path also stops at the lockUserBehaviour check. The damage comes from burnGrenade's
	/// configuration.
	/// </summary>
	public void throwBurnGrenade(){
		if (Time.time - lastUseItemTime < 0.5f ) {
			return ;
		}

		if (lockUserBehaviour) {
			return;
		}
		//判断是否有手雷
		if (setting.GetPackItem (setting.weaponConfiguration.burnGrenade.id)==null
		    || setting.GetPackItem (setting.weaponConfiguration.burnGrenade.id).num <= 0) {
			return ;
		}
		
		lastUseItemTime = Time.time;

		setting.GetPackItem (setting.weaponConfiguration.burnGrenade.id).num--;
		setting.save ();
		// Uses the grenades_3 prefab and sets damage on its BurnGrenade component; the aimed and
		// untargeted forces match the high grenade's exactly.
		GameObject grenade = (GameObject)Instantiate (Resources.Load ("Prefabs/grenades_3"), player.transform.position + player.transform.rotation*(new Vector3 (1, 1, 0)),
		                                              Random.rotation);
		grenade.GetComponent<BurnGrenade>().damage = setting.weaponConfiguration.burnGrenade.damage;
		grenade.SetActive (true);
		GameObject weaponObject = GameObject.Find ("FPS Weapons");
		if (weaponObject == null) {
			Debug.LogError ("cannot find weaponObject");
		}
		
		Ray r = new Ray (weaponObject.transform.position, weaponObject.transform.rotation * new Vector3 (0, 0, Grenade.throwRange));
		
		RaycastHit hitInfo;
		if (Physics.Raycast (r, out hitInfo, Grenade.throwRange, 1 << (LayerMask.NameToLayer ("Zombie")))) {
			Vector3 grenadePos = grenade.transform.position;
			Vector3 zombiePos = hitInfo.collider.gameObject.transform.position;
			float t=0.5f;
			float Vx=(grenadePos.x-zombiePos.x)*(-1)*100/t;
			float Vz=(grenadePos.z-zombiePos.z)*(-1)*100/t;
			float Vy=(500 * t-(grenadePos.y-zombiePos.y)*100/t);
			
			grenade.rigidbody.AddForceAtPosition(new Vector3(Vx,Vy,Vz),grenadePos);
		} else {
			float maxForceY = 300;
			float maxForceZ = 2000;
			Vector3 force = new Vector3(
				0,
				maxForceY,
				maxForceZ);
			float a = force.y * 0.001f;
			float y = Mathf.Pow(0.01f * force.y, 2);
			Vector3 weaponPosition = weaponObject.transform.position;
			float V = a + Mathf.Sqrt(y + THROW_ZOMBIE_TARGET_ANGLE* (5+weaponPosition.y)) / 10.0f;
			force.x = -1 / V / 0.02f;
			Vector3 newForce = weaponObject.transform.rotation *force;
			
			Debug.Log("orignalF :"+force.x+ " " +  V);
			grenade.rigidbody.AddForce(newForce);
		}
	}

	public AudioSource audioSource;
	public AudioClip addHpAudio;//添加血量音效
	
	public int healthRecoverPoint = 100;
	/// <summary>
	/// Has no lockUserBehaviour check, so healing still works while behaviour is locked. The sound
	/// plays after the stock check and before the decrement, and FPSPlayer is looked up again
	/// instead of using the field cached in Start.
	/// </summary>
	public void healthRecover(){

		//播放喝血音效
		if (Time.time - lastUseItemTime < 0.5f ) {
			return ;
		}

		//判断是否有道具
		if (setting.GetPackItem (setting.weaponConfiguration.healthRecover.id)==null
		    || setting.GetPackItem (setting.weaponConfiguration.healthRecover.id).num <= 0) {
			return;
		}
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			audioSource.PlayOneShot(addHpAudio);
		
		lastUseItemTime = Time.time;
		
		FPSPlayer player = this.transform.GetComponentInChildren<FPSPlayer> ();

		player.HealPlayer (healthRecoverPoint);
		
		setting.GetPackItem (setting.weaponConfiguration.healthRecover.id).num--;
		setting.save ();

	}

	public AudioClip timeFreezeAudio;//时间减速音效
	public float timeFreezeDuration = 10;
	public void timeFreeze(){
		if (Time.time - lastUseItemTime < 0.5f ) {
			return ;
		}

		if (lockUserBehaviour) {
			return ;
		}

		//判断是否有道具
		if (setting.GetPackItem (setting.weaponConfiguration.timeFreeze.id)==null
		    || setting.GetPackItem (setting.weaponConfiguration.timeFreeze.id).num <= 0) {
			return;
		}

		// A running freeze keeps the speed at 0.4, so a second use is refused until the coroutine
		// restores 1; a refused use does not consume the item.
		if (this.zombieMotionSpeed < 1) {
			return;
		}

		//播放时间减速音效
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			audioSource.PlayOneShot(timeFreezeAudio);
		
		lastUseItemTime = Time.time;
		// The 0.4 multiplier lasts timeFreezeDuration seconds; listeners are told now and again
		// when recoverZombieMotionSpeed restores 1.
		zombieMotionSpeed = 0.4f;
		StartCoroutine (recoverZombieMotionSpeed ());
		if (this.updatezombieMotionSpeedHandle != null) {
			updatezombieMotionSpeedHandle();
		}

		setting.GetPackItem (setting.weaponConfiguration.timeFreeze.id).num--;
		setting.save ();
	}

	public AudioClip headLargenAudio;//爆头增多音效
	public float headLargenTime = 10;

	public void useHeadLargen(){
		if (Time.time - lastUseItemTime < 0.5f ) {
			return ;
		}

		if (lockUserBehaviour) {
			return;
		}


		//判断是否有道具
		if (setting.GetPackItem (setting.weaponConfiguration.headLargen.id)==null
		    || setting.GetPackItem (setting.weaponConfiguration.headLargen.id).num <= 0) {
			return ;
		}

		//播放爆头变大音效
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			audioSource.PlayOneShot(headLargenAudio);
		
		lastUseItemTime = Time.time;
		// Each use restarts the timer, so a second use during the effect lasts its full time.
		StopCoroutine ("recoverZombieHeadLarger");
		// Starting by name lets StopCoroutine with the same name cancel the previous timer.
		StartCoroutine ("recoverZombieHeadLarger");
		isHeadLarge = true;

		setting.GetPackItem (setting.weaponConfiguration.headLargen.id).num--;
		setting.save ();

	}

	public AudioClip zombieAttractTargetAudio;//创建僵尸吸引物
	/// <summary>
	/// Only one attract target exists at a time, so throws are refused until
	/// OnZombieAttractTargetDie clears the property. Throws are also refused during the first
	/// second after the level loads.
	/// </summary>
	public void throwZombieAttracTarget(){
		if (Time.time - lastUseItemTime < 0.5f ) {
			return;
		}
		
		if(Time.timeSinceLevelLoad<1)
		{
			return ;
		}

		if (lockUserBehaviour) {	
			return;
		}

		if (this.zombieAttractTarget != null) {
			return ;	
		}

		//判断是否有道具
		if (setting.GetPackItem (setting.weaponConfiguration.zombieAttractTarget.id)==null
		    || setting.GetPackItem (setting.weaponConfiguration.zombieAttractTarget.id).num <= 0) {
	
			return ;
		}
		
		//播放设置僵尸吸引物音效
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			audioSource.PlayOneShot(zombieAttractTargetAudio);


		lastUseItemTime = Time.time;

		Vector3 position = findEmptyPosition ();
		
		Debug.Log ("Find throwZombieAttracTarget:" + position.x + " " + position.y);


		// Casts a ray straight down from the found point onto World Collision and lifts the target
		// 0.1 above the hit; if nothing lies below within throwRange, the point is used as is.
		Ray r = new Ray (position, new Vector3 (0, -1, 0));
		RaycastHit hit;

		if (Physics.Raycast (r, out hit, Grenade.throwRange, 1 << (LayerMask.NameToLayer ("World Collision")))) {
			position = hit.point + new Vector3(0,0.1f,0);
		} 


		Object zombieTargetPrefab = Resources.Load ("Prefabs/ZombieAttractTarget");
		// The rotation faces horizontally back toward this object's position.
		GameObject attractTarget = (GameObject)Object.Instantiate (zombieTargetPrefab,
		                                                 position, Quaternion.LookRotation (new Vector3 (-position.x + this.transform.position.x , 0,  -position.z + this.transform.position.z)));
		
		
		attractTarget.SetActive (true);
		this.zombieAttractTarget = attractTarget.GetComponent<ZombieAttractTarget> ();
		this.zombieAttractTarget.mPlayerPropsManager = this;
		if (updateZombieTargetHandle != null) {
			updateZombieTargetHandle ();
		}
		setting.GetPackItem (setting.weaponConfiguration.zombieAttractTarget.id).num--;
		setting.save ();

	}

	/// <summary>
	/// Shares the zombieAttractTarget slot with the attract target, so each blocks the other. No
	/// pack item is checked or consumed, and the lock is checked before the cooldown. The spawn
	/// height is set 0.3 below this object rather than found by a ground raycast.
	/// </summary>
	public void throwSelfDestructTarget(){
		if (lockUserBehaviour) {
			return;
		}

		if (Time.time - lastUseItemTime < 0.5f ) {		
			return;
		}

		if (this.zombieAttractTarget != null) {	
			return ;	
		}
		
		lastUseItemTime = Time.time;

		Vector3 position = findEmptyPosition ();
		
		Debug.Log ("Find SelfDestructTarget:" + position.x + " " + position.y);
		
		
		Vector3 spawnPosition = new Vector3 (position.x, this.transform.position.y - 0.3f, position.z);
		
		Object zombieTargetPrefab = Resources.Load ("Prefabs/SelfDestructTarget");
		GameObject selfDestructTarget = (GameObject)Object.Instantiate (zombieTargetPrefab,
		                                                 spawnPosition, Quaternion.LookRotation (new Vector3 (-spawnPosition.x + this.transform.position.x , 0,  -spawnPosition.z + this.transform.position.z)));
		
		
		selfDestructTarget.SetActive (true);
		this.zombieAttractTarget = selfDestructTarget.GetComponent<ZombieAttractTarget> ();
		this.zombieAttractTarget.mPlayerPropsManager = this;
		if (updateZombieTargetHandle != null) {
			updateZombieTargetHandle ();
		}
	}
	
	/// <summary>
	/// WaitForSeconds runs on scaled time, so pausing with timeScale 0 stretches the freeze.
	/// </summary>
	private IEnumerator recoverZombieMotionSpeed(){
		yield return new WaitForSeconds (timeFreezeDuration);
		zombieMotionSpeed = 1f;
		if (this.updatezombieMotionSpeedHandle != null) {
			updatezombieMotionSpeedHandle();
		}
	}
	
	private IEnumerator recoverZombieHeadLarger(){
		yield return new WaitForSeconds (headLargenTime);
		isHeadLarge = false;
	}

	/// <summary>
	/// Casts along the player's facing flattened to horizontal and returns the first World
	/// Collision hit within 8 units, or else a point along that direction. The direction is not
	/// renormalised after y is dropped, so the fallback distance shrinks with pitch: at 60 degrees
	/// the flat vector has length 0.5, putting the point 4 units away.
	/// </summary>
	private Vector3 findEmptyPosition ()
	{
		float throwDistance = THROW_ZOMBIE_TARGET_START_DISTANCE;

		FPSPlayer player = this.transform.GetComponentInChildren<FPSPlayer> ();
		
		Vector3 direction = player.transform.rotation * new Vector3 (0, 0, 1);
		direction.y = 0;
		Debug.Log ("director:" + direction);
		Ray r = new Ray (player.transform.position, direction);
		RaycastHit hit;

		Vector3 emptyPosition;

		if (Physics.Raycast (r, out hit, throwDistance, 1 << (LayerMask.NameToLayer ("World Collision")))) {
			emptyPosition = hit.point;
			Debug.Log("HERE11111");
		} else {
			emptyPosition = player.transform.position + direction*THROW_ZOMBIE_TARGET_START_DISTANCE;
			Debug.Log("HERE22222");
		}


		return emptyPosition;

	
	}

	
	/// <summary>
	/// position.x is compared with world x and position.y with world z. Returns true when any
	/// Zombie-tagged object lies in the 1-by-1 square centred on the point, that is, within 0.5 on
	/// both axes.
	/// </summary>
	private bool isPositionInZombieRange (Vector2 position)
	{
		
		float halfWidth = 0.5f;
		
		GameObject[] zombies = GameObject.FindGameObjectsWithTag ("Zombie");
		Debug.Log("Checking zombies:"+zombies.Length);
		List<GameObject> zombieList = new List<GameObject> (zombies);
		List<GameObject> zombiesOutOfRange = new List<GameObject> ();
		
		foreach (GameObject zombie in  zombieList) {
			if(Mathf.Abs(zombie.transform.position.x - position.x) <= halfWidth
			   && Mathf.Abs(zombie.transform.position.z - position.y) <= halfWidth )
			{
				continue;
			}
			
			
			zombiesOutOfRange.Add(zombie);
		}
		
		
		foreach (GameObject zombie in zombiesOutOfRange) {
			zombieList.Remove(zombie);
		}
		
		if (zombieList.Count > 0) {
			return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Invoked by timeFreeze and recoverZombieMotionSpeed whenever zombieMotionSpeed changes.
	/// </summary>
	public  System.Action updatezombieMotionSpeedHandle {
		get;
		set;
	}

	//道具接口
	public float headLargenRate {
		get;
		set;
	}

	#region IZombie implementation


	public System.Action updateZombieTargetHandle { //通知UI更新
		get;
		set;
	}

	public ZombieAttractTarget zombieAttractTarget { // 获取诱饵
		get;
		set;
	}

	[HideInInspector]
	public float zombieMotionSpeed {
		get;
		set;
	}

	[HideInInspector]
	public string enemyTag {
		get;
		set;
	}

	#endregion
	/// <summary>
	/// Always reports this object's position; assignments are ignored.
	/// </summary>
	public Vector3 position {
		get{ return this.transform.position; }
		set{ }
	}

	/// <summary>
	/// Clearing the target makes both target throw methods usable again, and the UI is notified.
	/// </summary>
	public void OnZombieAttractTargetDie(){ //诱饵死亡
		zombieAttractTarget = null;
		if (updateZombieTargetHandle != null) {
			updateZombieTargetHandle ();
		}
	}

	public SmoothMouseLook smoothMouseLook;
	public PlayerWeapons playerWeapons;

	public FPSPlayer fPSPlayer;
	public SnipUIManager snipUIManager;
	public bool continueLerpView = false;
	public bool debugSuccess = false;

	#region IPauseable implementation

	public void showMissionWords (string[] words)
	{
		snipUIManager.showMissionWords (words);
	}
	
	public void showWarningWord (string word)
	{
		snipUIManager.showWarningWord (word);
	}

	public void setHealthText(float hp){
	}


	/// <summary>
	/// A time scale of 0 also freezes Time.time and WaitForSeconds, so item cooldowns and timed
	/// effects hold until OnContinue. Music is muted through volume rather than stopped, so it
	/// resumes where it left off.
	/// </summary>
	public void OnPause ()
	{
		Debug.Log ("OnPause:" + Time.timeScale);
		Time.timeScale = 0;
				
		musicSource.volume = 0;
	}

	public void OnContinue ()
	{

		
		// Restores the fixed values 1 and 0.8, not the values held before the pause.
		Time.timeScale = 1;

		musicSource.volume = 0.8f;

	}


	//手机体感相关
	public void OnStartFire(){
		playerWeapons.OnStartFire ();
	}
	
	public void OnStopFire(){
		playerWeapons.OnStopFire ();
	}
	
	public void OnReload(){
		playerWeapons.OnReload ();
	}
	
	public void OnAim(){
		fPSPlayer.OnAim ();
	}
	
	public void OnSwipWeapon(){
		playerWeapons.OnSwapWeapon ();
	}
	
	public void OnUpdateHP(float healthRate,float proofRate){
		if (snipUIManager != null) {
			snipUIManager.OnUpdateHp(healthRate,proofRate);
		}
	}
	
	public void OnUpdateWeapon(string name){

		
		if (snipUIManager != null) {
			snipUIManager.OnUpdateWeapon(name);
		}
	}
	
	public void OnUpdateWeaponFireRate(float fireRate){
		Debug.Log ("updateWeaponFireRate:" + fireRate);
		

		if (snipUIManager != null) {
			snipUIManager.OnChangeFireRate (fireRate);
		}
	}
	
	public void OnUpdateAmmo(int ammo,int max,bool isInfinity,bool hasGoldenClip){
		if (snipUIManager != null) {
			snipUIManager.OnUpdateAmmo(ammo,max,isInfinity,hasGoldenClip);
		}
	}

	public void OnUpdateOil(float ammo,bool hasGoldenClip){
		if (snipUIManager != null) {
			snipUIManager.OnUpdateOil(ammo,hasGoldenClip);
		}
	}
	
	
	public void OnHurt(int hp){
		snipUIManager.OnHurt (hp);
	}
	
	public void SplashBlood(){
		snipUIManager.GetComponent<SplashBloodController> ().SplashBlood ();
	}
	
	public void OnUpdateSensitivity(){
		smoothMouseLook.OnUpdateSensitivity ();
	}
	
	/// <summary>
	/// Disables touch, shows the fail sign, hides the crosshair and weapon, then fades music and
	/// plays the fail clip; ShowSuccessEffect mirrors this with the success sign and clip.
	/// </summary>
	public void ShowFailEffect(){
		snipUIManager.setTouchDisable ();
		snipUIManager.ShowFailedSignObject ();
		snipUIManager.crossHairManager.gameObject.SetActive (false);
		playerWeapons.hideWeaponAnimational ();
		playFailSound ();
	}

	public void ShowBit(){
		snipUIManager.ShowBit ();
	}

	public void ShowClaw(bool isLeft){
		snipUIManager.ShowClaw (isLeft);
	}
	
	public void ShowSuccessEffect(){
		snipUIManager.setTouchDisable ();
		snipUIManager.ShowSuccessSignObject ();
		snipUIManager.crossHairManager.gameObject.SetActive (false);
		playerWeapons.hideWeaponAnimational ();
		playSuccessSound ();
	}
	
	public void OnChangeWeapon(string name){
		snipUIManager.OnChangeWeapon (name);
	}
	
	public void GotHurt(float angle){
		snipUIManager.GotHurt (angle);
	}

	//玩家属性


	private float lastAtmTime;
	/// <summary>
	/// Throttle that returns true at most once every 5 s and stamps the time when it does. The
	/// stamp starts at 0, so it returns false during the first 5 seconds; canGetBurnSound works the
	/// same way with 2 s.
	/// </summary>
	public bool canAtmSound(){
		if (Time.time - lastAtmTime > 5f) {
			lastAtmTime = Time.time;
			return true;
		}
		return false;
	}

	private float lastBurnTime;
	public bool canGetBurnSound(){
		if (Time.time - lastBurnTime > 2f) {
			lastBurnTime = Time.time;
			return true;
		}
		return false;
	}

	//音效

	public AudioSource musicSource;
	public AudioSource missionEffectSource;
	public AudioSource headShootSource;
	public AudioClip[] scenMusic;

	/// <summary>
	/// Fades the music to 0 over 0.5 s with iTween only when it is audible, then plays the success
	/// clip on the effect source if sound is on.
	/// </summary>
	private void playSuccessSound ()
	{

		if (musicSource.volume > 0) {
			iTween.AudioTo (musicSource.gameObject, 0, 1, 0.5f);
		}
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			missionEffectSource.PlayOneShot(Resources.Load("audio/success", typeof(AudioClip)) as AudioClip);

	}
	
	private void playFailSound(){

		if (musicSource.volume > 0) {
			iTween.AudioTo (musicSource.gameObject, 0, 1, 0.5f);
		}
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn)
			missionEffectSource.PlayOneShot(Resources.Load("audio/fail", typeof(AudioClip)) as AudioClip);

	}



	/// <summary>
	/// Received damage relative to max hit points plus current max proof points, scaled by 100 and
	/// truncated by the int cast.
	/// </summary>
	public int getDamageReceiveRate(){
		return (int)((player.damageHasReceived / (player.maximumHitPoints + player.currentMaxmumProofPoints))*100);
	}
	
	
	public int getHp(){
		return (int)player.hitPoints;
	}

	public int currentAmmo(){
		return playerWeapons.currentAmmo ();
	}
	
	#endregion


	public void OnGameExit(){
		playerWeapons.saveWeaponAmmo ();
	}

	public void updateWeaponAmmo(){
		playerWeapons.updateWeaponAmmo ();
	}

	/// <summary>
	/// Starts the source only when it is not already playing, so repeated calls do not restart the
	/// track; turning music off stops it outright.
	/// </summary>
	public void updateMusicState(){
		if (GameSetting.GetInstance().playerConfiguration.isMusicOn) {
			if(!musicSource.isPlaying){
				musicSource.Play();
			}
		}
		else{
			musicSource.Stop();
		}
	}

}
