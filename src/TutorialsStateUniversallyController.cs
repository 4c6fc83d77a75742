using UnityEngine;
using System;

public class TutorialsStateUniversallyController : TutorialsBase {

	public int state;
    
    //true:mask event
    //false:trigger event
    public bool isMaskEvent;
    
    public String eventObjectName;
    public String eventFuncName;
    

    //some functions send other stateController or uiCotroller's message after lots of tween animations
    public bool shouldLoadNextState;//if true , intermediatePanel send message to playerTutorialsController -> send message to uiController
    public float loadNextStateDelay; //after delay drag animations, it's time to loadnextState
    
	// Use this for initialization
	void Start () {
        // Registers this step as the target for the UI controller's events.
        controller.eventObject = gameObject;
	}
	
    
	// Update is called once per frame
	void Update () {
	
	}
    
    public void OnMaskRelease()
    {
        // Mask steps respond only to mask release. The enabled flag makes sure a step finishes
        // only once.
        if(isMaskEvent && enabled){
            playerTutorialsController.OnStateOver(state);
            if( (eventObjectName != null && eventObjectName.Length > 0) && (eventFuncName != null && eventFuncName.Length > 0) ){
                GameObject.Find(eventObjectName).SendMessage(eventFuncName);
            }
            if(shouldLoadNextState){
                // The extra 0.2 seconds lets the next state load after this step's own 0.4 second
                // teardown starts.
                playerTutorialsController.loadTutorialsState( state+1, loadNextStateDelay+0.2f );//next state's -0.2f
            }
            
            TweenAlpha tp = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
            tp.duration = 0.35f;
            tp.from = 1;
            tp.to = 0;
            
            controller.ShowMaskDisappear();
            
            enabled = false;
            // The object is destroyed after 0.4 seconds, before the 0.35 second fade is long past,
            // so the fade is not cut off.
            Destroy(gameObject,  0.2f + 0.2f);
        }
    }
    
    public void OnTriggerClick(){
        // Trigger steps respond only to clicks, the mirror of OnMaskRelease.
        if(!isMaskEvent && enabled){
            playerTutorialsController.OnStateOver(state);
            if( (eventObjectName != null && eventObjectName.Length > 0) && (eventFuncName != null && eventFuncName.Length > 0) ){
                GameObject.Find(eventObjectName).SendMessage(eventFuncName);
            }
            if(shouldLoadNextState){
                playerTutorialsController.loadTutorialsState( state+1, loadNextStateDelay+0.2f );//next state's -0.2f
            }
            
            TweenAlpha tp = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
            tp.duration = 0.35f;
            tp.from = 1;
            tp.to = 0;
            
            controller.ShowMaskDisappear();
            
            enabled = false;
            Destroy(gameObject,  0.2f + 0.2f);
        }
    }
}
