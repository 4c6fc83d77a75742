/*
 * Spins the object every frame around its own up axis by speed times the frame time, so the turn
 * rate does not depend on frame rate.
 */
using UnityEngine;

public class WeaponRotationAnimation : MonoBehaviour {

    public float speed = 0.5f;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.RotateAround(transform.rotation * Vector3.up, speed * Time.deltaTime);
	}
}
