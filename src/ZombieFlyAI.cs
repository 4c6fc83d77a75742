/*
 * Drives one flying zombie each frame. Update moves it from Idle to Move once its target is in
 * sight and flies it forward. When the target is close enough it starts a timed attack coroutine,
 * and when hp reaches zero it switches to Dead, after which BodyDispear and the dissolve counter
 * remove the object. Clips are tied to states through getAnimationName and getAnimationState, and
 * Update replays the state clip whenever currentAnimationName no longer maps to the current state.
 * The action field, shared by Update, attackAction, hitAction and OnBodyAttacked, gates new
 * attacks, movement and clip replays. A PlayerPropsManager, when found, supplies motion speed, the
 * enemy tag and an optional attract target through events subscribed in Start and removed in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class ZombieFlyAI : MonoBehaviour
{ 
    public enum State
    { 
        /// <summary>
        /// Update turns this into Idle on the next frame; getAnimationState also returns it for a
        /// null or unknown clip name, which forces the state clip to be replayed.
        /// </summary>
        unknow = -1,
        Idle = 0, 
        Move = 1,
        Dead = 2
    }

    /// <summary>
    /// While this is not none, Update starts no new attack, doesn't move the zombie and, unless it
    /// is dead, doesn't replay the state clip.
    /// </summary>
    public enum Action
    {
        none = 0,
        attack = 1,
        hit = 2
    }

    public enum ZombieSort
    {
        FemaleZombie = 0,
        MaleZombie = 1,
        nan_jiangshi = 2,
        nv_jiangshi = 3,
        crawl_jiangshi = 4,
        remote_jiangshi = 5,
        fly_jiangshi = 6,
    }

    public Renderer mRenderer;
    private Shader shaderDissolve;
    /// <summary>
    /// Dissolve rate per second: at 0.5 the amount goes from 0 to 1 in 2 seconds, and the object is
    /// then destroyed.
    /// </summary>
    private float m_fDestruktionSpeed = 0.5f;      
    /// <summary>
    /// Dissolve progress written to the shader's _Amount; it only counts up once startDissolve is
    /// set.
    /// </summary>
    private float m_fTime = 0f; 
    private  bool startDissolve = false;
  
                            
    public bool isInitiative = true;
    /// <summary>
    /// Object whose Animation and position are used; Start falls back to this GameObject when none
    /// is assigned.
    /// </summary>
    public GameObject zombieObject = null;
    private string currentAnimationName;
    private ZombieBody zombieBody = null;
    public  float angularSpeed = 1;
    /// <summary>
    /// Position taken from the target when targeting is initialised or updated; steering aims at it
    /// plus attackPositionOffset, so a target that moves later is not followed.
    /// </summary>
    private Vector3 target;
    private float lastModifiedTargetTime;
    private PlayerPropsManager playerPropsManager;
    /// <summary>
    /// Random offset of up to 0.5 in x and y, rotated into the target's frame, which spreads the
    /// aim points around the target.
    /// </summary>
    private Vector3 attackPositionOffset;

    public bool isRandomMoveMode = true;
    public bool hasCrawl = true;

    public float hp = 100;
    public float attackPoint = 1;
    public string enemyTag = "Player";
    /// <summary>
    /// At zero or below the zombie starts moving without a range check; otherwise it starts only
    /// once the target is closer than this.
    /// </summary>
    public float sightDistance = -1;
    public float meleeAttackRange = 2;
    /// <summary>
    /// Attack range used instead of meleeAttackRange while an attract target is being chased.
    /// </summary>
    public float meleeAttackFollowRange = 1;
    /// <summary>
    /// Pause after an attack before action returns to none; Start adds a random 0.5 to 1.5 s to it.
    /// </summary>
    public float attackReloadTime = 0.5f;
    /// <summary>
    /// Delay between entering the attack action and playing the attack clip.
    /// </summary>
    public float attackPrepareTime = 0.5f;
    /// <summary>
    /// Counted down by the distance moved each frame; while it is positive the zombie flies
    /// straight without turning.
    /// </summary>
    public float straightFlyDistance = 2;   // The distance of flying in a straight line

    public bool isLive = true;

    public State state;
    public Action action;
    private Animation animation;
    private Transform followTarget;

    public ZombieSort zombieSort = ZombieSort.FemaleZombie;

    void Start()
    { 
        // Loaded here for BodyDispear, which puts it on mRenderer when the body starts to
        // dissolve.
        shaderDissolve = Shader.Find("Dissolve/Dissolve_TexturCoords_mobile");
        if (zombieObject == null)
        {
            zombieObject = gameObject;
        }
        Debug.Log("init zombieObject:" + zombieObject + " " + gameObject);
        // The player object is looked up by exact name; without it there is no manager, so speed
        // is randomised and the default enemyTag is kept.
        GameObject playerMain = GameObject.Find("!!!FPS Player Main");
        if(playerMain != null)
        {
            playerPropsManager = playerMain.GetComponent<PlayerPropsManager>();
            // Both handlers are removed again in OnDestroy.
            playerPropsManager.updatezombieMotionSpeedHandle += resetPlayingAnimationSpeed;
            playerPropsManager.updateZombieTargetHandle += OnUpdateZombieTarget;
            enemyTag = playerPropsManager.enemyTag;
        }
        // Must be set before resetSpeed and playAnimation, which iterate and play on it.
        animation = zombieObject.GetComponent<Animation>();
        resetSpeed();
        playAnimation(getAnimationName(state));
        // Requires an object tagged enemyTag in the scene, since FindGameObjectWithTag returns
        // null when there is none.
        followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform;
        isLive = true; 
        zombieBody = GetComponentInChildren<ZombieBody>();
        lastModifiedTargetTime = 0;
        // Runs after followTarget and playerPropsManager are set; GetTargetObject reads both, and
        // without a manager it targets followTarget.
        initZombieTarget();

        // Gives each zombie its own rhythm, e.g. a reload time of 0.5 becomes something between
        // 1.0 and 2.0.
        attackReloadTime += Random.Range(0.5f, 1.5f);

        // A zombie that starts out chasing an attract target turns at up to 1000 degrees per
        // second, so it takes the new heading almost at once.
        if (isZombieAttractTarget())
        {
            angularSpeed = 1000;
        }
    } 

    /// <summary>
    /// Handler for a change in motion speed: clearing the state and clip name makes Update replay
    /// the state clip through playAnimation, which reapplies the speeds; a dead zombie keeps its
    /// die clip.
    /// </summary>
    private void resetPlayingAnimationSpeed()
    {
        if(state != State.Dead)
        {
            state = State.unknow;
            currentAnimationName = null;
        }
    }

    private void resetSpeed()
    {
        // Without a manager this is a random 0.8 to 1.2, drawn again on every call.
        float motionSpeed = 1 + Random.Range(-0.2f, 0.2f);
        if(playerPropsManager != null)
        {
            motionSpeed = playerPropsManager.zombieMotionSpeed;
        }
        foreach (AnimationState animationState in animation)
        { 
            animationState.speed = 1 * motionSpeed;
        }
        // Hit and walk are then scaled relative to the base, e.g. a motion speed of 1.0 gives hit
        // 0.6 and walk 1.6; both clips must exist, since animateWithName returns null otherwise.
        animateWithName("hit").speed = 0.6f * motionSpeed;
        animateWithName("walk").speed = 1.6f * motionSpeed;
    }

    void Update()
    {
        // unknow lasts only until this point; see resetPlayingAnimationSpeed.
        if (state == State.unknow)
        {
            state = State.Idle;            
        }
        if (state == State.Idle && followTarget != null)
        { 
            bool canMove = false;
            if (sightDistance > 0)
            {
                float distance = getDistance();
                if (distance < sightDistance)
                {
                    canMove = true;
                }
            }
            else
            {
                canMove = true;
            }
            if (canMove)
            {
                state = State.Move;
                
            }
        }

        // Checked before the Move block, whose distance reads the target.
        if (state == State.Move && (followTarget == null || followTarget.transform == null))
        {
            state = State.Idle;
        }
        if (state == State.Move)
        {
            float distance = getDistance();
            Vector3 relative = GetTargetObject().transform.position - transform.position;
            relative.y = 0;
            Quaternion targetRotation = Quaternion.LookRotation(relative);
            float angle = Quaternion.Angle(targetRotation, transform.rotation);
            // An attack starts only while no attack or hit is running; attackAction sets action
            // back to none after its clip and reload time.
            if (hp > 0 && distance < GetMeleeAttackRange() && action == Action.none)
            {
                action = Action.attack;
                StartCoroutine("attackAction");
            }
        }
        // This runs after the attack check, so an attack started this same frame is also stopped
        // below.
        if (hp <= 0 && state != State.Dead)
        {
            Debug.Log("Get into Dead:" + Time.frameCount);
            state = State.Dead;
            isLive = false;
            // A running attack is stopped so its clip can't replace the die animation.
            StopCoroutine("attackAction");

            // BodyDispear adds a Rigidbody and, a second later, starts the dissolve handled near
            // the end of Update.
            StartCoroutine("BodyDispear");
        }
        // Replays the state clip when the current clip name maps to another state, e.g. after a
        // hit clears currentAnimationName; while an attack or hit runs it waits, except for death.
        if (state != getAnimationState(currentAnimationName))
        {
            if (action == ZombieFlyAI.Action.none || state == State.Dead)
            {
                if(state == State.Dead)
                {
                    Debug.Log("fly zombie is playing dead:" + GetInstanceID());
                }
                string animationName = getAnimationName(state);
                playAnimation(animationName);
            }
        }

        if(startDissolve == true )
        {
            // At speed 0.5 this reaches 1 after 2 seconds, and the object is destroyed; until then
            // _Amount rises with it.
            m_fTime += Time.deltaTime * m_fDestruktionSpeed;
  
            if (m_fTime >= 1.0f)
            { 
                Destroy(gameObject);
            }
            else
            { 
                Debug.Log("startDissolve:" + m_fTime);
                mRenderer.material.SetFloat("_Amount", m_fTime);
            } 
        }

        // Movement runs only while no attack or hit is active, so the zombie holds its position
        // during an attack.
        if(state == State.Move && action == Action.none)
        {
            float motionSpeed = 1;
            if (playerPropsManager != null)
            {
                motionSpeed = playerPropsManager.zombieMotionSpeed;
            }
            if (straightFlyDistance > 0)
            {
                // Distance per frame is deltaTime × 0.9 × 5 × motion speed, e.g. 4.5 units per
                // second at speed 1.
                float distance = Time.deltaTime * getSpeed() * 5 * motionSpeed;
                gameObject.transform.position = gameObject.transform.position + transform.rotation * new Vector3(0, 0, distance);
                // Once this drops to zero or below, the else branch takes over and steers.
                straightFlyDistance -= distance;
            }
            else
            {
                gameObject.transform.position = gameObject.transform.position + transform.rotation * new Vector3(0, 0, Time.deltaTime * getSpeed() * 5 * motionSpeed);
                // adjust the direction
                Quaternion q = Quaternion.FromToRotation(new Vector3(0, 0, 1), -transform.position + target + attackPositionOffset);
                // Roll is removed so the body stays upright.
                q.eulerAngles = new Vector3(q.eulerAngles.x, q.eulerAngles.y, 0);
                // The turn is limited to angularSpeed degrees per second.
                Quaternion rotation = Quaternion.RotateTowards(gameObject.transform.rotation, q, Time.deltaTime * angularSpeed);
                gameObject.transform.rotation = rotation;
            }
            
        }
    }

    // animation event begin 
    public void attackTarget(ZombieAIV2.AttackDirection attackDirection)
    { 
        // Called from the attack clip, so the check happens when the event fires: damage lands
        // only if the target is within meleeAttackRange (not the follow range) and hp is positive.
        if (getDistance() < meleeAttackRange && hp > 0)
        {
            // ApplyDamage is sent by message to the scripts on the target object, with attackPoint
            // and this zombie as the source.
            GetTargetObject().gameObject.SendMessage("ApplyDamage", new Damage(attackPoint, this));
        }
    } 
    // animation event end 

    private IEnumerator attackAction()
    {
        // Sequence: wait attackPrepareTime, play attack, wait for its length at its current speed,
        // cross-fade to idle, wait attackReloadTime, then set action to none. E.g. 0.5 + 1.0 + 1.5
        // s keeps action at attack for 3 s.
        action = Action.attack;
        string animationName = "attack"; 
        yield return new WaitForSeconds(attackPrepareTime);
        if (animationName != null)
        {
            resetSpeed();
            // Played directly, so currentAnimationName keeps the state clip's name while the
            // attack clip runs.
            animation.Play(animationName);
        }
        else
        {
            Debug.Log("Loss attackAction anime");
        }
        yield return new WaitForSeconds(getAnimationTime(animationName));
        // This sets currentAnimationName to idle, so in Move, Update cross-fades back to walk once
        // action returns to none.
        playAnimation("idle");
        yield return new WaitForSeconds(attackReloadTime);
        action = Action.none;
    }

    private IEnumerator hitAction(string name)
    {
        action = Action.hit;
        // A null name maps to unknow, so Update replays the state clip once the hit ends.
        currentAnimationName = null;
        resetSpeed();
        animation.Play(name);
        // Waits for the hit clip's length divided by its speed of 0.6 × motion speed.
        yield return new WaitForSeconds(getAnimationTime(name));
        action = Action.none;
    }

    /// <summary>
    /// Subtracts damage unless the zombie is dead. A survivor that isn't already in a hit has its
    /// attack and any other coroutine stopped and plays hit. Damage that takes hp to zero starts no
    /// hit, and Update switches the zombie to Dead on its next frame.
    /// </summary>
    public virtual void OnBodyAttacked(float damage)
    {
        if (state != State.Dead)
        {
            hp -= damage;
            if (hp > 0 && (action != Action.hit))
            {
                StopAllCoroutines();
                action = Action.hit;
                StartCoroutine(hitAction("hit"));
            }
        }
    }

    /// <summary>
    /// Distance to the current target, which becomes the attract target while the followed player
    /// is out of melee range.
    /// </summary>
    float getDistance()
    {
        return Vector3.Distance(zombieObject.transform.position, GetTargetObject().transform.position);
    }

    /// <summary>
    /// Distance to the followed player, whatever the attract target; followTarget must be set.
    /// </summary>
    float getFollowTargetDistance()
    {
        return Vector3.Distance(zombieObject.transform.position, followTarget.position);
    }

    /// <summary>
    /// Constant base speed; Update multiplies it by 5 and by the motion speed.
    /// </summary>
    float getSpeed()
    {
        return 0.9f;
    }

    /// <summary>
    /// Maps each state to its looping clip; unknow has no clip and gives null.
    /// </summary>
    private string getAnimationName(State state)
    {
        switch (state)
        {
            case State.Idle: return "idle";
            case State.Move: return "walk";
            case State.Dead: return "die";
        }
        return null;
    }

    /// <summary>
    /// Inverse of getAnimationName that also accepts shamble, run and fallBack; any other name,
    /// such as attack or hit, gives unknow, which never matches a live state.
    /// </summary>
    private State getAnimationState(string animationName)
    {
        if (animationName == null)
        {
            return State.unknow;
        }
        if (animationName.Equals("shamble") || animationName.Equals("walk") || animationName.Equals("run"))
        {
            return State.Move;
        }
        else if (animationName.Equals("idle"))
        {
            return State.Idle;
        }
        else if (animationName.Equals("fallBack") || animationName.Equals("die"))
        {
            return State.Dead;
        }
        else
        {
            return State.unknow;
        }
    }

    /// <summary>
    /// Reapplies speeds, records the name that Update compares with the state, and cross-fades to
    /// it.
    /// </summary>
    private void playAnimation(string name)
    {
        resetSpeed();
        currentAnimationName = name;
        animation.CrossFade(name);
    }

    /// <summary>
    /// Same as playAnimation, but queues the clip after the current one.
    /// </summary>
    private void playQueuedAnimation(string name)
    {
        resetSpeed();
        currentAnimationName = name; 
        animation.PlayQueued(name);
    } 

    /// <summary>
    /// True while any enabled clip that neither loops nor ping-pongs has not yet reached its end.
    /// </summary>
    bool isOnceAnimationPlaying()
    {
        foreach (AnimationState animationState in animation)
        {
            if (animationState.enabled && 
                animationState.wrapMode != WrapMode.Loop && 
                animationState.wrapMode != WrapMode.PingPong &&
                animationState.time < animationState.length)
            { 
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clip duration in seconds at its current speed, e.g. a 1.2 s clip at speed 0.6 takes 2 s;
    /// returns 0 when no clip has that name.
    /// </summary>
    private float getAnimationTime(string name)
    {
        foreach (AnimationState animationState in animation)
        { 
            if (animationState.name == name)
            {
                return (animationState.length / animationState.speed);
            }
        }
        return 0;
    }

    /// <summary>
    /// The Rigidbody, with rotation frozen, hands the body to physics. A second later the dissolve
    /// shader and texture are applied, and Update starts raising _Amount; mRenderer must be
    /// assigned.
    /// </summary>
    private IEnumerator BodyDispear()
    {
        Rigidbody body = gameObject.AddComponent<Rigidbody>();
        body.freezeRotation = true;
        yield return new WaitForSeconds(1);
        startDissolve = true;
        mRenderer.material.shader = shaderDissolve;
        mRenderer.material.SetTexture("_DissolveSrc", ResourcesByPrefab.LoadTextureByPrefab("Shaders/p_clouds"));
    }

    /// <summary>
    /// Linear search by clip name; returns null when no clip matches.
    /// </summary>
    private AnimationState animateWithName(string name)
    {
        foreach (AnimationState animationState in animation)
        {
            if (animationState.name == name)
            {
                return animationState;
            }
        }
        return null;
    }

    /// <summary>
    /// With an attract target present, it is chased while the player is at least meleeAttackRange
    /// away, and otherwise the player is. E.g. with range 2, a player 5 away gives the attract
    /// target and one 1.5 away gives the player.
    /// </summary>
    private GameObject GetTargetObject()
    {
        if (playerPropsManager != null && playerPropsManager.zombieAttractTarget != null)
        {
            if (getFollowTargetDistance() >= meleeAttackRange)
            {
                return playerPropsManager.zombieAttractTarget.gameObject;
            }
        }
        return followTarget.gameObject;
    }

    /// <summary>
    /// Follows the same rule as GetTargetObject: the follow range applies exactly when the attract
    /// target is the target.
    /// </summary>
    private float GetMeleeAttackRange()
    {
        if (playerPropsManager != null && playerPropsManager.zombieAttractTarget != null)
        {
            if (getFollowTargetDistance() >= meleeAttackRange)
            {
                return meleeAttackFollowRange;
            }
        }
        return meleeAttackRange;
    }

    /// <summary>
    /// True under the same condition that makes the attract target the current target.
    /// </summary>
    private bool isZombieAttractTarget()
    {
        if (playerPropsManager != null && playerPropsManager.zombieAttractTarget != null)
        {
            if (getFollowTargetDistance() >= meleeAttackRange)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes the target position once and picks a new aim offset, with x and y each in −0.5..0.5,
    /// rotated by the target's rotation so it lies in the target's own plane.
    /// </summary>
    public void initZombieTarget()
    {
        if(gameObject != null)
        { 
            action = Action.none;
        }
        target = GetTargetObject().transform.position;
        float attackOffsetX = Random.Range(-0.5f, 0.5f);
        float attackOffsetY = Random.Range(-0.5f, 0.5f);
        attackPositionOffset = new Vector3(attackOffsetX, attackOffsetY, 0);
        attackPositionOffset = GetTargetObject().transform.rotation * attackPositionOffset;
    }

    /// <summary>
    /// Handler for a change of the manager's target: it resets the aim as initZombieTarget does and
    /// raises angularSpeed to 1000, so the zombie turns almost at once toward the new aim point.
    /// </summary>
    public void OnUpdateZombieTarget()
    {
        if(gameObject != null && state != State.Dead)
        { 
            // A running attack or hit stops with its action, and Update replays the state clip,
            // so no second attack starts alongside it.
            StopAllCoroutines();
            currentAnimationName = null;
            action = Action.none;
        }
        target = GetTargetObject().transform.position;
        float attackOffsetX = Random.Range(-0.5f, 0.5f);
        float attackOffsetY = Random.Range(-0.5f, 0.5f);
        attackPositionOffset = new Vector3(attackOffsetX, attackOffsetY, 0);
        attackPositionOffset = GetTargetObject().transform.rotation * attackPositionOffset;
        angularSpeed = 1000;
    }

    /// <summary>
    /// Removes the handlers added in Start, so the manager no longer calls into this zombie after
    /// it is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if(playerPropsManager != null)
        {
            playerPropsManager.updatezombieMotionSpeedHandle -= resetPlayingAnimationSpeed;
            playerPropsManager.updateZombieTargetHandle -= OnUpdateZombieTarget;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        Debug.Log("OnTriggerEnter");
    }

    private void OnCollisionEnter(Collision c)
    {
        Debug.Log("OnCollisionEnter");
    }
    private void OnControllerColliderHit(ControllerColliderHit c)
    {
        Debug.Log("OnControllerColliderHit");
    }
}
