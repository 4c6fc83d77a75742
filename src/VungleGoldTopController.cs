/*
 * Reward banner; setFlyMode hides the background and shows the gold sprite, leaving the label
 * unchanged.
 */
using UnityEngine;

public class VungleGoldTopController : MonoBehaviour {

	public UISprite bg;
	public UILabel label;
	public UISprite gold;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setFlyMode(){
		bg.gameObject.SetActive (false);
		gold.gameObject.SetActive (true);
	}
}
