/*
 * Plays a reload animation. startReload stores the duration, stops any running animation and
 * starts a coroutine that shows bg and g, steps the sprite from reload0 to reload6 and then hides
 * both.
 */
using UnityEngine;
using System.Collections;

public class EndlessSniperReloadViewController : MonoBehaviour
{
	void Start()
	{
	}
	public GameObject g;
	public GameObject bg;
	private float duration;

	/// <summary>
	/// Ticking test starts one 2-second run, and the flag then resets.
	/// </summary>
	public bool test = false;
	void Update()
	{
		if (test) 
		{
			startReload(2);
			test = false;
		}
	}

	public void startReload(float duration)
	{
		this.duration = duration;
		StopAllCoroutines ();
		StartCoroutine (reload());
	}
	
	IEnumerator reload()
	{
		bg.SetActive (true);
		g.SetActive (true);
		g.GetComponent<UISprite>().spriteName = "reload0";
		// Seven equal steps fill the duration; 2 seconds gives about 0.29 s per frame.
		float clipTime = duration / 7;
		yield return new WaitForSeconds (clipTime);
		for (int i = 0; i < 6; i++) 
		{
			g.GetComponent<UISprite>().spriteName = "reload" + (i+1);
			yield return new WaitForSeconds (clipTime);
		}
		g.SetActive (false);
		bg.SetActive (false);
	}

}
