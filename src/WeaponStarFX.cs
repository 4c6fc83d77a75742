/*
 * Slides the object along local x, from where it stands on its first Update to targetX, over
 * duration seconds, and then leaves it still.
 */
using UnityEngine;

public class WeaponStarFX : MonoBehaviour {
    public float targetX;
    public float duration;

    float originalX;
    float startTime;
    bool isFirst;
	// Use this for initialization
	void Start () {
        isFirst = true;
	}
	
	// Update is called once per frame
	void Update () {
        // The start point and start time are taken on the first Update rather than in Start, so a
        // position set after Start is the one the slide begins from.
        if (isFirst)
        {
            originalX = transform.localPosition.x;
            startTime = Time.time;
            isFirst = false;
        }

        // If duration is zero or less the object never moves. Once the window ends, x is set to
        // targetX.
        if (Time.time < startTime + duration)
        {
            Vector3 v = transform.localPosition;
            v.x = Mathf.Lerp(originalX, targetX, (Time.time - startTime) / duration);
            transform.localPosition = v;
        }
        else if (duration > 0)
        {
            Vector3 v = transform.localPosition;
            v.x = targetX;
            transform.localPosition = v;
        }
	}
}
