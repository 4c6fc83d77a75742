/*
 * Waits for the player to raise sensitivity on the pause menu slider. Start adds release relays to
 * both the slider and its thumb, so either one sends OnRegionClick here. Once sensitivity is above
 * 0.4, the relays are removed, state 26 is marked over and state 27 loads after 0.35 seconds. The
 * overlay then fades, the mask is torn down and this object is destroyed 0.4 seconds later.
 */
using UnityEngine;

public class Tutorials_25_Controller : TutorialsBase {
	public SnipUIPauseManager pauseManager;
	private UIButtonMessage message;
	private UIButtonMessage messageThumb;
	// Use this for initialization
	void Start () {
		controller.eventObject = this.gameObject;
		pauseManager = GameObject.Find("PauseUI_C").GetComponent<SnipUIPauseManager>();
		message = pauseManager.sensitivitySlider.gameObject.AddComponent<UIButtonMessage>();
		message.trigger = UIButtonMessage.Trigger.OnRelease;
		message.target = gameObject;
		message.functionName = "OnRegionClick";
		
		messageThumb = pauseManager.sensitivitySlider.thumb.gameObject.AddComponent<UIButtonMessage>();
		messageThumb.trigger = UIButtonMessage.Trigger.OnRelease;
		messageThumb.target = gameObject;
		messageThumb.functionName = "OnRegionClick";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnRegionClick(){
		Debug.Log("OnRegionClick");
		// A release at 0.4 or below does nothing, so the step waits for another try.
		if(enabled && GameSetting.GetInstance().playerConfiguration.sensitivity > 0.4f){
			
			Destroy(message);
			Destroy(messageThumb);
			playerTutorialsController.OnStateOver(26);
			playerTutorialsController.loadTutorialsState(27,0.35f);	
			TweenAlpha al = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
			al.duration = 0.35f;
			al.from = 1.0f;
			al.to = 0.0f;
			controller.ShowMaskDisappear();
			enabled = false;
			// Sensitivity is set to 0.5 whatever value the player dragged to.
			GameSetting.GetInstance().playerConfiguration.sensitivity = 0.5;
			Destroy(this.gameObject,0.4f);
			
		}
	
	}
}
