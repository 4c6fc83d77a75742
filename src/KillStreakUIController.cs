/*
 * Shows a kill-streak number and word that pop in, hold and fade out, and pays a flying gold bonus
 * on every tenth kill. ShowKillStreak drops any running tweens, fades both objects in and scales
 * them up. The word's scale tween calls OnComplete when it ends, which starts resetDelay to fade
 * them out and hide them. The inspector flags debug and resetDebug let the popup or the reset be
 * fired by hand while the game runs.
 */
using UnityEngine;
using System.Collections;

public class KillStreakUIController : MonoBehaviour {

    public GameObject num;
    public GameObject word;

    public GameObject gold;
    public bool debug = false;
    public bool resetDebug = false;

    public int streakNum = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Each flag acts once and then clears itself, so ticking it in the inspector fires one
        // popup with the stored streakNum.
        if (debug)
        {
            ShowKillStreak(streakNum);
            debug = false;
        }

        if (resetDebug)
        {
            reset();
            resetDebug = false;
        }
	}

    public void ShowKillStreak(int streakNum)
    {
        // A streak of zero or less leaves the popup untouched.
        if (streakNum > 0)
        {
            this.streakNum = streakNum;

            num.SetActive(true);
            word.SetActive(true);
            

            num.transform.GetChild(0).GetComponent<UILabel>().text = streakNum.ToString();


            // Removing the old tweens lets a new streak restart the animation cleanly even while
            // the last popup is still scaling or fading.
            try
            {
                DestroyImmediate(num.GetComponent<iTween>());
                DestroyImmediate(word.GetComponent<iTween>());
                DestroyImmediate(num.GetComponent<TweenAlpha>());
                DestroyImmediate(word.GetComponent<TweenAlpha>());
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);

            }
            // Both objects fade to full opacity over 0.3 seconds.
            TweenAlpha.Begin(num, 0.3f, 1.0f);
            TweenAlpha.Begin(word, 0.3f, 1.0f);

            iTween.ScaleTo(num, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, "easetype", iTween.EaseType.linear));
            // Only the word's tween reports completion, 0.02 seconds behind the number, so
            // OnComplete runs once per popup.
            iTween.ScaleTo(word, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, "easetype", iTween.EaseType.linear, "delay", 0.02f, "oncomplete", "OnComplete", "oncompletetarget", this.gameObject));
            
            // Streaks 10, 20 and 30 pay gold, while 15 or 9 do not.
            if (streakNum > 0 && (streakNum % 10) == 0)
            {
                GameObject goldObj = Instantiate(gold) as GameObject;
                goldObj.gameObject.SetActive(true);
                goldObj.transform.parent = this.transform;
                goldObj.transform.localPosition = new Vector3(107f, -24.0f, 0.0f);
                goldObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                goldObj.GetComponent<FlyingGoldController>().startAnim(streakNum, 1.5f);
            }

        }
        
    }

    public void reset()
    {
        num.SetActive(false);
        word.SetActive(false);

        // The 0.2 scale is the size the next popup grows from, up to 1 over 0.2 seconds.
        num.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        word.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
    }

    public void OnComplete()
    {

        DestroyImmediate(num.GetComponent<TweenAlpha>());
        DestroyImmediate(word.GetComponent<TweenAlpha>());

        // Stopping the coroutines cancels a fade-out already waiting, so each new streak gets its
        // full hold time.
        StopAllCoroutines();
        StartCoroutine("resetDelay");
    }


    /// <summary>
    /// The popup holds for 1 second, fades over 1 second, then hides and shrinks back to 0.2.
    /// </summary>
    IEnumerator resetDelay()
    {
        yield return new WaitForSeconds(1.0f);

        TweenAlpha.Begin(num, 1.0f, 0.0f);
        TweenAlpha.Begin(word, 1.0f, 0.0f);

        yield return new WaitForSeconds(1.0f);

        reset();
    }
}
