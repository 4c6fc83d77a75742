/*
 * Makes a preview gun fire in random bursts using a two-state machine. OnEnable builds the machine
 * once, zeroes the local rotation and picks idle or fire at even odds, and Update ticks the
 * machine. Idle waits 2 to 4 s and then picks again at random. Fire shoots every fireSpeed seconds
 * for a time derived from fireSpeed and then always goes to idle. WeaponUI3DController sets
 * fireSpeed through SetFireSpeed.
 */
using UnityEngine;

public class WeaponUIFire : MonoBehaviour
{
    public float speed;

    public float fireSpeed;

    FSMStateMachine stateMachine;
    WeaponIdleState idleState;
    FireState fireState;

    // Use this for initialization
    void Start()
    {

    }

    void changeToRandomState()
    {
        // The integer Range excludes its upper bound, so this yields 0 or 1, a 50/50 choice.
        if (Random.Range(0, 2) == 0)
        {
            stateMachine.changeToNextState(fireState);
        }
        else
        {
            stateMachine.changeToNextState(idleState);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // OnEnable runs before the first Update, so stateMachine already exists here.
        stateMachine.FSMUpdate();
    }

    void OnEnable()
    {
        // The states are built only on the first enable. Later enables reuse them and only restart
        // from a random state.
        if (stateMachine == null)
        {
            stateMachine = new FSMStateMachine();
            idleState = new WeaponIdleState(stateMachine, this);
            fireState = new FireState(stateMachine, this);
        }

        this.transform.localRotation = Quaternion.identity;

        changeToRandomState();
    }

    void OnDisable()
    {

    }

    void Fire()
    {
        // Uses the same lookup as WeaponUI3DController.startFire: the first Animation on an active
        // object gets its Fire clip rewound and replayed.
        Animation[] animations = transform.GetComponentsInChildren<Animation>();
        Animation anim = null;
        foreach (Animation animation in animations)
        {
            if (animation.gameObject.activeSelf)
            {
                anim = animation;
                break;
            }
        }


        if (anim != null)
        {
            anim["Fire"].normalizedTime = 0;
            anim.Play("Fire");
        }
    }

    /// <summary>
    /// A new value takes effect at the next shot check and at the next entry into the fire state,
    /// where it also sets the burst length.
    /// </summary>
    public void SetFireSpeed(float fireSpeed)
    {
        this.fireSpeed = fireSpeed;
    }


    class WeaponIdleState : FSMBaseState
    {
        WeaponUIFire weaponUIFire;

        float endTime;

        public WeaponIdleState(FSMStateMachine stateMachine, WeaponUIFire weaponUIFire)
            : base(stateMachine)
        {
            this.weaponUIFire = weaponUIFire;
        }

        public override void DoEnter()
        {
            // The float Range gives an idle period of 2 to 4 s.
            endTime = Time.time + Random.Range(2.0f,4.0f);
        }

        public override void DoExecute()
        {
            if (Time.time > endTime)
            {
                weaponUIFire.changeToRandomState();
            }
        }


        public override void DoExit()
        {
            
        }
    }

    class FireState : FSMBaseState
    {
        WeaponUIFire weaponUIFire;
        float endTime;

        float lastFireTime;

        public FireState(FSMStateMachine stateMachine, WeaponUIFire weaponUIFire) : base(stateMachine)
        {
            this.weaponUIFire = weaponUIFire;
        }

        public override void DoEnter()
        {
            // The burst lasts a random time between min(2×fireSpeed, 1) and min(10×fireSpeed, 3)
            // seconds. fireSpeed 0.1 gives 0.2 to 1 s, and fireSpeed 0.5 gives 1 to 3 s.
            float minBurst = weaponUIFire.fireSpeed * 2.0f;
            float maxBurst = weaponUIFire.fireSpeed * 10;
            if (minBurst > 1.0f)
            {
                minBurst = 1.0f;
            }
            if (maxBurst > 3.0f)
            {
                maxBurst = 3.0f;
            }
            endTime = Time.time + Random.Range(minBurst, maxBurst);

            // Setting lastFireTime to -1 makes the first frame in this state fire at once,
            // provided the game has run longer than fireSpeed − 1 seconds.
            lastFireTime = -1;
        }

        public override void DoExecute()
        {
          
            // At most one shot is fired per frame, so a fireSpeed shorter than a frame fires once
            // per frame.
            if (Time.time > lastFireTime + weaponUIFire.fireSpeed)
            {
                weaponUIFire.Fire();
                lastFireTime = Time.time;
            }

            if (Time.time > endTime)
            {
                // A burst always ends in idle, so two bursts never run back to back.
                weaponUIFire.stateMachine.changeToNextState(weaponUIFire.idleState);
            }

            
        }


        public override void DoExit()
        {

        }
    }


}
