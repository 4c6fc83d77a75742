/*
 * Trigger volume that turns on climbing in playerObj's FPSRigidBodyWalker when an object tagged
 * Player enters, and turns it off when one leaves.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {
	private bool triggerState = false;
	public GameObject playerObj;
	void OnTriggerEnter (Collider other){
		FPSRigidBodyWalker rigidBodyWalker = (playerObj.gameObject.GetComponent("FPSRigidBodyWalker"))as FPSRigidBodyWalker;
		// triggerState makes repeated enters do nothing until an exit, while an exit always clears
		// both flags.
		if(triggerState==false){			
			if(other.gameObject.tag == "Player"){
				triggerState = true;
				rigidBodyWalker.climbing = true;
			}
		}
	}
	
	void OnTriggerExit (Collider other){
		FPSRigidBodyWalker rigidBodyWalker = (playerObj.gameObject.GetComponent("FPSRigidBodyWalker"))as FPSRigidBodyWalker;
		if(other.gameObject.tag == "Player"){
			triggerState = false;
			rigidBodyWalker.climbing = false;
		}
	}
	
}
