/*
 * Red-fade overlay for player damage on a set of NGUI sprites. startHurt fades the sprites in, and
 * the fade is stronger the lower the hp. Update then fades them out. While hp is between 1 and 30,
 * each fade-out restarts a softer pulse up to 0.8, so the screen keeps throbbing at low health.
 */
using UnityEngine;

public class HurtFadeController : MonoBehaviour {
	private float alpha {
		get {
			if(hurtFadeSprites != null && hurtFadeSprites.Length > 0) {
				// The first sprite stands for the whole group, since the setter gives every sprite
				// the same value.
				return hurtFadeSprites[0].alpha;
			}
			return 0;
		}
		set {
			if(hurtFadeSprites != null && hurtFadeSprites.Length > 0) {
				foreach(UIWidget w in hurtFadeSprites) {
					w.alpha = value;
                    // Sprites at zero or below are disabled so they stop drawing.
                    if (value <= 0)
                        w.enabled = false;
                    else
                        w.enabled = true;
				}
			}
		}
	}
	public UISprite[] hurtFadeSprites;
	public bool isHurting = false;
	public bool isIncreasing = false;
	public float increaseSpeed = 5f;
	public float decreaseSpeed = 3f;
	public float maxAlpha = 1.5f;

	public IPlayerState iPlayerState;
	// Use this for initialization
	void Start () {
		if(GetComponent<SnipUIManager>() != null)
		{
			// The player state comes from whichever UI manager is on this same object, and getHp
			// is read from it every frame while fading.
			iPlayerState = GetComponent<SnipUIManager>().playerPropsManager;
		}
		else
		{
			iPlayerState = GetComponent<EndlessSniperUIManager>().endlessSniperController;
		}
		isIncreasing = false;

		alpha = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if (alpha > 0 && !isIncreasing)
		{
			alpha -= Time.deltaTime * decreaseSpeed;
			// Above 30 hp the fade simply ends.
			if (alpha < 0 && iPlayerState.getHp () > 30)
			{
				alpha = 0;
			}
			else if (alpha < 0 && iPlayerState.getHp () <= 30 && iPlayerState.getHp () > 0)
			{
				alpha = 0;

				increaseSpeed = 3.0f;
				isIncreasing = true;
				maxAlpha = 0.8f;
			}
		}
		if (isIncreasing)
		{
			alpha += Time.deltaTime * increaseSpeed;
			if (alpha > maxAlpha)
			{
				isIncreasing = false;
				alpha = maxAlpha;
			}
		} 

	}

	public void startHurt(int hp)
	{
		isIncreasing = true;
		increaseSpeed = 5.0f;
		// Lower hp gives a higher peak: hp 60 gives 0.4 × 1.5 + 1 = 1.6, and hp 0 gives 2.5.
		maxAlpha = (100 - hp) / 100.0f * 1.5f + 1f;
	}
}
