/*
 * On click with sound on, sends messageName to the object named UIBackgroundAudio. If that object
 * doesn't exist, it sends to SnipUIManager; with neither present, nothing plays.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/BRAVANIA UIButtonSoundGobal")]
public class UIButtonSoundGobal : MonoBehaviour {
	public string messageName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick(){
		if(GameSetting.GetInstance().playerConfiguration.isSoundOn){
		    GameObject go = GameObject.Find("UIBackgroundAudio");
		    if(go != null)
		    {
		        go.SendMessage(messageName);
		    }
			else{
				 go = GameObject.Find("SnipUIManager");
				 if(go != null)
				 {
				     go.SendMessage(messageName);
				 }
			}
		}
	}
}
