using UnityEngine;

public class TutorialsStory1Helper : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Depends on an object with this exact path in the scene. The tutorial starts the player
        // at 20 hit points.
        FPSPlayer player = GameObject.Find("!!!FPS Player Main/FPS Player").GetComponent<FPSPlayer>();
        player.hitPoints = 20;
        player.updateHitPoint();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
