/*
 * Draws a two-part stat bar. bar1 covers rate1 of the background's inner width. bar2 appears only
 * when rate2 is above rate1 and shows the gain from rate1 to rate2, starting where bar1 ends. The
 * layout is recomputed every frame, so setting rate1 and rate2 directly also works.
 */
using UnityEngine;

public class WeaponUIProcessV2 : MonoBehaviour {

    public UISprite bar1;
    public UISprite bar2;
    public UISprite barBg;

    //less than 1
    public float rate1;
    public float rate2;

    public bool shaking;

    // Use this for initialization
	void Start () {
        updateDataWithNoAnimation();
	}
	
	// Update is called once per frame
	void Update () {
        updateDataWithNoAnimation();
	}

    public void initRate(float rate1, float rate2)
    {
        this.rate1 = rate1;
        this.rate2 = rate2;
        updateDataWithNoAnimation();
    }

    public void updateDataWithNoAnimation()
    {
        // The inner width is the background width minus 2. A background of 202 with rate1 0.5
        // gives bar1 a width of 100 and a height of 8.
        bar1.transform.localScale = new Vector3((barBg.transform.localScale.x - 2) * rate1, 8, 0);

        if (rate2 > 0 && rate2 > rate1)
        {

            bar2.transform.localPosition = new Vector3(bar1.transform.localScale.x, 0, 0);
            // bar2 gets 8 extra width and a height of 20. With a background of 202, rate1 0.5 and
            // rate2 0.7, it starts at x 100 and is 8 + 40 = 48 wide.
            bar2.transform.localScale = new Vector3( 8 + (rate2 - rate1) * (barBg.transform.localScale.x-2), 20 , 1);
            bar2.gameObject.SetActive(true);
        }
        else
        {
            bar2.gameObject.SetActive(false);
        }
    }
}
