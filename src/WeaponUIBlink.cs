/*
 * Every frame, writes rate into the _Rate float of each material in mats, so changes to rate reach
 * those shaders. blink plays this object's default Animation, and ticking debug in the inspector
 * calls blink once.
 */
using UnityEngine;


public class WeaponUIBlink : MonoBehaviour {
    public Material[] mats;
    public bool debug;
    public float rate = 1.0f;

    // Use this for initialization
	void Start () {
        // Start forces rate back to 1, whatever value the inspector held.
        rate = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
        if (debug)
        {
            blink();
            debug = false;
        }

        if (mats != null)
        {
            foreach (Material m in mats)
            {
                m.SetFloat("_Rate", rate);
            }
        }
	}

    public void blink()
    {
        animation.Play();
    }
}
