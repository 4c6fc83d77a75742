/*
 * One floating notification: sets and centres the label, types it out, then rises, fades and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class MissionNotificationWord : MonoBehaviour {
	TypewriterEffect typewriteEffect;
	
	string word;
	
	UILabel label;
	
	LabelColorChanger labelColorChanger;
	void Start () {
		
	}
	
	void Update () {
	
	} 
	
	public float ShowNotification(string word)
	{
		
		label = GetComponent<UILabel>();
		typewriteEffect = GetComponent<TypewriterEffect>();
		
		labelColorChanger = GetComponent<LabelColorChanger>();
		
		this.word = word;
		label.text = word;
		
		// Centred on the parent: a label 200 wide at scale 1 starts at x = -100.
		float width = label.relativeSize.x*transform.localScale.x;
		
		Debug.Log("width:"+width);
		Vector3 startPosition = transform.localPosition;
		startPosition.x = -width/2;
		transform.localPosition = startPosition;
				
		typewriteEffect.ShowText(word);
		
		// Typing time plus one second; 20 characters at 20 per second gives 2 s, which the caller
		// also waits.
		float acutalTime = (float)word.Length/typewriteEffect.charsPerSecond+1;
		
		StartCoroutine(moveUp(acutalTime));
		
		return acutalTime;
	
	}
	
	IEnumerator moveUp(float delta)
	{
		Debug.Log("delta:"+delta);
		// Begins 0.2 s before that time ends: rises 20 units and fades alpha 1 to 0 over 0.5 s,
		// destroyed 1 s later.
		yield return new WaitForSeconds(delta-0.2f);
		
		iTween.MoveTo(gameObject,iTween.Hash(
			"position",transform.localPosition+new Vector3(0,20,0),
			"time",0.5f,
			"islocal",true
				));
		
		
		iTween.ValueTo(gameObject,iTween.Hash(
	            "from", 1f,
	            "to", 0f,
	            "time", 0.5f,
			
			 "onupdate","updateColor",
				"onupdatetarget",gameObject
				));
		
		
				
		Destroy(gameObject,1f);
	}
	
	
	public void updateColor(float rate)
	{
		
		
		labelColorChanger.color = new Color(1,1,1,rate);
		
	}
}
