/*
 * Shows up to three new enemy portraits in a grid and closes through snipUIManager when the player
 * continues.
 */
using UnityEngine;

public class NewZombieTypeController : MonoBehaviour {

	public GameObject originalItem;
	public UIGridMid grid;
	public SnipUIManager snipUIManager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setZombies(string[] zombies) {
		int count = zombies.Length;
		// Names past the third are ignored; an empty array adds nothing but still repositions the
		// grid.
		if(count > 3){
			count = 3;
		}
		for (int i = 0; i < count; i++) {
			GameObject item = Instantiate(originalItem) as GameObject;
			item.transform.parent = grid.transform;
			item.transform.localScale = new Vector3(342.0f, 342.0f, 1.0f);
			item.transform.localPosition = new Vector3(0.0f, -12.0f, -1.0f);
			item.GetComponent<UISprite>().spriteName = zombies[i];
			// MakePixelPerfect follows the fixed scale, resizing the item to its sprite's own
			// dimensions.
			item.GetComponent<UISprite>().MakePixelPerfect();
		}
		grid.Reposition();
	}

	public void OnContinue()
	{
		snipUIManager.hideNewZombieTypeController();
	}
}
