/*
 * Spins the prize wheel: it speeds up at upAccelerated to maxSpeed, then slows at a rate planned
 * to stop after the requested angle. It ticks a sound at each 45-degree sector and calls
 * SpinnerManager.OnSpinOver when it stops.
 */
using UnityEngine;

public class SpinnerRotationItem : MonoBehaviour {
	
	public enum State {
		Static = 0,
		Up = 1,
		Down = 2
	}
	
	public float speed;
	public float maxSpeed;
	public float upAccelerated;
	public float downAccelerated;
	public int n;
	public float deltaDegree;
	public SpinnerManager spinnerManager;
	public State state;
	private float lastRotation;
	
	//声音
	public AudioClip clip;
	// Use this for initialization
	void Start () {
		calDownAccelerated();
	}
	
	//计算减速度
	public void calDownAccelerated() {
		// Speeding up uses maxSpeed²/(2·upAccelerated) degrees, and the rest of deltaDegree plus n
		// full turns is left for braking, which must exceed that for a positive deceleration. E.g.
		// maxSpeed 720, upAccelerated 1440, deltaDegree 100, n 3: 180 up, 1000 down, 259.2
		// deceleration.
		lastRotation = this.transform.localRotation.eulerAngles.z;

		float upDegree = maxSpeed * maxSpeed / 2 / upAccelerated;
		Debug.Log("Get tt:"+upDegree);
		float downDegree = deltaDegree + 360 * n - upDegree;
		downAccelerated = maxSpeed * maxSpeed / 2 / downDegree;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(state==State.Static) {
			speed = 0;
		} else if(state==State.Up) {
			speed += upAccelerated * Time.fixedDeltaTime;
			if(speed >= maxSpeed) {
				speed = maxSpeed;
				state = State.Down;
			}
		} else if(state==State.Down) {
			
				speed -= downAccelerated * Time.fixedDeltaTime;
			if(speed <= 0) {
				speed = 0;
				state = State.Static;
				spinnerManager.OnSpinOver();
			}
		}
		
		if(speed>0) {
			Vector3 angle = transform.localRotation.eulerAngles;
			angle.z += speed * Time.fixedDeltaTime;
			transform.localRotation = Quaternion.Euler(angle);
		}

		Vector3 ea = transform.localRotation.eulerAngles;
		// Each 45-degree sector gets an index; a change since the last step plays the tick.
		int index = (int)(ea.z / 45f);
		int lastIndex = (int)(lastRotation / 45f);
		if(index!=lastIndex) {
			Debug.Log("Play sound:"+index+" "+lastIndex);
			NGUITools.PlaySound(clip);
		}

		ea = transform.localRotation.eulerAngles;
		lastRotation = ea.z;
	}
}
