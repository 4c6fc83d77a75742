/*
 * Removes a projectile on any collision, or on a trigger with anything not tagged Player,
 * deferring the Destroy to the next Update.
 */
using UnityEngine;

public class ProjectileCollider : MonoBehaviour {

	private bool shouldDestroy = false;
	
	// Update is called once per frame
	void Update () {
		if(shouldDestroy){
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.tag != "Player"){
			shouldDestroy = true;
		}
	}

	void OnCollisionEnter(){
		shouldDestroy = true;
	}
}
