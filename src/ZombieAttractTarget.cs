/*
 * Acts as a timed decoy bomb that halts its NavMeshAgent on Start and explodes either when
 * maxExistTime seconds have passed or when damage drops hp to zero. Update pulses a LensFlare
 * between minBrightness and maxBrightness and beeps at each peak, with pauses between pulses that
 * shrink over the lifetime. die calls burst to damage zombies within radius, hides child meshes,
 * tells the PlayerPropsManager and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieAttractTarget : MonoBehaviour {
	public float hp = 15;
	public float damage = 100;
	public float radius = 5;
	public PlayerPropsManager mPlayerPropsManager;
	public float maxExistTime = 10;
	public GameObject particleObject;
	public LensFlare lensFlare;
	public float lensFlareBrightness;
	private float lastBrightness;
	private float startTime;

	public float minIdleTime;
	public float maxIdleTime;
	public float brightnessSpeed;
	public float maxBrightness;
	public float minBrightness;

	private float lastBrightTime;

	public AudioClip beep;
	
	void Start () {
		var nav = GetComponent<NavMeshAgent>();
		nav.SetDestination(transform.position);//停下来

		StartCoroutine(selfBurst());
		this.lastBrightness = 0;
		this.startTime = Time.time;

		isUp = true;
		this.lastBrightTime = 0f;
		isBrighting = true;
		
		this.lensFlareBrightness = this.minBrightness;
	}
	

	private bool isUp;
	private bool isBrighting;

	void Update () {
		// The pause between pulses shrinks linearly from maxIdleTime to minIdleTime across
		// maxExistTime, and Lerp clamps the fraction so it then stays at minIdleTime. For example,
		// going from 2 to 0.5 over 10 s gives a pause of 1.25 s at 5 s.
		float idleTime = Mathf.Lerp(this.maxIdleTime,this.minIdleTime,(Time.time - this.startTime) / this.maxExistTime);

		if (this.isBrighting) {
			float speed = brightnessSpeed;
			if(!this.isUp) {
				speed = -speed;
			}

			// Brightness rises while isUp and turns to falling, with a beep, once it passes
			// maxBrightness. The pulse ends when brightness drops below minBrightness, where it
			// snaps back to that value.
			this.lensFlareBrightness += Time.deltaTime * speed;
			if(this.lensFlareBrightness > this.maxBrightness) {
				this.isUp = false;
				if(this.mPlayerPropsManager != null && GameSetting.GetInstance().playerConfiguration.isSoundOn) {
					AudioSource.PlayClipAtPoint(this.beep,this.mPlayerPropsManager.transform.position);
				}
			}

			if(this.lensFlareBrightness < this.minBrightness) {
				this.isUp = true;
				this.isBrighting = false;
				this.lensFlareBrightness = this.minBrightness;
			}
			
			// This is refreshed on every pulsing frame, so the idle wait is measured from the end
			// of the last pulse.
			this.lastBrightTime = Time.time;
		} else {
			if(Time.time > this.lastBrightTime + idleTime) {
				this.isBrighting = true;
			}
		}

		lensFlare.brightness = lensFlareBrightness;
	}
	
	public void ApplyDamageFromLeft (Damage d) {
		ApplyDamage(d);
	}
	
	public void ApplyDamageFromRight (Damage d) {
		ApplyDamage(d);
	}

	public void ApplyDamage (Damage d) {
		float actDamage = d.damage;
		// The hp > 0 guard keeps hits that land after death from starting die again.
		if (hp > 0) {
			hp -= actDamage;
			if (hp <= 0) {
				StartCoroutine(die ());
			}
		}

		animation.Play("hit");
	}
	
	public IEnumerator selfBurst () {
		yield return new WaitForSeconds(maxExistTime);
		StartCoroutine(die());
	}
	
	public virtual IEnumerator die () {
		gameObject.tag = "Untagged";
		burst();
		foreach (Transform child in transform) {
			var mr = child.GetComponent<MeshRenderer>();
			if (mr != null) {
				mr.enabled = false;
			}
		}
		// Waits one frame before notifying the manager and destroying the object.
		yield return new WaitForSeconds(0f);

		if (mPlayerPropsManager != null){
			mPlayerPropsManager.OnZombieAttractTargetDie();
		}
		Object.Destroy(gameObject);
	}
	
	void burst () {
		if (GameSetting.GetInstance().playerConfiguration.isSoundOn) {
			AudioSource.PlayClipAtPoint(Resources.Load("audio/explode",typeof(AudioClip)) as AudioClip,transform.position);
		}
		Camera.main.gameObject.SendMessage("grenadeBoom");
		var boom = Instantiate(particleObject, transform.position, Quaternion.identity) as GameObject;
		Destroy(boom,3);
		// Damage zombies!!
		var zombies = GameObject.FindGameObjectsWithTag("Zombie");
		List<GameObject> zombieArray = new List<GameObject>(zombies);
		List<GameObject> removeArray = new List<GameObject>();
	
		var position = transform.position;
		foreach (var zombie in zombieArray) {
			var zombiePosition = zombie.transform.position;
			// The first pass drops zombies outside a square of side 2 * radius on the x/z plane.
			// The second pass trims the corners by true 2D distance, so height is ignored.
			if (Mathf.Abs(zombiePosition.x - position.x) > this.radius || Mathf.Abs(zombie.transform.position.z - position.z) > this.radius){
				removeArray.Add(zombie);
			}
		}

		foreach (var zombie in removeArray) {
			zombieArray.Remove(zombie);
		}

		var position2D = new Vector2 (transform.position.x, transform.position.z);
		foreach (var zombie in zombieArray) {
			var zombiePosition = zombie.transform.position;
			var zombiePoint2d = new Vector2 (zombiePosition.x,zombiePosition.z);

			float distance = Vector2.Distance (position2D, zombiePoint2d);

			if (distance > this.radius) {
				removeArray.Add(zombie);
			}
		}

		foreach (var zombie in removeArray) {
			zombieArray.Remove(zombie);
		}

		foreach (var zombie in zombieArray) {
			var zombiePosition = zombie.transform.position;
			var zombiePoint2d = new Vector2 (zombiePosition.x,zombiePosition.z);
			float distance = Vector2.Distance (position2D, zombiePoint2d);

			// Damage goes from half at the centre to full at the edge: distance 0 sends 0.5 *
			// damage, and distance equal to radius sends the full damage, through SendMessage to
			// OnExplode.
			zombie.SendMessage("OnExplode", damage * (distance/radius * 0.5f + 0.5f));
		}
	}
}
