/*
 * Turns a preview gun's first child about its local y axis using a state machine. On the first
 * enable it takes child 0 as the rotation item and builds a rotation state and a fire state. Every
 * enable zeroes both rotations and enters rotation, and Update ticks the machine. The rotation
 * state spins the item at speed degrees per second for 3 to 6 s, then picks again through
 * changeToRandomState.
 */
using UnityEngine;

public class WeaponUIRotation : MonoBehaviour {

    public float speed;

    public float fireSpeed;

    FSMStateMachine stateMachine;
    RotationState rotationState;
    FireState fireState;

    GameObject rotationItem;
	// Use this for initialization
	void Start () {
	    
	}

    void changeToRandomState()
    {
        // This always selects the rotation state, so each pass starts a fresh 3 to 6 s period.
        stateMachine.changeToNextState(rotationState);
    }

	
	// Update is called once per frame
	void Update () {
        stateMachine.FSMUpdate();
	}

    void OnEnable()
    {
        if (stateMachine == null)
        {
            // The object needs at least one child. The child is fixed on the first enable and kept
            // across later enables.
            rotationItem = transform.GetChild(0).gameObject;
            stateMachine = new FSMStateMachine();
            rotationState = new RotationState(stateMachine, this);
            fireState = new FireState(stateMachine,this);
        }

        // Both the item and this object return to identity on every enable, so the spin restarts
        // from a known pose.
        rotationItem.transform.localRotation = Quaternion.identity;
        this.transform.localRotation = Quaternion.identity;


        changeToRandomState();
    }

    void OnDisable()
    {

    }

    void Fire()
    {
        // Uses the same lookup as WeaponUIFire.Fire: the first Animation on an active object gets
        // its Fire clip rewound and replayed.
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
    /// Stores the rate sent by WeaponUI3DController, which the fire state uses for both its shot
    /// interval and its burst length.
    /// </summary>
    public void SetFireSpeed(float fireSpeed)
    {
        this.fireSpeed = fireSpeed;
    }

    class RotationState : FSMBaseState
    {
        WeaponUIRotation weaponUIRotation;
        float endTime;

      

        public RotationState(FSMStateMachine stateMachine, WeaponUIRotation weaponUIRotation)
            : base(stateMachine)
        {
            this.weaponUIRotation = weaponUIRotation;
        }

        public override void DoEnter()
        {
            // Each rotation period lasts a random 3 to 6 s.
            endTime = Time.time + Random.Range(3.0f, 6.0f);
        }

        public override void DoExecute()
        {
            // The Euler angles are read back and rebuilt every frame, and a positive speed lowers
            // the y angle. speed 90 at 60 fps turns 1.5° per frame.
            Vector3 rot = weaponUIRotation.rotationItem.transform.localRotation.eulerAngles;
            rot.y -= weaponUIRotation.speed * Time.deltaTime;
            weaponUIRotation.rotationItem.transform.localRotation = Quaternion.Euler(rot);
            if (Time.time > endTime)
            {
                // On timeout the rotation state is entered again, which restarts the timer while
                // the item's angle carries over.
                weaponUIRotation.changeToRandomState();
            }
        }


        public override void DoExit()
        {

        }
    }

    class FireState : FSMBaseState
    {
        WeaponUIRotation weaponUIRotation;
        float endTime;

        float lastFireTime;

        public FireState(FSMStateMachine stateMachine, WeaponUIRotation weaponUIRotation) : base(stateMachine)
        {
            this.weaponUIRotation = weaponUIRotation;
        }

        /// <summary>
        /// The burst length follows the same rule as WeaponUIFire: a random time between
        /// min(2×fireSpeed, 1) and min(10×fireSpeed, 3) seconds. fireSpeed 0.2 gives 0.4 to 2 s.
        /// </summary>
        public override void DoEnter()
        {
            float minBurst = weaponUIRotation.fireSpeed * 2.0f;
            float maxBurst = weaponUIRotation.fireSpeed * 10;
            if (minBurst > 1.0f)
            {
                minBurst = 1.0f;
            }
            if (maxBurst > 3.0f)
            {
                maxBurst = 3.0f;
            }
            endTime = Time.time + Random.Range(minBurst, maxBurst);

            // Setting lastFireTime to -1 lets the first frame in the state fire immediately once
            // the game has run longer than fireSpeed − 1 seconds.
            lastFireTime = -1;
        }

        public override void DoExecute()
        {
          
            // At most one shot is fired per frame, however small fireSpeed is.
            if (Time.time > lastFireTime + weaponUIRotation.fireSpeed)
            {
                weaponUIRotation.Fire();
                lastFireTime = Time.time;
            }

            if (Time.time > endTime)
            {
                // When the burst ends, control goes through changeToRandomState, which selects
                // rotation.
                weaponUIRotation.changeToRandomState();
            }

            
        }


        public override void DoExit()
        {

        }
    }
}
