/*
 * Sits on the HUD object and shows a blood splash on one of its SplashBlood children that is not
 * already showing; when all of them are showing, nothing more is shown.
 */
using UnityEngine;

public class SplashBloodController : MonoBehaviour {

	public void SplashBlood() {
		foreach(SplashBlood blood in GetComponentsInChildren<SplashBlood>()) {
			if(!blood.isShowing()) {
				blood.ShowBlood();
				return;
			}
		}
	}
}
