/*
 * Shows a signed gold amount that rises 60 local units over the given time. Sprite and label fade
 * out during the last third, and the object is destroyed just after the move ends.
 */
using UnityEngine;
using System.Collections;

public class FlyingGoldController : MonoBehaviour {

	public UILabel label;
	public UISprite sprite;

	public bool debug = false;

	// Use this for initialization
	void Start () {
	
	}

	void Update () {
		// A test hook: it plays one +20 animation over one second, then clears itself.
		if (debug) {
			startAnim(20,1);
			debug = false;
		}
	}

	public void startAnim(int gold , float time){
		label.text = "+" + gold.ToString ();
		iTween.MoveTo(this.gameObject, iTween.Hash("position", this.gameObject.transform.localPosition + new Vector3 (0,60,0), "time", time,"islocal",true));
		// With time 1.5, fading starts at 1.0 s and ends at 1.5 s, with the move. Destruction
		// follows at 1.6 s.
		StartCoroutine (dismissDelay (time/3.0f * 2 , time/3.0f));
		MonoBehaviour.Destroy (gameObject , time + 0.1f);
	}

	public void startNegativeAnim(int gold , float time){
		label.text = "-" + gold.ToString ();
        iTween.MoveTo(this.gameObject, iTween.Hash("position", this.gameObject.transform.localPosition + new Vector3(0, 60, 0), "time", time, "islocal", true));
		StartCoroutine (dismissDelay (time/3.0f * 2 , time/3.0f));
		MonoBehaviour.Destroy (gameObject , time + 0.1f);
	}

	/// <summary>
	/// Dismiss Animation
	/// </summary>
	/// <returns>The delay.</returns>
	/// <param name="time">Time.</param>
	/// <param name="duration">Duration.</param>
	private IEnumerator dismissDelay(float time , float duration){
		yield return new WaitForSeconds (time);
		TweenAlpha.Begin (sprite.gameObject, duration, 0);
		TweenAlpha.Begin (label.gameObject, duration, 0);
	}
}
