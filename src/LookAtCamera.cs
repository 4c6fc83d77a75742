/*
 * Turns this object to face the main camera every frame, using the camera cached at start.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {
	private	Camera camera;
	void Start () {
		camera = Camera.main;
	}
	
	void Update () {
		transform.LookAt(camera.transform.position);
	}
}
