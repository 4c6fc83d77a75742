/*
 * Headshot banner for the HUD. ShowHeadShot fades in and scales up the headshot image and the
 * word, and can spawn a flying gold reward. When the word's scale tween finishes, OnComplete
 * starts a delayed fade-out, and reset then hides both and shrinks them back to 0.2. The debug
 * flags let the inspector trigger a show or a reset once.
 */
using UnityEngine;
using System.Collections;

public class HeadShotUIController : MonoBehaviour {

    public GameObject headshot;
    public GameObject word;
    public GameObject gold;

    public bool debug;
    public bool resetDebug;

    /// <summary>
    /// same to player's fire rate
    /// </summary>
    public float fireRate;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (debug)
        {
            ShowHeadShot(20);
            debug = false;
        }

        if (resetDebug)
        {
            reset();
            resetDebug = false;
        }
    }

    public void ShowHeadShot(int goldNum)
    {
        Debug.Log("ShowHeadShot");
        headshot.SetActive(true);
        word.SetActive(true);
        // Removing leftover tweens lets a new headshot restart the animation cleanly even if the
        // last one is still running.
        try
        {
            DestroyImmediate(headshot.GetComponent<iTween>());
            DestroyImmediate(word.GetComponent<iTween>());
            DestroyImmediate(headshot.GetComponent<TweenAlpha>());
            DestroyImmediate(word.GetComponent<TweenAlpha>());
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }

        // Fades both to full opacity over 0.3 seconds.
        TweenAlpha.Begin(headshot, 0.3f, 1f);
        TweenAlpha.Begin(word, 0.3f, 1f);

        // Grows from the 0.2 scale that reset leaves, overshooting slightly before it settles at
        // 1.
        iTween.ScaleTo(headshot,
               iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.2f, 
                           "easetype", iTween.EaseType.easeOutBack));

        // The word trails the headshot by 0.05 seconds, and only its completion triggers
        // OnComplete.
        iTween.ScaleTo(word,
              iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.2f,
                          "easetype", iTween.EaseType.easeOutBack, "delay", 0.05f,
                    "oncomplete", "OnComplete", "oncompletetarget", gameObject));

        // Zero or negative gold shows the banner with no gold effect.
        if (goldNum > 0)
        {
            GameObject fgold = Instantiate(gold) as GameObject;

            fgold.gameObject.SetActive(true);
            fgold.transform.parent = this.transform;
            // The gold copy becomes a child of this HUD object, at a fixed local spot beside the
            // banner.
            fgold.transform.localPosition = new Vector3(107, -24, 0);
            fgold.transform.localScale = new Vector3(1f, 1f, 1f);
            fgold.GetComponent<FlyingGoldController>().startAnim(goldNum, 0.7f);
        }
    }

    /// <summary>
    /// Puts both parts back in the state that the scale-in animation starts from.
    /// </summary>
    public void reset()
    {
        headshot.SetActive(false);
        word.SetActive(false);
        headshot.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        word.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
    }
    public void OnComplete()
    {
        DestroyImmediate(headshot.GetComponent<TweenAlpha>());
        DestroyImmediate(word.GetComponent<TweenAlpha>());

        // Stopping any pending fade-out keeps an earlier headshot from hiding a newer one too
        // soon.
        StopAllCoroutines();
        StartCoroutine("resetDelay");
    }

    /// <summary>
    /// Holds the banner for 1 second, fades it out over 1 second, then hides it.
    /// </summary>
    IEnumerator resetDelay()
    {
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(headshot, 1f, 0f);
        TweenAlpha.Begin(word, 1f, 0f);

        yield return new WaitForSeconds(1f);
        reset();
    }
}
