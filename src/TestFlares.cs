/*
 * Makes the attached lens flare's brightness pulse between min and max at speed units per second,
 * reversing direction when brightness leaves that band.
 */
using UnityEngine;

public class TestFlares : MonoBehaviour {
    public LensFlare lensFlare;
    public float max = 0.8f;
    public float min = 0.3f;
    public float speed = 1f;
    public float currentSpeed;
	// Use this for initialization
	void Start () {
        lensFlare = GetComponent<LensFlare>();
        currentSpeed = speed;
	}
	
	// Update is called once per frame
	void Update () {
	    // A step can overshoot max or min by up to one frame's change before the direction flips.
	    if(lensFlare.brightness > max){
            currentSpeed = -speed;
        }
        if(lensFlare.brightness < min){
            currentSpeed = speed;
        }
        
        lensFlare.brightness += currentSpeed * Time.deltaTime;
	}
}
