/*
 * Spins a weapon's first child and fires it in timed bursts. OnEnable builds the state machine and
 * both states once. It then resets the child's rotation, enters the fire state and starts the
 * StartAnimation loop, which turns the child with iTween and toggles isFiring. Update ticks the
 * state machine only while isFiring is true, so FireState shoots only inside those windows. Both
 * states read rotationItem, speed and fireSpeed back from this component.
 */
using System.Collections;
using UnityEngine;

public class WeaponBoltRotationAndFire : MonoBehaviour {
    private FSMStateMachine stateMachine;
    private RotationState rotationState;
    private FireState fireState;
    private GameObject rotationItem;
    public AudioClip fireSnd;
    public float speed;
    /// <summary>
    /// Minimum seconds between shots in FireState; it also sets the burst length in
    /// FireState.DoEnter and StartAnimation.
    /// </summary>
    public float fireSpeed;
    public bool isFiring;

    private void Start() {
    }

    private class RotationState:FSMBaseState {
        private WeaponBoltRotationAndFire weaponBoltRotationAndFire;
        private float endTime;

        public RotationState(FSMStateMachine stateMachine, WeaponBoltRotationAndFire weaponBoltRotationAndFire):base(stateMachine) {
            this.weaponBoltRotationAndFire = weaponBoltRotationAndFire;
        }

        public override void DoEnter() {
            endTime = Time.time+Random.Range(3f,6f);
        }

        public override void DoExecute() {
            Vector3 localEulerAngle = weaponBoltRotationAndFire.rotationItem.transform.localRotation.eulerAngles;
            // The turn is scaled by deltaTime, so speed is in degrees per second; speed 90 at 60
            // fps takes 1.5 degrees off each frame.
            localEulerAngle.y -= weaponBoltRotationAndFire.speed*Time.deltaTime;
            weaponBoltRotationAndFire.rotationItem.transform.localRotation = Quaternion.Euler(localEulerAngle);
            if(Time.time>endTime) {
                weaponBoltRotationAndFire.changeToRandomState();
            }
        }

        public override void DoExit() {

        }
    }

    private class FireState:FSMBaseState {
        private WeaponBoltRotationAndFire weaponBoltRotationAndFire;
        private float endTime;
        private float lastFireTime;

        public FireState(FSMStateMachine stateMachine, WeaponBoltRotationAndFire weaponBoltRotationAndFire):base(stateMachine) {
            this.weaponBoltRotationAndFire = weaponBoltRotationAndFire;
        }

        public override void DoEnter() {
            // Example: fireSpeed 0.2 gives 0.4 and 2, so the burst lasts 0.4 to 2 seconds. Both
            // are capped, at 1 and 3.
            float minTime = weaponBoltRotationAndFire.fireSpeed*2;
            float maxTime = weaponBoltRotationAndFire.fireSpeed*10;
            if(minTime>1) {
                minTime = 1;
            }
            if(maxTime>3) {
                maxTime = 3;
            }
            endTime = Time.time+Random.Range(minTime,maxTime);
            // Starting at -1 lets the first update after entering fire at once, unless Time.time
            // is still below fireSpeed - 1.
            lastFireTime = -1;
        }

        public override void DoExecute() {
            // Shots are spaced at least fireSpeed seconds apart and checked once a frame; with
            // fireSpeed 0.2 a shot goes on the first frame more than 0.2 s after the last one.
            if(Time.time>lastFireTime+weaponBoltRotationAndFire.fireSpeed) {
                weaponBoltRotationAndFire.Fire();
                lastFireTime = Time.time;
            }
        }

        public override void DoExit() {

        }
    }

    private void changeToRandomState() {
        stateMachine.changeToNextState(fireState);
    }

    private void Update() {
        if(isFiring) {
            stateMachine.FSMUpdate();
        }
    }

    private void OnEnable() {
        // Built only on the first enable; later enables reuse the same machine and states.
        if(stateMachine==null) {
            rotationItem = transform.GetChild(0).gameObject;
            stateMachine = new FSMStateMachine();
            rotationState = new RotationState(stateMachine,this);
            fireState = new FireState(stateMachine,this);
        }
        rotationItem.transform.localRotation = Quaternion.identity;
        changeToRandomState();
        StartCoroutine("StartAnimation");
    }

    private void OnDisable() {
        StopAllCoroutines();
    }

    private IEnumerator StartAnimation() {
        while(true) {
            isFiring = false;
            yield return new WaitForSeconds(1);
            // -327 here plus -33 later make one full -360 degree turn per loop; the waits add up
            // to 13 seconds a cycle plus the random burst.
            iTween.RotateAdd(rotationItem,new Vector3(0,-327,0),7);
            yield return new WaitForSeconds(8.5f);
            isFiring = true;
            float minTime = fireSpeed*2;
            float maxTime = fireSpeed*10;
            if(minTime>1) {
                minTime = 1;
            }
            if(maxTime>3) {
                maxTime = 3;
            }
            float endTime = Random.Range(minTime,maxTime);
            yield return new WaitForSeconds(endTime);
            isFiring = false;
            yield return new WaitForSeconds(1.5f);
            iTween.RotateAdd(rotationItem,new Vector3(0,-33,0),1);
            yield return new WaitForSeconds(2);
        }
    }

    private void Fire() {
        Animation[] anims = transform.GetComponentsInChildren<Animation>();
        Animation targetAnim = null;
        foreach(Animation anim in anims) {
            // Uses the first child Animation, in GetComponentsInChildren order, whose own
            // GameObject is active and which has a clip named Fire.
            if(anim.gameObject.activeSelf&&anim["Fire"]!=null) {
                targetAnim = anim;
                break;
            }
        }

        if(targetAnim!=null) {
            // Rewinding to 0 restarts the clip even if the previous shot is still playing; sound
            // plays only when such a clip was found.
            targetAnim["Fire"].normalizedTime = 0;
            targetAnim.Play("Fire");
            if(GameSetting.GetInstance().playerConfiguration.isSoundOn) {
                AudioSource.PlayClipAtPoint(fireSnd,Camera.main.transform.position);
            }
        }
    }

    public void SetFireSpeed(float fireSpeed) {
        this.fireSpeed = fireSpeed;
    }
}
