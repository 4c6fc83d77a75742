using UnityEngine;

/// <summary>
/// On start, finds the FPS camera by its hierarchy path and calls setIsTutorialsTrue on its
/// SmoothMouseLook. That path must resolve.
/// </summary>
public class DisableSmoothMouseMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject fpscamera = GameObject.Find("!!!FPS Player Main/FPS Camera");
        SmoothMouseLook mouseLook = fpscamera.GetComponent<SmoothMouseLook>();
        mouseLook.setIsTutorialsTrue();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
