/*
 * On start, finds the scene object EndlessSniperController and disables its
 * EndlessSniperCameraController. Both the object and the component must exist.
 */
using UnityEngine;

public class DisableEndlessSniperMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject endlessSniper = GameObject.Find("EndlessSniperController");
        EndlessSniperCameraController endlessSniperCameraController = endlessSniper.GetComponent<EndlessSniperCameraController>();
        endlessSniperCameraController.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
