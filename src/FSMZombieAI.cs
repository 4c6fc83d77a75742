/*
 * Drives one zombie through a state machine whose states (idle, walk, attack, hit, die, freeWalk)
 * are built in Start and advanced from Update. Start must run initZombieProps first, because the
 * states rely on the environment, story controller, agent and animation that it resolves.
 * initZombieHAE then scales hp and attack and fixes maxHp. Head, body and explosion hits all pass
 * through OnGetDamage, then either enter the hit state or enter die once hp reaches zero.
 * OnZombieDie unsubscribes from the environment, reports kills and gold to the story object and
 * swaps renderers to a dissolve shader, which fadeBody then advances until destroy removes the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FSMZombieAI : MonoBehaviour
{
	public 	float debugDistance;
	public 	float debugAngular;
	public 	int debugInfo;
	
	/// <summary>
	/// Selects which damage message attackTarget sends to the target; unknow sends the plain
	/// ApplyDamage.
	/// </summary>
	public enum AttackDirection {
		unknow=0,
		left,
		right
	}
	[HideInInspector]
	public	float m_fDestruktionSpeed=0.5f;

	public	float speed=1.5f;

	[HideInInspector]
	public	float angularSpeed=360;

	public 	float attackPoint = 1.0f;

	public	float hp=100;

	public	string	enemyTag="Player";
	public	float	attackRange=3f;
	public	float	attackReloadTime=0.5f;
	public	float	attackPrepareTime=0.5f;
	
	public	StaticMissionContent.Mission mission;
	public	EndlessZombieProfile endlessZombieProfile;

	public	int	exp=0;

	public int gold = 10;

	/// <summary>
	/// Minimum seconds between two entries into the hit state, measured as Time.time minus
	/// lastHitTime.
	/// </summary>
	public	float freeHitTime=1.0f;

	/// <summary>
	/// Fraction of maxHp that accumulationDamage must exceed before a head or body hit triggers the
	/// hit state; with maxHp 100 and 0.1, more than 10 damage is needed.
	/// </summary>
	public	float hitAccumulationRate=0.1f;

	public	Renderer[] mRenderers;
	protected Shader shaderDissolve;
	protected float m_fTime;
	public	GameObject zombieObject;

	/// <summary>
	/// Set once in initZombieHAE after mission or endless scaling, so it holds the scaled starting
	/// hp.
	/// </summary>
	protected float maxHp;
	/// <summary>
	/// True only while hp is strictly positive; exactly zero hp counts as dead.
	/// </summary>
	public	bool isLive
	{
		get{
			if(hp>0)
				return true;
			return false;
		}
	}
	
	public	NavMeshAgent agent;

	[HideInInspector]
	public	NavMeshObstacle obstacle;

	protected ZombieHead zombieHead;
	protected ZombieBody zombieBody;
		
	[HideInInspector] 
	public IZombieEnvironment iZombieEnvironment;
	
	[HideInInspector]
	public IStoryController iStoryController;
	protected  GameObject storyGameObject;
	
	[HideInInspector]
	public	Animation animation;
	
	public	Transform followTarget;
	
	protected	FSMStateMachine stateMachine;
	public	Dictionary<string, FSMBaseState> states;
	
	public System.Func<Vector3> GetNextFreeWalkPositionDelegate; 
	/// <summary>
	/// Invoked from the freeRate setter, once per crossing from positive to non-positive.
	/// </summary>
	public System.Action<FSMZombieAI> OnGetIntoNotFreeStateDelegate;
	
	/// <summary>
	/// Remaining seconds of free mode; Update counts it down and any damage through OnGetDamage
	/// sets it to zero.
	/// </summary>
	public float _freeRate;
	
	public float freeRate
	{
		get{
			return _freeRate;
		}
		// Fires the delegate only when the value crosses from above zero to zero or below.
		// Example: 0.3 set to -0.02 by Update fires it, but a later set from -0.02 to 0 does not.
		set{
			float previousFreeRate = _freeRate;
			_freeRate = value;
			if(_freeRate<=0 && previousFreeRate>0 && OnGetIntoNotFreeStateDelegate!=null){
				OnGetIntoNotFreeStateDelegate(this);
			}
		}
	}
	
	public	bool isFree
	{
		get{
			return (freeRate>0)?true:false;
		}
	}
	
	public	GameObject fireObject;

	[HideInInspector]
	public	float lastHitTime;
	
	/// <summary>
	/// Damage since the last hit reaction. Only head and body hits reset it; explosion damage adds
	/// to it without resetting it, and burn ticks bypass it.
	/// </summary>
	protected	float accumulationDamage;
	
	/// <summary>
	/// Remaining burn ticks, one per second; GotBurned sets it to 4.
	/// </summary>
	int 	restBurnTime;
	
	/// <summary>
	/// Damage per burn tick, which is the burn total spread evenly over the ticks.
	/// </summary>
	float  burnDamagePecSec;
	
	AudioSource burnAudioSource;
	
	public AudioClip	attackAudio;
	public AudioClip	dieAudio;
	
	

	void Start() {
		initZombieProps();
		initStates();
		initZombieHAE();
	}

	protected virtual void initZombieProps() {
		shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
		
		obstacle = gameObject.GetComponent<NavMeshObstacle> ();

		// Uses the player object as the environment when it exists; otherwise it falls back to the
		// endless sniper controller, whose state machine object then also becomes the story
		// object.
		GameObject iZombieEnvironmentGameObject=GameObject.Find("!!!FPS Player Main");
		if(iZombieEnvironmentGameObject==null){
			iZombieEnvironmentGameObject=GameObject.Find("EndlessSniperController");
			storyGameObject=iZombieEnvironmentGameObject.GetComponent<EndlessSniperController>().endlessSniperSFSM.gameObject;
		} 
		
		if(iZombieEnvironmentGameObject!=null){
			iZombieEnvironment=iZombieEnvironmentGameObject.GetComponent<PlayerPropsManager>();
			if(iZombieEnvironment==null){
				iZombieEnvironment=iZombieEnvironmentGameObject.GetComponent<EndlessSniperController>();
			}
			// Registers for motion speed and target updates; OnZombieDie and destroy remove these
			// handlers again.
			iZombieEnvironment.updatezombieMotionSpeedHandle+=resetPlayingAnimationSpeed;
			iZombieEnvironment.updateZombieTargetHandle+=OnUpdateZombieTarget;

			if(iZombieEnvironment.canAtmSound()){
				// Integer Random.Range excludes its upper bound, so one of atm1 to atm3 is chosen.
				if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
					// Plays one fifth of the way from the player toward the zombie; with the
					// player at 0 and the zombie at 50 on one axis, the sound plays at 10.
					AudioSource.PlayClipAtPoint(Resources.Load(("audio/atm"+Random.Range(1,4)), typeof (AudioClip)) as AudioClip,  iZombieEnvironment.position - (iZombieEnvironment.position- transform.position)*1/5);
				} 
				// Integer range 0 to 4, so the help call plays with a 1 in 5 chance.
				if(Random.Range(0,5)==0&&GameSetting.GetInstance().playerConfiguration.isSoundOn){
					AudioSource.PlayClipAtPoint(Resources.Load(("audio/help"), typeof (AudioClip)) as AudioClip,  iZombieEnvironment.position);
				}
			}
			enemyTag=iZombieEnvironment.enemyTag;
			if(GameObject.Find("StoryController")!=null){
				iStoryController=GameObject.Find("StoryController").GetComponent<StoryController>();
			}else{
				iStoryController=iZombieEnvironmentGameObject.GetComponent<EndlessSniperController>();
			}
			// Uses the story controller's current story object when the endless branch did not set
			// one.
			if(storyGameObject==null){
				storyGameObject=iStoryController.currentStoryGameObject;
			}
		}
		
		if(obstacle!=null) obstacle.enabled=false;
		
		// Defaults to this object; animation and agent are read from zombieObject, which may be a
		// different object.
		if(zombieObject==null)
			zombieObject=gameObject;
		
		animation = zombieObject.GetComponent<Animation>();
		
		resetAnimationSpeed();
		
		agent = zombieObject.GetComponent<NavMeshAgent>();
		// Adds an agent when the model has none, so the states always find one.
		if(agent==null){
			agent=zombieObject.AddComponent<NavMeshAgent>();
		}

		agent.ActivateCurrentOffMeshLink(true);
		
		// Resolved only once; if no object carries enemyTag at this point, followTarget stays null
		// and only zombieAttractTarget can supply a target.
		if(GameObject.FindGameObjectWithTag(enemyTag)!=null){
			followTarget=GameObject.FindGameObjectWithTag(enemyTag).transform;
		}
		
		zombieHead = GetComponentInChildren<ZombieHead>();
		zombieBody = GetComponentInChildren<ZombieBody>();
			
	}

	protected virtual void initZombieHAE(){
		// Mission scaling takes precedence over the endless profile; with hp 100 and hp_rate 1.5,
		// both hp and maxHp become 150.
		if(mission!=null){
			hp*=mission.hp_rate;
			attackPoint*=mission.attack_Rate;
		}else if(endlessZombieProfile!=null){
			hp*=endlessZombieProfile.hp_rate;
			attackPoint*=endlessZombieProfile.attack_Rate;
		}
		maxHp=hp;
	}

	public virtual void initStates() {
		stateMachine = new FSMStateMachine ();
			
		// States are looked up by these exact string keys throughout the class.
		states = new Dictionary<string, FSMBaseState>();
						
		states ["idle"]=new ZombieIdleState ( stateMachine, this );
		states ["walk"]=new ZombieWalkState (  stateMachine, this );
		states ["attack"]=new ZombieAttackState ( stateMachine, this );
		states ["die"]=new ZombieDieState ( stateMachine, this );
		states ["hit"]=new ZombieHitState ( stateMachine, this );
		states ["freeWalk"]=new ZombieFreeWalkState(stateMachine, this);
		
		// A positive freeRate at this point starts the zombie in freeWalk instead of idle.
		if(!isFree)
			stateMachine.changeToNextState (states ["idle"]);
		else
			stateMachine.changeToNextState(states["freeWalk"]);
	}

	protected virtual void resetAnimationSpeed() {
		// A random rate between 0.5 and 1.5 applies only when no environment was found; otherwise
		// every clip uses the environment's shared zombieMotionSpeed.
		float rate = 1+Random.Range(-0.5f,0.5f);
		if (iZombieEnvironment != null) {
			rate = iZombieEnvironment.zombieMotionSpeed;
		}
		Debug.Log ("rate:" + rate);
		foreach (AnimationState state in animation) {
			state.speed = 1f * rate;
		}
		// Idle plays at 60% of the shared rate, so a rate of 1.2 gives idle a speed of 0.72.
		animation ["idle"].speed = 0.6f * rate;
	}

	void Update() {
		// Nothing runs during the first second after the level loads.
		if (Time.timeSinceLevelLoad > 1) {
			// Without a target, every state except idle and die drops to idle; die is excluded so
			// a dying zombie can finish.
			if (GetTargetObject () == null && stateMachine.currentState != states ["idle"] && stateMachine.currentState != states ["die"]) {
				stateMachine.changeToNextState (states ["idle"]);
			}
	
			stateMachine.FSMUpdate ();
			if (freeRate > 0) {
				freeRate -= Time.deltaTime;
			}
			// Only a roll of 1 passes, which gives about a 1 in 99 chance per frame.
			if (Random.Range (1, 100) < 2 && hp > 0 && iZombieEnvironment.canAtmSound () && GameSetting.GetInstance ().playerConfiguration.isSoundOn) {
				AudioSource.PlayClipAtPoint (Resources.Load (("audio/atm" + Random.Range (1, 4)), typeof (AudioClip)) as AudioClip, iZombieEnvironment.position - (iZombieEnvironment.position - transform.position) * 1 / 5);
			}
		}
	}

	public float getDistance() {
		if(GetTargetObject()!=null){
			return Vector3.Distance(this.zombieObject.transform.position,GetTargetObject().transform.position);
		}
		
		// 100000 stands for "no target" and keeps every range check false.
		return 100000f;
	}
	
	//when zombie head got attacked.
	public virtual void OnHeadAttacked(float damage) {
		// Head shots deal double damage, so 30 incoming damage removes 60 hp.
		OnGetDamage(damage*2);
		
		if(hp>0) {
			
			// Needs both conditions: more than freeHitTime since the last reaction, and
			// accumulated damage above hitAccumulationRate of maxHp. With maxHp 100, one 30-damage
			// head shot (60 accumulated) after a second qualifies and resets the accumulation.
			if(Time.time-lastHitTime>freeHitTime
				&&accumulationDamage>maxHp*hitAccumulationRate){
				stateMachine.changeToNextState (states ["hit"]);
				
				lastHitTime=Time.time;
				accumulationDamage=0;
			}
			
			
			// A surviving head shot is reported with zero gold; a killing shot reports half the
			// gold times goldRate, so gold 10 at rate 2 gives 10.
			iStoryController.addHeadShot(0);
			
		} else if(stateMachine.currentState != states ["die"]) {
			stateMachine.changeToNextState (states ["die"]);
			Debug.Log("LLLLLLLLLL");
			iStoryController.addHeadShot((int) (0.5f*gold*iStoryController.goldRate()));
		}
	}
	
	//when zombie body got attacked.
	public virtual void OnBodyAttacked(float damage) {
		Debug.Log("BBBBBBBBBBBBBBBBBBBBB");
		OnGetDamage(damage);
		
		if(hp>0) {
			if(Time.time-lastHitTime>freeHitTime
				&&accumulationDamage>maxHp*hitAccumulationRate){
				stateMachine.changeToNextState (states ["hit"]);
				
				lastHitTime=Time.time;
				accumulationDamage=0;
			}
			
		} else if(stateMachine.currentState != states ["die"]) {
			stateMachine.changeToNextState (states ["die"]);
		}
	}
	
	//when explode happens.
	public virtual void	OnExplode(float damage){
		OnGetDamage(damage);
		if(hp>0) {
			
			// Explosions ignore the accumulation threshold and are limited only by freeHitTime.
			if(Time.time-lastHitTime>freeHitTime){
				stateMachine.changeToNextState (states ["hit"]);
				lastHitTime=Time.time;
			}
			
		} else if(stateMachine.currentState != states ["die"]) {
			stateMachine.changeToNextState (states ["die"]);
			
			// Records an explosion kill for the daily tasks.
			GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
			
		}
	}
	
	/// <summary>
	/// hp may go below zero. Any damage ends free mode through the freeRate setter, which can fire
	/// OnGetIntoNotFreeStateDelegate.
	/// </summary>
	public virtual void OnGetDamage(float damage){
		hp-=damage;
		accumulationDamage+=damage;
		if(freeRate>0)
			freeRate=0;
	}

	public float getSpeed() {
		// Adds a random 0.1 to 0.5 on each call, so the default 1.5 yields between 1.6 and 2.0.
		return speed+Random.Range(0.1f,0.5f);
	}
	
	public float getFollowTargetDistance() {
		if(followTarget!=null){
			// Measures only to followTarget, whereas getDistance uses GetTargetObject, which
			// prefers zombieAttractTarget.
			return Vector3.Distance(zombieObject.transform.position,followTarget.position);
		}
		return 100000f;
	}
	
	public GameObject GetTargetObject() {
		// Returns null once the current story's SFSM_Sniper_Zombie is over, or when there is no
		// story object and the controller itself is over.
		if(iStoryController!=null&&iStoryController.currentStoryGameObject!=null
			&&iStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver
			){
			return null;
		}
		
		if(iStoryController!=null&&iStoryController.currentStoryGameObject==null
			&&iStoryController.isOver
			){
			return null;
		}
		
		// An environment attract target overrides followTarget.
		if(iZombieEnvironment.zombieAttractTarget==null){
			if(followTarget!=null){
				return followTarget.gameObject;
			}
			return null;
		} else {
			return iZombieEnvironment.zombieAttractTarget.gameObject;
		}
	}
	
	public void OnUpdateZombieTarget() {
	}
	
	public virtual void OnDestroy() {
		
	}
	
	public AnimationState getAnimation(string animName){
		return animation[animName];
	}
	
	public void playAnimation(string animName) {
		animation.CrossFade (animName);
	}
	
	public void playAnimationWithClipRate(string animName,float rate){
		// Sets the clip position as a fraction of its length before the cross-fade, so 0.5 starts
		// halfway through.
		animation[animName].normalizedTime=rate;
		animation.CrossFade  (animName);
	}

	public void PlayAnimationNow(string animName) { 
		// Switches at once, unlike the cross-fading helpers.
		animation.Play (animName);
	}
	
	public void resetPlayingAnimationSpeed() {
		resetAnimationSpeed();
	}
	
	/// <summary>
	/// Requires a non-null target. The result depends only on hp and distance: true while alive and
	/// closer than attackRange.
	/// </summary>
	public virtual bool	canMeleeAttack(){
		float distance = getDistance ();
		Vector3 direct=GetTargetObject().transform.position-transform.position;
		direct.y=0;
		Quaternion forwardTarget = Quaternion.LookRotation(direct);
		float angleFromTarget = Quaternion.Angle(forwardTarget, transform.rotation);
		
		if(hp>0 && distance<attackRange){
			return true;
		}
		
		return false;
	}
	
	public virtual bool InMeleeAttackRange(){
		// Also stores the distance in debugDistance, and debugInfo is set to 1 when in range and 2
		// otherwise.
		float distance = debugDistance=getDistance ();
		
		if(hp>0 && distance<attackRange){
			debugInfo=1;
			return true;
		}
		debugInfo=2;
		return false;
	}
	
	public virtual bool InMeleeAttackAngular(){
		Vector3 direct=GetTargetObject().transform.position-transform.position;
		// Zeroing y ignores height; Quaternion.Angle yields 0 to 180, so a target within 10
		// degrees of the facing direction passes.
		direct.y=0;
		Quaternion forwardTarget = Quaternion.LookRotation(direct);
		float angleFromTarget = debugAngular=Quaternion.Angle(forwardTarget, transform.rotation);
		
		if(angleFromTarget<10f || angleFromTarget>350f){
			debugInfo=3;
			return true;
		}else{
			debugInfo=4;
		}
		
		return false;
	}
	
	public float getAnimationTime(string animName){
		// Gives real playback seconds: a 2-second clip at speed 0.5 lasts 4 seconds.
		return animation[animName].length/animation[animName].speed;
	}
	
	
	public virtual void OnZombieDie(){
		Debug.Log("OnZombieDie");
		if(iZombieEnvironment!=null){
			iZombieEnvironment.updatezombieMotionSpeedHandle-=resetPlayingAnimationSpeed;
			iZombieEnvironment.updateZombieTargetHandle-=OnUpdateZombieTarget;
		}

		if(dieAudio!=null&&GameSetting.GetInstance().playerConfiguration.isSoundOn)
			AudioSource.PlayClipAtPoint(dieAudio,  iZombieEnvironment.position - (iZombieEnvironment.position- transform.position)*1/5,1f);
		if(storyGameObject!=null){
			// Kills are credited with exp, and cash with gold times goldRate, both through
			// SendMessage to the story object.
			storyGameObject.SendMessage("addKills", exp);
			storyGameObject.SendMessage("addCash",(int)(gold*iStoryController.goldRate()));
			
		}

		
		// Disabling the agent and the head and body colliders stops the corpse from moving or
		// taking further hits.
		if(agent!=null){
			agent.enabled=false;
		}
		
		
		if (zombieHead != null) {
			Collider collider = zombieHead.gameObject.GetComponent<Collider>();
			if(collider!=null)
				collider.enabled=false;
		}
		
		if (zombieBody != null) {
			Collider collider = zombieBody.gameObject.GetComponent<Collider>();
			if(collider!=null)
				collider.enabled=false;
		}
		
		foreach(Renderer renderer in mRenderers){
			// Renderer.material yields a per-renderer instance, so the dissolve shader affects
			// only this zombie.
			renderer.material.shader=shaderDissolve;
			renderer.material.SetTexture("_DissolveSrc", Resources.Load("Shaders/Clouds") as Texture);
		}
		
	}
	
	public virtual void fadeBody(float amount) {
		foreach(Renderer renderer in mRenderers){
			// Sets the dissolve _Amount on every renderer; the caller supplies the progress value.
			renderer.material.SetFloat("_Amount",amount);
		}
	}

	public virtual void destroy() {
		// Removes only the target handler; the motion speed handler is removed in OnZombieDie.
		iZombieEnvironment.updateZombieTargetHandle-=OnUpdateZombieTarget;
		
		Destroy(gameObject);
	}

	public virtual void attackTarget(AttackDirection attackDirection) {
		
		if(attackAudio!=null&& GameSetting.GetInstance().playerConfiguration.isSoundOn)
			AudioSource.PlayClipAtPoint(attackAudio,  iZombieEnvironment.position - (iZombieEnvironment.position- transform.position)*1/5);
		
		// The attack sound plays regardless of hp, but damage equal to attackPoint is sent only
		// while alive.
		if(hp>0){
			switch(attackDirection){
			case AttackDirection.unknow:
				GetTargetObject().gameObject.SendMessage ("ApplyDamage", new Damage (attackPoint, this));
				break;
			case AttackDirection.left:
				GetTargetObject().gameObject.SendMessage ("ApplyDamageFromLeft", new Damage (attackPoint, this));
				break;
			case AttackDirection.right:
				GetTargetObject().gameObject.SendMessage ("ApplyDamageFromRight", new Damage (attackPoint, this));
				break;
			}
		}
	}
	
	void OnDrawGizmos() {
	}
	
	public void GotBurned(int damage){
		// A new burn replaces a running one: the coroutine restarts with 4 ticks of damage/4 each,
		// so 20 damage gives 5 per second.
		StopCoroutine("calDotDamage");
		restBurnTime=4;
		burnDamagePecSec=(float)damage/(float)restBurnTime;
		
		// add fire sound
		bool hadBurnSound=burnAudioSource!=null;
		if(hadBurnSound){
			// An existing burn sound is destroyed here and replaced below; otherwise a new one is
			// created only when the environment allows burn sounds.
			DestroyImmediate (burnAudioSource.gameObject);
		}
		if(hadBurnSound || iZombieEnvironment.canGetBurnSound()){
			GameObject burnAudioObject=new GameObject("burnAudioSource");
			// Placed halfway between the player and the zombie.
			burnAudioObject.transform.position=iZombieEnvironment.position+(transform.position-iZombieEnvironment.position)/2f;
			burnAudioSource=burnAudioObject.AddComponent<AudioSource>();
			burnAudioSource.loop=true;
			burnAudioSource.clip=(AudioClip)Resources.Load ("audio/burn", typeof (AudioClip));
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
				burnAudioSource.Play();
			} 
		}
		if(fireObject!=null){
			Destroy(fireObject);
		}
		fireObject=   Instantiate(Resources.Load("Prefabs/buff_fire")) as GameObject;
		
		Vector3 head=zombieHead.transform.position;
		Vector3 body=zombieBody.transform.position;
		
		fireObject.transform.localScale=new Vector3(1f,1f,1f);
		// Parenting to the body's first child, when present, keeps the flame on the animated mesh;
		// the position is set afterwards, midway between head and body.
		if(zombieBody.transform.childCount>0){
			fireObject.transform.parent=zombieBody.transform.GetChild(0);
		}else{
			fireObject.transform.parent=zombieBody.transform;
		}
		fireObject.transform.position=Vector3.Lerp(head, body,0.5f);
		
		StartCoroutine("calDotDamage");
	}

	IEnumerator calDotDamage(){
		while(true){
			// Subtracts directly from hp, bypassing OnGetDamage. With 4 ticks, damage lands at 0,
			// 1, 2 and 3 seconds, then the loop ends.
			restBurnTime--;
			hp-=burnDamagePecSec;
			// A lethal tick enters die and counts as the same daily-task kill as an explosion.
			if(hp<=0 && stateMachine.currentState != states ["die"]) {
				GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
				stateMachine.changeToNextState (states ["die"]);
				break;
			} else if(restBurnTime>0){
				yield return new WaitForSeconds(1.0f);
			}else{
				break;
			}
		}
		
		if(fireObject!=null){
			// The flame stops emitting one second after the burn ends and is removed two seconds
			// after that.
			yield return new WaitForSeconds(1.0f);
			
			fireObject.GetComponent<ParticleSystem>().enableEmission=false;
			Destroy(fireObject,2);
		}
		if(burnAudioSource!=null){
			// Fades the volume to 0 over 2 seconds with pitch 1, then destroys the source.
			iTween.AudioTo(burnAudioSource.gameObject, 0,1,2);
			Destroy(burnAudioSource.gameObject,2);
		}
	}
	
	public	Vector3	bodyPosition() {
		// The midpoint between head and body; falls back to the root position when either one is
		// missing.
		if (zombieBody != null && zombieHead != null) {
			return (zombieBody.transform.position+zombieHead.transform.position)/2.0f;
		}
		return transform.position;
	}

}
