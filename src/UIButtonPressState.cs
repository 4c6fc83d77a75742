/*
 * Swaps the sprite to name while the button is held and back on release. The first press saves the
 * current sprite as originalName unless one is already set.
 */
using UnityEngine;

public class UIButtonPressState : MonoBehaviour {
	public UISprite background;
	public string name;
	public string originalName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnPress(bool isPressed){
		if(background != null && name != null){
		    if(isPressed){
				if(originalName == null || originalName.Length <=0){
					originalName = background.spriteName;
				}
				background.spriteName = this.name;
			}
			else{
				background.spriteName = originalName;
			}
		}
	}
}
