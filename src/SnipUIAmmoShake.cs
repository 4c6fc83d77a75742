/*
 * Flashes the widget red while snipUIManager.showLuckAmmo is set: green and blue fall from 1 to
 * below 0.1 and climb back at 2 per second, repeating.
 */
using UnityEngine;

public class SnipUIAmmoShake : MonoBehaviour {

	public UIWidget widget;
	public SnipUIManager snipUIManager;
	float speed;
	float rate;

	// Use this for initialization
	void Start () {
		speed = 0;
		rate = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		if (rate >= 1 && snipUIManager.showLuckAmmo && speed == 0)
		{
			speed = -2f;
		}
		else if (rate < 0.1f)
		{
			speed = 2f;
		}
		else if (rate >= 1)
		{
			rate = 1;
			speed = 0;
		}
		rate += speed * Time.deltaTime;

		widget.color = new Color(1,  rate,  rate,  widget.color.a);

	}
}
