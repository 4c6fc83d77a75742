/*
 * Each frame scales this object evenly by the root's manual height over the screen height; 640
 * over 1280 gives 0.5.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixMapScale : MonoBehaviour {
	
	public UIRoot root;
	// Use this for initialization
	void Start () {
	}

	void Awake(){
	}
	
	// Update is called once per frame
	void Update () {

		float scale = (float)root.manualHeight / (float)Screen.height;
		transform.localScale = new Vector3 (scale, scale, scale);
	}
}
