/*
 * On start, switches on the EndlessSniperCameraController found on the EndlessSniperController
 * object, so touch aiming begins from this point.
 */
using UnityEngine;

public class EnableEndlessSniperMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject go = GameObject.Find("EndlessSniperController");
        EndlessSniperCameraController esc = go.GetComponent<EndlessSniperCameraController>();
        esc.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
