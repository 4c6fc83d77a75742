/*
 * On start, finds the FPS Camera under the player object by its path and calls setIsTutorialsFalse
 * on its SmoothMouseLook component.
 */
using UnityEngine;

public class EnableSmoothMouseMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject FPSCamera = GameObject.Find("!!!FPS Player Main/FPS Camera");
        SmoothMouseLook sml = FPSCamera.GetComponent<SmoothMouseLook>();
        sml.setIsTutorialsFalse();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
