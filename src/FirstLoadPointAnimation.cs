/*
 * Loops a loading-dots animation: the dots appear one by one, then all vanish at once, and the
 * cycle repeats, with every step spaced by the same delay.
 */
using UnityEngine;
using System.Collections;

public class FirstLoadPointAnimation : MonoBehaviour {
	public UISprite[] loadingPoint;

	public float pointAnimationDuration = 2f;//加载的动画持续时间

	// Use this for initialization
	void Start () {
		StartCoroutine (pointAnimation ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//loading的点点动画
	IEnumerator pointAnimation(){

		// The step delay spreads the duration over the dots; 2 seconds with four dots gives 0.5
		// seconds each.
		float deltaTime = pointAnimationDuration / loadingPoint.Length;

		while (true) {
			//依次出现
			for (int i = 0; i < loadingPoint.Length; i++) {
				yield return new WaitForSeconds (deltaTime);
				loadingPoint [i].gameObject.SetActive (true);
			}

			yield return new WaitForSeconds (deltaTime);

			//依次消失
			for (int i = loadingPoint.Length-1; i>=0; i--) {
				loadingPoint [i].gameObject.SetActive (false);
			}

			yield return new WaitForSeconds (deltaTime);
		}
	}
}
