/*
 * While showLuckAmmo is set, flashes a widget from white to red and back. rate sets the green and
 * blue channels, falling at 2 per second until it drops below 0.1, then rising again.
 */
using UnityEngine;

public class EndlessSnipUIAmmoShake : MonoBehaviour {

    public UIWidget widget;
    public EndlessSniperUIManager endlessSniperUIManager;

    private float speed;
    private float rate;

	// Use this for initialization
	void Start () {
        speed = 0;
        rate = 1;
	}
	
	// Update is called once per frame
	void Update () {
	    if( rate >= 1 && endlessSniperUIManager.showLuckAmmo &&  speed == 0)
        {
            speed = -2;
        }
        else if (rate < 0.1)
        {
            speed = 2;
        }
        else if (rate >= 1)
        {
            // Overshoot past 1 is clamped and the flash rests; a new cycle starts only from this
            // rest while the flag is still set.
            rate = 1;
            speed = 0;
        }
        rate += speed * Time.deltaTime;
        widget.color = new Color(1, rate, rate, widget.color.a);
	}
}
