/*
 * A destructible brick. ApplyDamage plays its particles, freezes and hides it, turns off its
 * collider, bumps the shared BrickCount.count and removes the object after half a second. Hitting
 * anything sends that object 4 damage and schedules the same removal.
 */
using UnityEngine;
using System.Collections;

public class Brick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ApplyDamage(float damage){
		ParticleSystem ps = GetComponent<ParticleSystem>();
		ps.Play();
		Rigidbody body = GetComponent<Rigidbody>();
		body.freezeRotation = true;
		body.isKinematic = true;
		GetComponent<MeshRenderer>().enabled = false;
		GetComponent<Collider>().enabled = false;
		StartCoroutine(destroyBody());
		BrickCount.count++;
	}

	IEnumerator destroyBody() {
		yield return new WaitForSeconds(0.5f);
		Destroy(this.gameObject);
	}

	void OnCollisionEnter(Collision c){
		Debug.Log("Brick:" + c.gameObject.name);
		c.gameObject.SendMessage("ApplyDamage",new Damage(4f,this),SendMessageOptions.DontRequireReceiver);
		StartCoroutine(destroyBody());
	}
}
