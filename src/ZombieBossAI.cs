/*
 * Drives a boss zombie through a small state machine of Idle, Move and Dead, with an Action field
 * that blocks new moves while an attack, hit or roar coroutine runs. Start hooks into the player's
 * PlayerPropsManager events, scales hp and attackPoint by player level and finds the follow target
 * by tag. Update walks the NavMeshAgent toward the target and launches attackAction when the boss
 * faces the target within range. On death it stops the agent, reports kills and cash, and
 * dissolves the body. Damage goes through checkZombieProcess, which switches the boss from
 * throwing to melee and speeds it up with a roar as hp falls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ZombieBossAI : MonoBehaviour
{
	public Renderer mRenderer;
	Shader shaderDissolve;
	/// <summary>
	/// Dissolve progress is fed to the shader's _Amount, and Update destroys the object once it
	/// reaches 1, so at speed 0.5 the fade lasts 2 seconds.
	/// </summary>
	private float m_fTime = 0;
	private float m_fDestruktionSpeed = 0.5f;//消失的速度
	private bool startDissolve = false;
	//*************************
	public bool isInitiative = true;
	[HideInInspector]
	public float angularSpeed = 360.0f;
	public bool hasCrawl = true;
	public float hp = 100;
	public float attackPoint = 1.0f;
	public string enemyTag = "Player";
	public float sightDistance = -1;
	public float meleeAttackRange = 2;
	public float rangeAttackRange = 8;
	public float attackReloadTime = 0.5f;
	public float attackPrepareTime = 0.5f;
	public bool isLive = true;
	GameObject cameraObject;

	//******扩展字段*******************
	public enum AttackDirection {
		unknow,left,right,
	}

	public enum AttackMode {
		Melee,
		Range,
	}

	public enum State {
		unknow = -1,
		Idle,
		Move,
		Dead,
	}

	public enum Action
	{
		none,
		attack,
		hit,
		roar,
	}

	public GameObject zombieObject;
	private float maxHp;
	/// <summary>
	/// Holds the hp seen by the previous checkZombieProcess call and is used to detect when a
	/// threshold is crossed.
	/// </summary>
	private float lastCheckedHp;
	
	public Transform throwTransform;
	public GameObject throwObject;

	private NavMeshAgent agent;
	private NavMeshObstacle obstacle;
	private String currentAnimationName;
	private ZombieHead zombieHead;
	private ZombieBody zombieBody;
	private Vector3 target;

	private float lastModifiedTargetTime = 0;

	private PlayerPropsManager playerPropsManager;
	//相应分数的控制
	private StoryController storyController;
	GameObject storyGameObject;
	public AttackMode attackMode;
	/// <summary>
	/// Multiplies animation, movement and turning speed and shortens attack reload; the hp phases
	/// set it to 1.2 and then 1.4.
	/// </summary>
	private float bossSpeed = 1;

	public State state;
	public Action action;
	
	private Animation animation;
	private Transform followTarget;
	
	void Start ()
	{
		cameraObject = Camera.main.gameObject;
		// maxHp is taken before the level bonus below, so phase thresholds are fractions of the
		// base hp. A base of 100 at level 10 gives hp 120 while the 90% threshold stays at 90.
		maxHp = hp;
		lastCheckedHp = hp;
		shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
		obstacle = this.gameObject.GetComponent<NavMeshObstacle> ();
		if (obstacle != null) {
			//显示关掉
			obstacle.enabled = false;
		}
		// Every boss begins in throwing mode, whatever the inspector holds.
		attackMode = AttackMode.Range;
		GameObject playerObject = GameObject.Find ("!!!FPS Player Main");


		if (playerObject != null) {
			playerPropsManager = playerObject.GetComponent<PlayerPropsManager> ();
			playerPropsManager.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
			playerPropsManager.updateZombieTargetHandle += OnUpdateZombieTarget;
			enemyTag = playerPropsManager.enemyTag;
			storyController = playerObject.GetComponent<StoryController>();
			storyGameObject = storyController.currentStoryGameObject;
		}
		int level = GameSetting.GetInstance().playerConfiguration.GetLevel();
		hp += level*2;
		// Integer division means the attack bonus grows by 1 every 4 levels, so level 7 adds 1.
		attackPoint += ( level/ 4);
		if (zombieObject == null) {
			zombieObject = this.gameObject;	
		}
		Debug.Log ("init zombieObject:" + zombieObject + " " + gameObject);
		animation = zombieObject.GetComponent<Animation> ();

		resetSpeed ();
		playAnimation (getAnimationName (state));

		agent = zombieObject.GetComponent<NavMeshAgent> ();
		if (agent == null) {
			agent = zombieObject.AddComponent<NavMeshAgent> ();
		}
		
		agent.ActivateCurrentOffMeshLink (true);
		GameObject followTargetObject = GameObject.FindGameObjectWithTag (enemyTag);
		followTarget = followTargetObject.transform;
		isLive = true;
		
		zombieHead = GetComponentInChildren<ZombieHead>();
		zombieBody = GetComponentInChildren<ZombieBody>();
		lastModifiedTargetTime = 0;
		bossSpeed = 1.0f;
	}
	
	private void resetPlayingAnimationSpeed () {
		if (state != State.Dead) {
			//当加速的时候防止动画播放结束再重置动画速度
			state = State.unknow;
			currentAnimationName = null;
		}
	}

	private void resetSpeed () {
		float motionSpeed = 1;
		if (playerPropsManager != null) {
			motionSpeed = playerPropsManager.zombieMotionSpeed;
		}
		// Every clip except die follows motionSpeed times bossSpeed, for example 0.5 * 1.4 = 0.7,
		// while die always plays at half speed.
		foreach (AnimationState animationState in animation) {
			if (animationState.name != "die") {
				animationState.speed = 1.0f * motionSpeed * bossSpeed;
			}else{
				animationState.speed = 0.5f;
			}
		}
	}

	void Update ()
	{
		if (state == State.unknow) {
			state = State.Idle;
		}
		if (state == State.Idle) {
			bool inSight = false;
			if (sightDistance > 0) {
				if (getDistance () < sightDistance) {
					inSight = true;
				}
			} else {
				inSight = true;
			}
			if (inSight) {
				state = State.Move;
			}
		}
		if (state == State.Move) {
			float distance = getDistance ();
			Vector3 direction = GetTargetObject ().transform.position - transform.position;
			direction.y = 0;
			Quaternion lookRotation = Quaternion.LookRotation (direction);
			float angle = Quaternion.Angle (lookRotation, transform.rotation);
			// An attack starts only while the boss is alive, has no action running and faces
			// within 30 degrees of the target on the ground plane. The agent is then swapped for
			// the obstacle so other agents path around the standing boss.
			if (hp > 0 && action == Action.none && angle < 30) {
				if ((distance < meleeAttackRange && attackMode == AttackMode.Melee)
				    || (distance < rangeAttackRange && attackMode == AttackMode.Range)) {
					agent.enabled = false;
					if (obstacle != null) {
						obstacle.enabled = true;
					}
					action = Action.attack;
					StartCoroutine ("attackAction");
				}
			}
			if (followTarget == null || followTarget.transform == null) {
				state = State.Idle;
			}
		}
		// Kills and cash are reported to the current story object, and BodyDispear takes over
		// removal.
		if (hp <= 0 && state != State.Dead) {
			Debug.Log ("Get into Dead:" + Time.frameCount);
			state = State.Dead;
			isLive = false;
			// A running attack is stopped so its clip can't replace the die animation.
			StopCoroutine ("attackAction");
			if (obstacle != null) {
				obstacle.enabled = false;
			}
			agent.enabled = false;
			if (storyGameObject != null) {
				storyGameObject.SendMessage ("addKills", (object)0);
				storyGameObject.SendMessage ("addCash", 100);
			}
			StartCoroutine ("BodyDispear");
		}
		// Replays the clip for the current state when the last played clip maps to a different
		// state. During an attack, hit or roar the action's clip is left alone, except on death.
		if (state != getAnimationState (currentAnimationName)) {
			if (action == Action.none || state == State.Dead) {
				playAnimation (getAnimationName (state));
			}
		}
		if (startDissolve) {
			m_fTime += Time.deltaTime * m_fDestruktionSpeed;
			if (m_fTime >= 1) {
				Destroy (gameObject);
			} else {
				mRenderer.material.SetFloat ("_Amount", m_fTime);
			}
		}
		if (state == State.Move && action == Action.none) {
			if (obstacle != null) {
				obstacle.enabled = false;
			}
			agent.enabled = true;
			float motionSpeed = 1;
			if (playerPropsManager != null) {
				motionSpeed = playerPropsManager.zombieMotionSpeed;
			}
			agent.speed = getSpeed () * motionSpeed * bossSpeed;
			agent.angularSpeed = angularSpeed * motionSpeed * bossSpeed;
			// The destination is re-sampled at most every 3 seconds, and immediately on the first
			// moving frame.
			if (lastModifiedTargetTime == 0 || Time.time - lastModifiedTargetTime > 3) {
				target = GetTargetObject ().transform.position;
				lastModifiedTargetTime = Time.time;
			}
			agent.SetDestination (target);
		} else {
			// Any other state, or any running action, holds the agent still.
			agent.speed = 0;
		}
	}
	
	public void attackTarget (AttackDirection attackDirection)
	{
		// Range mode throws a copy of throwObject on a ballistic arc, while melee mode deals
		// damage only if the target is still within meleeAttackRange.
		if (attackMode == AttackMode.Range) {
			if (throwObject != null) {
				GameObject cloneObject = Instantiate (throwObject, throwTransform.position, Quaternion.identity) as GameObject;
				cloneObject.SetActive (true);
				Rigidbody rb = cloneObject.AddComponent<Rigidbody> ();
				
				Vector3 forcePoint = cloneObject.transform.position;
				
				// Pushing up to 1 unit off the projectile's centre also gives it some spin.
				forcePoint.z = forcePoint.z + Random.Range (-1f, 1f);
				forcePoint.x = forcePoint.x + Random.Range (-1f, 1f);
				
				float height = Mathf.Max (throwTransform.position.y, GetTargetObject ().transform.position.y + 0.7f) + 2 + Random.Range (-1f, 1f);
				float targetX = GetTargetObject ().transform.position.x + Random.Range (-0.25f, 0.25f);
				float targetY = GetTargetObject ().transform.position.y + 0.7f;
				float targetZ = GetTargetObject ().transform.position.z + Random.Range (-0.25f, 0.25f);
				
				
				// The divisor is the rise time sqrt(2(h - y0)/10) plus the fall time sqrt(2(h -
				// yt)/10). This makes the value the horizontal distance over flight time, scaled
				// by 100 like the other components.
				float x = 100 * ((targetX - throwTransform.position.x) / (Mathf.Sqrt ((height - throwTransform.position.y) * 0.2f) + Mathf.Sqrt ((height - targetY) * 0.2f)));//水平投掷初始速度
				// Vertical launch velocity uses g = 10; height lies 1 to 3 above the higher of
				// the throw point and the target.
				float y = 100 * Mathf.Sqrt (2.0f * 10 * (height - throwTransform.position.y));//竖直投掷初始速度
				float z = 100 * ((targetZ - throwTransform.position.z) / (Mathf.Sqrt ((height - throwTransform.position.y) * 0.2f) + Mathf.Sqrt ((height - targetY) * 0.2f)));//垂直投掷初始速度
				
				rb.AddForceAtPosition (new Vector3 (x, y, z), forcePoint);//给手榴弹添加速度
				
			} else {
				Debug.LogError ("throwObject Null");
			}
		} else if (getDistance () < meleeAttackRange && hp > 0) {
			checkZombieProcess ();
			// left sends ApplyDamageFromRight, right sends ApplyDamageFromLeft, and unknow uses
			// plain ApplyDamage.
			switch (attackDirection) {
			case AttackDirection.unknow:
				GetTargetObject ().gameObject.SendMessage ("ApplyDamage", new Damage (attackPoint, this));
				break;
			case AttackDirection.left:
				GetTargetObject ().gameObject.SendMessage ("ApplyDamageFromRight", new Damage (attackPoint, this));
				break;
			case AttackDirection.right:
				GetTargetObject ().gameObject.SendMessage ("ApplyDamageFromLeft", new Damage (attackPoint, this));
				break;
			}
		}
	}
	
	IEnumerator attackAction ()
	{
		Debug.Log ("attackAction");
		action = Action.attack;
		agent.speed = 0;
		string animationName = null;
		if (attackMode == AttackMode.Range) {
			animationName = "throw";
		} else {
			// Random.Range with ints excludes the upper bound, so this picks attack1 or attack2
			// evenly.
			int aType = Random.Range (0, 2);
			if (aType == 0) {
				animationName = "attack1";
			} else {
				animationName = "attack2";
			}
		}
		yield return new WaitForSeconds (attackPrepareTime);
		if (animationName != null) {
			// resetSpeed runs first so that getAnimationTime below divides the clip length by the
			// speed now in force.
			resetSpeed ();
			animation.CrossFade (animationName);
		} else {
			Debug.Log ("Loss attackAction anime");
		}
		yield return new WaitForSeconds (getAnimationTime (animationName));
		playAnimation ("idle");
		// Reload shrinks with the square of bossSpeed, so 0.5 s becomes about 0.35 s at 1.2 and
		// 0.26 s at 1.4.
		yield return new WaitForSeconds (attackReloadTime / (bossSpeed*bossSpeed));
		action = Action.none;
	}
	
	IEnumerator hitAction (string name)
	{
		action = Action.hit;
		// Clearing the name makes Update replay the state clip once the hit action ends.
		currentAnimationName = null;
		resetSpeed ();
		animation.CrossFade (name);
		yield return new WaitForSeconds (getAnimationTime (name));
		action = Action.none;
	}

	public virtual void OnBodyAttacked (float damage)
	{
		if (state != State.Dead) {
			hp -= damage;
			checkZombieProcess ();
			if (hp > 0) {
				if (action == Action.hit) {
					return;
				}
			}
		}
	}
	
	public virtual void OnHeadAttacked (float damage)
	{
		if (state != State.Dead) {
			// Head hits count double and add a headshot to the story tally.
			hp -= damage * 2;
			checkZombieProcess ();
			if (storyGameObject != null) {
				storyGameObject.SendMessage ("addHeadShot", (object)0);
			}
			if (hp > 0) {
				if (action == Action.hit) {
					return;
				}
			}
		}
	}

	private float getDistance ()
	{
		//距离
		return Vector3.Distance (zombieObject.transform.position, GetTargetObject().transform.position);
	}
	
	private float getFollowTargetDistance ()
	{
		//距离
		return Vector3.Distance (zombieObject.transform.position, followTarget.position);
	}
	
	private float getSpeed ()
	{
		return 1.5f;
	}
	
	private String getAnimationName (State state)
	{
		switch (state) {
		case State.Idle:
			return "idle";
		case State.Move:
			return "walk";
		case State.Dead:
			return "die";
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Maps a clip name back to the state it represents. Null or unlisted names give unknow, which
	/// differs from the state Update holds and so forces a replay.
	/// </summary>
	private State getAnimationState (string animationName)
	{
		if (animationName == null) {
			return State.unknow;
		}
		if (animationName.Equals ("shamble") || animationName.Equals ("walk") || animationName.Equals ("run")) {
			return State.Move;
		} else if (animationName.Equals ("idle")) {
			return State.Idle;
		} else if (animationName.Equals ("fallBack") || animationName.Equals ("die")) {
			return State.Dead;
		}
		return State.unknow;
	}
	
	private void playAnimation (string name)
	{
		resetSpeed ();
		currentAnimationName = name;
		animation.CrossFade (name);
	}

	private void playQueuedAnimation (string name)
	{
		resetSpeed ();
		currentAnimationName = name;
		animation.PlayQueued (name);
	}

	/// <summary>
	/// Returns true while any enabled clip that does not loop or ping-pong has not yet reached its
	/// end.
	/// </summary>
	private bool isOnceAnimationPlaying ()
	{
		foreach (AnimationState state in animation) {
			if (state.enabled
			    && state.wrapMode != WrapMode.Loop
			    && state.wrapMode != WrapMode.PingPong
			    && state.time < state.length) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Gives the playback duration in seconds as length divided by speed, or 0 when no clip has
	/// that name.
	/// </summary>
	private float getAnimationTime (string name)
	{
		foreach (AnimationState state in animation) {
			if (state.name == name) {
				return state.length / state.speed;
			} 
		}	
		return 0;
	}
	
	IEnumerator BodyDispear ()
	{
		// Stops target switches from interrupting the dying boss and disables colliders so no more
		// hits land. After 2 seconds the dissolve shader takes over and Update drives the fade.
		if (playerPropsManager != null) {
			playerPropsManager.updateZombieTargetHandle -= OnUpdateZombieTarget;
		}
		agent.enabled = false;
		Collider headCollider = zombieHead.gameObject.GetComponent<Collider> ();
		if (headCollider != null) {
			headCollider.enabled = false;
		}
		Collider bodyCollider = zombieBody.gameObject.GetComponent<Collider> ();
		if (bodyCollider != null) {
			bodyCollider.enabled = false;
		}
		yield return new WaitForSeconds (2);
		startDissolve = true;
		mRenderer.material.shader = shaderDissolve;
		mRenderer.material.SetTexture("_DissolveSrc",ResourcesByPrefab.LoadTextureByPrefab("Shaders/p_clouds"));
	}
	
	private AnimationState animateWithName (string name)
	{
		foreach (AnimationState state in animation) {
			if (state.name == name) {
				return state;
			} 
		}
		return null;
	}
	
	private GameObject GetTargetObject ()
	{
		// The attract target draws the boss only while the player is at least meleeAttackRange
		// away; once the player is closer, the boss stays on the player.
		if (playerPropsManager != null && playerPropsManager.zombieAttractTarget != null && getFollowTargetDistance() >= meleeAttackRange) {
			return playerPropsManager.zombieAttractTarget.gameObject;
		}
		return followTarget.gameObject;
	}

	public void OnUpdateZombieTarget ()
	{
		if (gameObject != null && state != State.Dead) {
			// A running attack, hit or roar stops with its action, and Update replays the state
			// clip, so no second attack starts alongside it.
			StopAllCoroutines ();
			currentAnimationName = null;
			action = Action.none;
		}
	}
	
	public void OnDestroy ()
	{
		// Detaches both handlers so the manager no longer calls into this destroyed boss.
		if(playerPropsManager != null) {
			playerPropsManager.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
			playerPropsManager.updateZombieTargetHandle -= OnUpdateZombieTarget;
		}
	}

	void OnTriggerEnter (Collider c)
	{
		Debug.Log ("OnTriggerEnter");
	}

	void OnCollisionEnter (Collision c)
	{
		Debug.Log ("OnCollisionEnter");
	}
	
	void OnControllerColliderHit (ControllerColliderHit c)
	{
		Debug.Log ("OnControllerColliderHit");
	}
	
	private void checkZombieProcess () {
		// Each phase fires only when one check moves hp from strictly above to strictly below its
		// threshold. With maxHp 100, a drop from 95 to 60 switches to melee and sets bossSpeed to
		// 1.2 with a roar in the same call.
		if (hp < maxHp * 0.9f && lastCheckedHp > maxHp * 0.9f) {
			attackMode = AttackMode.Melee;
		}
		if (hp < maxHp * 2/3 && lastCheckedHp > maxHp * 2/3) {
			bossSpeed = 1.2f;
			StartCoroutine(roarAction());		
		}
		if (hp < maxHp * 1/3 && lastCheckedHp > maxHp * 1/3) {
			bossSpeed = 1.4f;
			StartCoroutine(roarAction());				
		}
		lastCheckedHp = hp;
	}

	public void OnStep () {
		float distance = getDistance();  
		float boomValue = 0;
		if(distance < 30) {
			// Camera shake fades linearly with distance: 0.2 at 0, 0.1 at 15, and none from 30 on.
			boomValue = (30- distance)/30*0.2f;
		}
		cameraObject.SendMessage("boom",boomValue);
	}

	IEnumerator roarAction () {
		// playAnimation records roar as the current clip, so the roar action holds until the
		// clip's length has passed.
		action = Action.roar;
		playAnimation("roar");
		yield return new WaitForSeconds (getAnimationTime ("roar"));
		action = Action.none;
	}
}
