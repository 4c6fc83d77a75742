/*
 * Once a press has lasted more than two seconds of real time, sends functionName to target with
 * this object as the argument. It then tells this object's UIButtonMessage to ignore the click
 * that the release would cause.
 */
using UnityEngine;

public class UIButtonLongPressMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;
	
	/// <summary>
	/// -1 means no press is being timed. Update resets it when it fires, so a long press fires
	/// once.
	/// </summary>
	private float pressTime = -1;
	// Use this for initialization
	void Start () {
		pressTime = -1;
	}
	
	// Update is called once per frame
	void Update () {
	   if(pressTime > 0 && Time.realtimeSinceStartup - pressTime > 2){
			pressTime = -1;
			if(target != null && functionName != null){
				target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
			UIButtonMessage message= GetComponent<UIButtonMessage>();
			if(message){
				message.ignoreNextClick = true;
			}
		}
	
	}
	
	void OnPress (bool isPressed) 
	{ 
		if(enabled){
			if(isPressed){
				pressTime = Time.realtimeSinceStartup;
			}
			else{
				pressTime = -1;
			}	
		}
	}
}
