/*
 * Creates the shared music object from the prefab only when none named UIBackgroundAudio exists,
 * so the music never doubles.
 */
using UnityEngine;

public class UIBackgroundAudioController : MonoBehaviour {
	public GameObject backgroundAudio;
	// Use this for initialization
	void Start () {
		GameObject g  = GameObject.Find("UIBackgroundAudio");
		if(g == null){
			g = Instantiate(backgroundAudio) as GameObject;
			g.name = "UIBackgroundAudio";
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
