/*
 * Holds the sprite and count label of one reward tile for LevelupController to fill.
 */
using UnityEngine;

public class LevelupItemController : MonoBehaviour {
	public UISprite itemSprite;
	
	public UILabel numLabel;

	void Start () {	
	}
	
	void Update () {	
	}
}
