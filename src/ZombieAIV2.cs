/*
 * Drives one NavMesh zombie. Start scales its stats by the player level, hooks the player
 * manager's events and picks a move mode. Update then runs an Idle → Move → Dead state machine.
 * While moving, the agent chases the player or an attract target with random offsets. Once in
 * melee range and facing the target, control passes to the attackAction coroutine, and the action
 * field blocks movement until it ends. Hits lower hp and may start a hit-reaction coroutine. At
 * zero hp Update reports the kill, disables colliders and fades the model out with a dissolve
 * shader before destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieAIV2 : MonoBehaviour {
    //Dissolve Shader
	public Renderer[] mRenderers;

	private Shader shaderDissolve;
	/// <summary>
	/// Dissolve progress from 0 to 1, written to the shader's _Amount; reaching 1 destroys the
	/// object.
	/// </summary>
	private float m_fTime = 0.0f;
	/// <summary>
	/// Progress gained per second, so the fade lasts 1 / 0.5 = 2 seconds.
	/// </summary>
	private float m_fDestruktionSpeed = 0.5f;
	/// <summary>
	/// Set by BodyDispear one second after death; it turns on the fade step in Update.
	/// </summary>
	private bool startDissolve = false;

    public GameObject zombieObject;
    /// <summary>
    /// Base agent speed per move mode, multiplied in Update by the manager's zombieMotionSpeed;
    /// dog_jiangshi ignores this table and uses 3.
    /// </summary>
    [HideInInspector]
    public Dictionary<MoveMode,float> speedDic = new Dictionary<MoveMode,float>(){
        {MoveMode.shamble,0.9f},
        {MoveMode.walk,1.2f},
        {MoveMode.run,4f},
    };
    /// <summary>
    /// Agent turn rate in degrees per second, also scaled by zombieMotionSpeed.
    /// </summary>
    public float angularSpeed = 360;

    public MoveMode moveMode = MoveMode.walk;
    /// <summary>
    /// When true, Start replaces moveMode with a random choice, which some sorts then override to
    /// walk.
    /// </summary>
    public bool isRandomMoveMode = true;

    public enum MoveMode {
        shamble = 0,
        walk,
        run
    }

    /// <summary>
    /// While not none, movement and the state clips are held back; attack is set by Update and
    /// attackAction, hit by the damage handlers.
    /// </summary>
    public enum Action {
        none = 0,
        attack,
        hit
    }

    public bool hasCrawl = true;

    /// <summary>
    /// Raised in Start by twice the player level; at or below zero, Update enters Dead.
    /// </summary>
    public float hp = 100;
    public float attackPoint = 1;
    public string enemyTag = "Player";
    /// <summary>
    /// Zero or negative means the target always counts as in sight, so Idle turns to Move on the
    /// first frame.
    /// </summary>
    public float sightDistance = -1;
    public float meleeAttackRange = 2;
    public float attackReloadTime = 0.5f;
    public float attackPrepareTime = 0.5f;
    public enum AttackDirection {
        unknow = 0,
        left,
        right
    }
    /// <summary>
    /// Spawn point for thrown objects; only remote_jiangshi uses it, together with throwObject.
    /// </summary>
    public Transform throwTransform;
    public GameObject throwObject;

    private NavMeshAgent agent;
    /// <summary>
    /// Enabled only while standing to attack; Update disables one of agent and obstacle before
    /// enabling the other.
    /// </summary>
    private NavMeshObstacle obstacle;
    
    /// <summary>
    /// Clip last started through playAnimation; Update compares its state with state to decide
    /// whether to replay, and null forces a replay.
    /// </summary>
    private string currentAnimationName;
    public bool isLive = true;
    private ZombieHead zombieHead;
    private ZombieBody zombieBody;

    private Vector3 target;
    /// <summary>
    /// Time of the last random offset; 0 means none yet, which forces one on the first moving
    /// frame.
    /// </summary>
    private float lastModifiedTargetTime;
    private PlayerPropsManager playerPropsManager;
    private StoryController storyController;
    /// <summary>
    /// Captured once in Start from the story controller; it receives kill, cash and headshot
    /// messages.
    /// </summary>
    private GameObject storyGameObject;
    /// <summary>
    /// unknow is transient: resetPlayingAnimationSpeed sets it, and the next Update turns it into
    /// Idle.
    /// </summary>
    public enum State {
        unknow = -1,
        Idle = 0,
        Move,
        Dead
    } 

    public State state = State.Idle;
	public Action action = Action.none;

    private Animation animation;
    /// <summary>
    /// The object with enemyTag found in Start; the default chase target and the reference point
    /// for the attract-target distance test.
    /// </summary>
    private Transform followTarget;

    public enum ZombieSort {
        FemaleZombie = 0,
        MaleZombie = 1,
        nan_jiangshi = 2,
        nv_jiangshi = 3,
        crawl_jiangshi = 4,
        remote_jiangshi = 5,
        dog_jiangshi = 6,
    }
    public ZombieSort zombieSort;
    public bool isInitiative = true;
    
    void Start () {
        shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
        obstacle = gameObject.GetComponent<NavMeshObstacle>();
        // Found by name; without it there is no props manager, motion speed stays 1 and no kills
        // are reported.
        GameObject mainPlayer = GameObject.Find("!!!FPS Player Main");
        if(mainPlayer!=null){
            playerPropsManager = mainPlayer.GetComponent<PlayerPropsManager>();
            playerPropsManager.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
            playerPropsManager.updateZombieTargetHandle += OnUpdateZombieTarget;
            enemyTag = playerPropsManager.enemyTag;
            storyController = mainPlayer.GetComponent<StoryController>();
            storyGameObject = storyController.currentStoryGameObject;
        }

        int currentlevel = GameSetting.GetInstance().playerConfiguration.GetLevel();
        // Example: level 7 adds 14 hp and 7 / 4 = 1 attack point, since the level division is
        // integer.
        hp += (currentlevel * 2);
        attackPoint += (currentlevel / 4);

        if(obstacle!=null){
          obstacle.enabled = false;  
        }
        
        // zombieObject may be a separate model object that owns the Animation and NavMeshAgent;
        // otherwise this object is used.
        if(zombieObject == null){
            zombieObject = this.gameObject;
        }
        Debug.Log("init zombieObject:" + zombieObject +" "+this.gameObject);
        animation = zombieObject.GetComponent<Animation>();
        resetSpeed();
        playAnimation(getAnimationName(state));
        agent = zombieObject.GetComponent<NavMeshAgent>();
        if(agent == null){
            agent = zombieObject.AddComponent<NavMeshAgent>();
        }
        
        agent.ActivateCurrentOffMeshLink(true);
        // FindGameObjectWithTag returns null when nothing carries enemyTag, and reading transform
        // from that throws.
        followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform;
        
        if(isRandomMoveMode){
            // The int overload of Random.Range excludes its upper bound, so this picks shamble or
            // walk.
            moveMode = (MoveMode)Random.Range(0, 2);
        }
        // These sorts always walk, whatever the random or inspector choice.
        if(zombieSort == ZombieSort.nv_jiangshi || 
            zombieSort == ZombieSort.nan_jiangshi || 
            zombieSort == ZombieSort.crawl_jiangshi || 
            zombieSort == ZombieSort.remote_jiangshi || 
            zombieSort == ZombieSort.dog_jiangshi){
                moveMode = MoveMode.walk;
        }
        isLive = true;
        // BodyDispear uses these to turn off hit colliders and expects both to exist.
        zombieHead = GetComponentInChildren<ZombieHead>();
        zombieBody = GetComponentInChildren<ZombieBody>();

        lastModifiedTargetTime = 0;
    }

    /// <summary>
    /// Called through the manager's motion-speed event. Setting unknow and clearing the clip name
    /// makes the next Update go to Idle and replay a clip through playAnimation, which applies the
    /// new speed via resetSpeed. A dead zombie is left alone so its death clip is not restarted.
    /// </summary>
    private void resetPlayingAnimationSpeed(){
        if(state != State.Dead){
            state = State.unknow;
            currentAnimationName = null;
        }
    }

    /// <summary>
    /// Sets every clip to zombieMotionSpeed (1 without a manager), then slows some clips for two
    /// sorts; e.g. speed 2 gives nv_jiangshi idle 0.6. These sorts need the named clips, since
    /// animateWithName returns null for a missing one.
    /// </summary>
    void resetSpeed(){
        float zombieSpeed = 1;
        if(playerPropsManager != null){
            zombieSpeed = playerPropsManager.zombieMotionSpeed;
        }
        foreach (AnimationState s in animation)
        {
            s.speed = (1)*zombieSpeed;
        }
        if( zombieSort == ZombieSort.nv_jiangshi){
            animateWithName("hit").speed = 0.6f*zombieSpeed;
            animateWithName("idle").speed = 0.3f*zombieSpeed;
        }
        if(zombieSort == ZombieSort.crawl_jiangshi){
            animateWithName("hit1").speed = 0.6f*zombieSpeed;
            animateWithName("hit2").speed = 0.6f*zombieSpeed;
        }
    }

    /// <summary>
    /// Order matters: state transitions run first, then death, clip sync and the dissolve, and
    /// finally agent steering, which reads the state set earlier in the same frame.
    /// </summary>
    void Update(){

       if(state == State.unknow){
           state = State.Idle;
       }
       if(state == State.Idle){
            bool inSight = false;
            if (sightDistance > 0) {
                float distance = getDistance();
                if (distance < sightDistance) {
                    inSight = true;
                }
            }
            else {
                inSight = true;
            }
            if(inSight){
                state = State.Move;
            }
        }
        
        if(state == State.Move){
            float distance = getDistance();
            Vector3 dir = GetTargetObject().transform.position - transform.position;
            dir.y = 0;
            Quaternion targetRotation = Quaternion.LookRotation(dir);
            //计算自身与攻击目标角度
            float angle = Quaternion.Angle(targetRotation, transform.rotation);
            //攻击前的移动结束，转为攻击状态
            if (hp> 0 && distance < meleeAttackRange && action == Action.none && angle < 30)
            {
                // The agent stops and the obstacle takes over, so the zombie holds its spot during
                // the swing.
                agent.enabled = false;
                if(obstacle != null){
                    obstacle.enabled = true;
                }
                action = Action.attack;
                StartCoroutine("attackAction");
            }
            if(followTarget == null || followTarget.transform == null){
                state = State.Idle;
            }
        }

        // Runs once, because state becomes Dead, which also ends Move handling on later frames.
        if(hp <= 0 && state != State.Dead){
            Debug.Log("Get into Dead:" + Time.frameCount);
            state = State.Dead;
            isLive = false;
            // A running attack is stopped so its clip can't replace the die animation.
            StopCoroutine("attackAction");
            if(obstacle!=null){
                obstacle.enabled = false;  
            }
            agent.enabled = false;
            // 加入kill统计
            if(storyGameObject!=null){
                // Reports the kill and 100 cash to the current story object.
                storyGameObject.SendMessage("addKills", (object)0);
                storyGameObject.SendMessage("addCash",100);
            }
            // Waits a second, disables colliders, then starts the dissolve.
            StartCoroutine("BodyDispear");
        }
        // Replays the clip for the current state when the last clip belongs to a different state;
        // an attack or hit clip keeps running except on death.
        if(state != getAnimationState(currentAnimationName)){
            if(action == Action.none || state == State.Dead){
                string animationName = getAnimationName(state);
                playAnimation(animationName);
            }
        }

		//溶解效果
		if(startDissolve)
		{
			// At 0.5 per second the fade reaches 1 two seconds after it starts, and then the
			// object is destroyed.
			m_fTime += Time.deltaTime * m_fDestruktionSpeed;

			
			if(m_fTime >= 1.0f)
			{
				Destroy(gameObject);
			}
			else
			{
				foreach (Renderer renderer in mRenderers)
				{
					renderer.material.SetFloat("_Amount", m_fTime);
				}
			}
		}

        // Steering runs only while moving and free of actions; otherwise the agent's speed is
        // zeroed.
        if(state == State.Move && action == Action.none){
            if(obstacle != null){
                obstacle.enabled = false;  
            }
            agent.enabled = true;
            float zombieSpeed = 1;
            if(playerPropsManager != null){
                zombieSpeed = playerPropsManager.zombieMotionSpeed;
            }
            // Example: walk 1.2 with motion speed 0.5 gives agent speed 0.6.
            agent.speed = getSpeed()*zombieSpeed;
            agent.angularSpeed = angularSpeed*zombieSpeed;
            // Re-read every frame, so the random offset below applies only on frames where it is
            // refreshed.
            target = GetTargetObject().transform.position;
            // Because && binds tighter than ||, the first moving frame always takes an offset,
            // while the three-second refresh is skipped for dog_jiangshi.
            if(lastModifiedTargetTime == 0 || Time.time - lastModifiedTargetTime >3 && zombieSort != ZombieSort.dog_jiangshi){
                // The offset range grows with the square of the distance: 10 units away on x
                // allows ±100/25 = ±4, and 5 units allows ±1.
                float x = Mathf.Pow(agent.gameObject.transform.position.x - GetTargetObject().transform.position.x, 2) / 25;
                float z = Mathf.Pow(agent.gameObject.transform.position.z - GetTargetObject().transform.position.z, 2) / 25;
                target.x = target.x + Random.Range(-x, x) ;
                target.z = target.z + Random.Range(-z, z) ;
                lastModifiedTargetTime = Time.time;
            }
            agent.SetDestination (target);
        }else{
            agent.speed = 0;
        }
    }

    /// <summary>
    /// Remote zombies throw a physics projectile toward the target; all others deal attackPoint
    /// damage through SendMessage, but only if still alive and within melee range at call time.
    /// </summary>
    public void attackTarget(AttackDirection attackDirection){
        if(zombieSort == ZombieSort.remote_jiangshi){
            if(throwObject != null){
                var objectForThrow = Instantiate(throwObject, throwTransform.position, Quaternion.identity) as GameObject;
                objectForThrow.SetActive(true);
                // The Rigidbody is added here, so the thrown prefab needs none of its own.
                var rb = objectForThrow.AddComponent<Rigidbody>();
                var speedPoint = objectForThrow.transform.position;
                speedPoint.z = speedPoint.z + Random.Range(-1f,1f);
                speedPoint.x = speedPoint.x + Random.Range(-1f,1f);
                //设定抛出时加的点
                float y = Mathf.Max(throwTransform.position.y, GetTargetObject().transform.position.y + 0.7f) + 2f + Random.Range(-1f,1f);
                // The apex y lies 1 to 3 above the higher of the throw point and 0.7 above the target.
                // The flight time is taken as the sum of two square-root terms, rise from the
                // throw point and fall to 0.7 above the target; horizontal force is distance over
                // that time, scaled by 100.
                float forceX = (GetTargetObject().transform.position.x + Random.Range(-0.25f,0.25f) - throwTransform.position.x) * 100
                                / (Mathf.Sqrt((y - (throwTransform.position.y))*0.2f)
                                    + Mathf.Sqrt((y - (GetTargetObject().transform.position.y + 0.7f))*0.2f)); //用二次函数法计算出x轴上的力
                // Vertical force from the same y.
                float forceY = Mathf.Sqrt(20*(y - (throwTransform.position.y))) * 100; // 计算y轴上的力
                // Same flight-time denominator as forceX. Example: with the throw point 0.7 above
                // the target and y 2 higher, each root term is sqrt(0.4) ≈ 0.63, giving about
                // 1.26, and forceY ≈ 632.
                float forceZ = 100 * (GetTargetObject().transform.position.z + Random.Range(-0.25f,0.25f) - throwTransform.position.z)
                                / (Mathf.Sqrt((y - (throwTransform.position.y))*0.2f)
                                    + Mathf.Sqrt((y - (GetTargetObject().transform.position.y + 0.7f))*0.2f)); //计算z轴上的力
                // Force is applied at a point up to 1 unit off the object's position in x and z,
                // which also sets it spinning.
                rb.AddForceAtPosition(new Vector3(forceX, forceY, forceZ),speedPoint);
            }else{
                Debug.LogError("throwObject Null");
            }
        }else{
            if(getDistance() < meleeAttackRange && hp > 0){
                switch(attackDirection){
                    case AttackDirection.unknow:
                    GetTargetObject().gameObject.SendMessage("ApplyDamage", new Damage(attackPoint, this));
                    break;
                    case AttackDirection.left:
                    GetTargetObject().gameObject.SendMessage("ApplyDamageFromRight", new Damage(attackPoint, this));
                    break;
                    case AttackDirection.right:
                    GetTargetObject().gameObject.SendMessage("ApplyDamageFromLeft", new Damage(attackPoint, this));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Chooses a clip by sort, waits attackPrepareTime, cross-fades the clip, waits its
    /// length/speed, plays idle, waits attackReloadTime, then clears action so Update resumes
    /// movement. Damage handlers and OnUpdateZombieTarget stop it and set action themselves; death
    /// stops it too.
    /// </summary>
    IEnumerator attackAction(){
        action = Action.attack;
        agent.speed = 0;
        string animationName = null;
        if(zombieSort == ZombieSort.FemaleZombie || zombieSort == ZombieSort.MaleZombie || zombieSort == ZombieSort.crawl_jiangshi){
            animationName = Random.Range(0,2)!=0?"attack2":"attack1";
        }
        if(zombieSort == ZombieSort.nv_jiangshi){
            animationName = "attack";
        }
        if(zombieSort == ZombieSort.nan_jiangshi){
            animationName = "attack";
        }
        if(zombieSort == ZombieSort.remote_jiangshi){
            animationName = "throw";
        }
        if(zombieSort == ZombieSort.dog_jiangshi){
            animationName = "attack";
        }
         yield return new WaitForSeconds(attackPrepareTime);
        // With no clip for the sort, getAnimationTime(null) matches no state and returns 0, so
        // only the two waits remain.
        if(animationName!=null){
            resetSpeed();
            animation.CrossFade (animationName);
        }else{
            Debug.Log("Loss attackAction anime");
        }
        yield return new WaitForSeconds(getAnimationTime(animationName));
        // Recording idle makes Update see a mismatch with Move and replay the move clip once
        // action is cleared.
        playAnimation("idle");
        yield return new WaitForSeconds(attackReloadTime);
        action = Action.none;
    }

    /// <summary>
    /// Clearing currentAnimationName makes Update replay the state clip once action returns to
    /// none, after the hit clip's duration.
    /// </summary>
    IEnumerator hitAction(string name){
        action = Action.hit;
        currentAnimationName = null;
        resetSpeed();
        animation.CrossFade (name);
        yield return new WaitForSeconds(getAnimationTime(name));
        action = Action.none;
    }

    /// <summary>
    /// Body hits subtract damage as is. A surviving zombie not already reacting gets a hit clip,
    /// which stops any attack in progress. dog_jiangshi never reacts, and a lethal hit is left to
    /// Update's death branch.
    /// </summary>
    public virtual void OnBodyAttacked(float damage){
        if(this.state != State.Dead){
            this.hp = this.hp - damage;
            if(this.hp > 0 && this.action != Action.hit && zombieSort != ZombieSort.dog_jiangshi){
                StopAllCoroutines();

                this.action = Action.hit;
                if(zombieSort == ZombieSort.FemaleZombie 
                    || zombieSort == ZombieSort.MaleZombie 
                    || zombieSort == ZombieSort.crawl_jiangshi){
                    StartCoroutine(hitAction("hit1"));
                }
                if(zombieSort == ZombieSort.nv_jiangshi 
                    || zombieSort == ZombieSort.nan_jiangshi
                    || zombieSort == ZombieSort.remote_jiangshi){
                    StartCoroutine(hitAction("hit"));
                }
            }         
        }
    }
    /// <summary>
    /// Head hits count double, e.g. 30 damage removes 60 hp, and report a headshot even when
    /// lethal; otherwise the reaction rules match body hits, using hit2 instead of hit1.
    /// </summary>
    public virtual void OnHeadAttacked(float damage){
        if(this.state != State.Dead){
            this.hp = this.hp - damage*2f;
            if(storyGameObject!=null){
                storyGameObject.SendMessage("addHeadShot", (object)0);
            }
            if(this.hp > 0 && this.action != Action.hit && zombieSort != ZombieSort.dog_jiangshi){
                StopAllCoroutines();
                

                this.action = Action.hit;
                if(zombieSort == ZombieSort.FemaleZombie 
                    || zombieSort == ZombieSort.MaleZombie 
                    || zombieSort == ZombieSort.crawl_jiangshi){
                    StartCoroutine(hitAction("hit2"));
                }
                if(zombieSort == ZombieSort.nv_jiangshi 
                    || zombieSort == ZombieSort.nan_jiangshi
                    || zombieSort == ZombieSort.remote_jiangshi){
                    StartCoroutine(hitAction("hit"));
                }
            }
        }
    }
    
    /// <summary>
    /// Measures to whatever GetTargetObject returns, so to the attract target while it is active.
    /// </summary>
    private float getDistance(){
        return Vector3.Distance(zombieObject.transform.position, GetTargetObject().transform.position);
    }

    private float getFollowTargetDistance(){
        return Vector3.Distance(zombieObject.transform.position, followTarget.position);
    }

    float getSpeed(){
        if(zombieSort == ZombieSort.dog_jiangshi){
            return 3f;
        }else{
            return speedDic[moveMode];
        }
        
    }

    /// <summary>
    /// Move clips are named after the MoveMode values, so the model needs shamble, walk or run
    /// clips for the modes it uses. Returns null for unknow, and for an unlisted sort when dead.
    /// </summary>
    string getAnimationName(State state){
       switch(state){
           case State.Idle:
            return "idle";
           case State.Move:
            return moveMode.ToString();
           case State.Dead:
            switch(zombieSort){
                case ZombieSort.FemaleZombie:
                case ZombieSort.MaleZombie:
                 return "fallBack";
                case ZombieSort.nv_jiangshi:
                case ZombieSort.nan_jiangshi:
                case ZombieSort.crawl_jiangshi:
                case ZombieSort.remote_jiangshi:
                case ZombieSort.dog_jiangshi:
                 return "die";
            }
           break;
       }
       return null;
    }

    /// <summary>
    /// Inverse of getAnimationName. Attack and hit clips map to unknow, which never equals state at
    /// the comparison in Update, since unknow was already turned into Idle there.
    /// </summary>
    State getAnimationState(string animationName){
        if(animationName == null){
            return State.unknow;
        }else if (animationName.Equals("shamble") || animationName.Equals("walk") || animationName.Equals("run")){
            return State.Move;
        }else if(animationName.Equals("idle")){
            return State.Idle;
        }else if(animationName.Equals("fallBack") || animationName.Equals("die")){
            return State.Dead;
        }
        return State.unknow;
    }

    void playAnimation(string name){
        resetSpeed();
        currentAnimationName = name;
        animation.CrossFade (name);
    }
    
    void playQueuedAnimation(string name){
        resetSpeed();
        currentAnimationName = name;
        animation.PlayQueued(name);
    }
    
    /// <summary>
    /// True when any enabled clip that is neither looping nor ping-pong has not yet reached its
    /// length.
    /// </summary>
    bool isOnceAnimationPlaying(){
        foreach(AnimationState a in animation){
            if(a.enabled && a.wrapMode != WrapMode.Loop && a.wrapMode != WrapMode.PingPong ){
                if(a.time < a.length){
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Playback duration in seconds: length 2 at speed 0.5 gives 4; returns 0 when no clip has this
    /// name.
    /// </summary>
    float getAnimationTime(string name){
        foreach (AnimationState s in animation)
        {
            if(s.name == name){
                return s.length/s.speed;
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs once after death: colliders are disabled at once, and after one second the renderers
    /// switch to the dissolve shader and Update starts the fade.
    /// </summary>
    IEnumerator BodyDispear(){
        agent.enabled = false;

        Collider headCollider = zombieHead.gameObject.GetComponent<Collider>();
        if(headCollider!=null){
            headCollider.enabled = false;
        }
        Collider bodyCollider = zombieBody.gameObject.GetComponent<Collider>();
        if(bodyCollider!=null){
            bodyCollider.enabled = false;
        }
        yield return new WaitForSeconds(1f);
        startDissolve = true;
		
		//溶解效果赋值
		foreach (Renderer renderer in mRenderers)
		{
		    renderer.material.shader = shaderDissolve;
		    renderer.material.SetTexture("_DissolveSrc", ResourcesByPrefab.LoadTextureByPrefab("Shaders/p_clouds"));
		}
    }

    /// <summary>
    /// Returns null when the Animation component has no clip state of that name.
    /// </summary>
    private AnimationState animateWithName(string name){
        foreach (AnimationState s in animation)
        {
            if(s.name == name){
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// The attract target wins only while the zombie is at least meleeAttackRange from the followed
    /// player; closer than that, it keeps the player.
    /// </summary>
    GameObject GetTargetObject(){
        if(playerPropsManager != null && playerPropsManager.zombieAttractTarget != null && getFollowTargetDistance() >= meleeAttackRange ){
            return playerPropsManager.zombieAttractTarget.gameObject;
        }else{
            return this.followTarget.gameObject;
        }
    }

    // 沖擊波清理空target
    public void OnUpdateZombieTarget(){
        if(this.gameObject!=null && state != State.Dead){
            // A running attack or hit stops with its action, and Update replays the state clip,
            // so no second attack starts alongside it.
            StopAllCoroutines();
            currentAnimationName = null;
            this.action = Action.none;
        }
    }

    /// <summary>
    /// Unsubscribes both handlers so the manager's events stop calling into this destroyed
    /// component.
    /// </summary>
    public void OnDestroy(){
       if(this.playerPropsManager!=null){
            this.playerPropsManager.updatezombieMotionSpeedHandle -=resetPlayingAnimationSpeed;
            this.playerPropsManager.updateZombieTargetHandle -=OnUpdateZombieTarget;
        }
    }

    private void OnTriggerEnter(Collider c){
        Debug.Log("OnTriggerEnter");
    }

    void OnCollisionEnter(Collision c){
        Debug.Log("OnCollisionEnter");
    }

    void OnControllerColliderHit(ControllerColliderHit c) {
        Debug.Log("OnControllerColliderHit");
    }

}
