/*
 * Counts the UILabel on this object from startNum to endNum over duration once startAnimation is
 * set, as SlideBarValueAnimation does for a slider. It writes the label only while counting, and
 * ends on endNum exactly, so text set afterwards stays.
 */
using UnityEngine;

public class WordCountAnimation : MonoBehaviour {
	public int startNum;
	public int endNum;
	public float duration = 0.5f;
	public bool startAnimation = false;

	private bool started = false;
	private bool finished = false;
	private float startAnimationTime;
	private UILabel label;

	void Start(){
		label = GetComponent<UILabel>();
	}

	void Update(){
		if(!startAnimation || finished){
			return;
		}
		if(!started){
			started = true;
			startAnimationTime = Time.time;
		}
		float t = duration > 0f ? (Time.time - startAnimationTime) / duration : 1f;
		if(t >= 1f){
			finished = true;
			label.text = endNum.ToString();
		}else{
			label.text = ((int)Mathf.Lerp(startNum, endNum, t)).ToString();
		}
	}
}
