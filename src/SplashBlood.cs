/*
 * Shows a blood splash at a random size, angle and place on screen, then fades its sprite by speed
 * alpha units per second and disables it once it is invisible.
 */
using UnityEngine;

public class SplashBlood : MonoBehaviour {
	private UISprite sprite;
	public float speed;
	public bool debug;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if(sprite.alpha > 0) {
			sprite.alpha -= Time.deltaTime * speed;
			sprite.enabled = true;
		} else {
			sprite.enabled = false;
		}

		if(debug) {
			ShowBlood();
			debug = false;
		}
	}

	public void ShowBlood() {
		// A new splash starts only after the last one has faded; it is placed at random within the
		// UI root's fixed width and manual height, centred on the origin.
		if(sprite.alpha<=0) {
			sprite.alpha = 1.167f;
			float s = Random.Range(101f, 220f);
			transform.localScale = new Vector3(s, s, 1f);
			transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
			float width = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().GetFixedWidth();
			float height = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().manualHeight;
			transform.localPosition = new Vector3(Random.Range(-width/2,width/2), Random.Range(-height/2,height/2), 0f);
		}
	}

	public bool isShowing() {
		if(sprite.alpha>0) {
			return true;
		}
		return false;
	}
}
