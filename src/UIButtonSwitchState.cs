/*
 * While pressed, the sprite takes name, label turns grayColor and otherLabel turns white. Release
 * restores the saved sprite and swaps the colours back. The first press saves the current sprite
 * as originalName unless one is already set.
 */
using UnityEngine;

public class UIButtonSwitchState : MonoBehaviour {
	public UISprite background;
	public string name;
	public string name2;
	public string originalName;
	
	public UILabel label;
	public UILabel otherLabel;
	public Color grayColor;
	private bool isClick;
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
				label.color = grayColor;
				otherLabel.color = Color.white;
			}
			else{
				background.spriteName = originalName;
				label.color = Color.white;
				otherLabel.color = grayColor;
			}
		}
	}

	/// <summary>
	/// NGUI sends the click after the release, so a full tap ends with sprite name2 and the pressed
	/// colours, not the released ones.
	/// </summary>
	private void OnClick(){
				if(originalName == null || originalName.Length <=0){
					originalName = background.spriteName;
				}
				background.spriteName = this.name2;
				label.color = grayColor;
				otherLabel.color = Color.white;
	}
}
