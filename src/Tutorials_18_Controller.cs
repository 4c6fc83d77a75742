/*
 * Ends tutorial step 18 two seconds after a mask release: marks state 19 over, loads state 20
 * after 0.2 seconds, fades its first child, tears down the mask, then destroys itself 0.4 seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Tutorials_18_Controller : TutorialsBase {
	// Use this for initialization
	void Start () {
		controller.eventObject = this.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnMaskRelease(){
		// Clearing enabled means a second release cannot start another timer.
		if(enabled){
			StartCoroutine(finishDelay(2.0f));
			
			enabled = false;
		}
	}
	
	
	
	IEnumerator  finishDelay(float delay){
		yield return new WaitForSeconds(delay);
		playerTutorialsController.OnStateOver(19);
		playerTutorialsController.loadTutorialsState(20,0.2f);
		TweenAlpha al = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
		al.duration = 0.35f;
		al.from = 1.0f;
		al.to = 0.0f;
		controller.ShowMaskDisappear();
		enabled = false;
		
		
		Destroy(this.gameObject,0.4f);
	}
	
	
	
}
