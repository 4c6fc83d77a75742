/*
 * Moves target along this object's iTweenPath at a linear pace over endTime - startTime seconds,
 * ignoring time scale and facing along the path. When the move ends, it raises OnEventDone and
 * sets isDone.
 */
using UnityEngine;


public class ProtectTargetPathController : SZEvent {
	
	public Transform target;
	public GameObject completeListener;
	

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	protected override void OnEventStart(){
		iTweenPath myTweenPath = GetComponent<iTweenPath>();
		Debug.Log("CharacterPathController OnEventStart:" + myTweenPath.pathName);
		// If this duration is zero or less, no tween starts, so OnTweenEnd and completion never
		// happen.
		float time = endTime - startTime;
		if (myTweenPath != null && time > 0) {
			iTween.MoveTo(target.gameObject, iTween.Hash(
				"path", iTweenPath.GetPath(myTweenPath.pathName),
					"time", time,
					"ignoretimescale", true,
					"easetype", iTween.EaseType.linear,
					"orienttopath", true,
					"movetopath", true,
					"oncomplete", "OnTweenEnd",
					"oncompletetarget", base.gameObject,
					"oncompleteparams", "complete"
				)
			);
		}
	}
	
	public void OnTweenUpdate(string what){
	}
	
	public void OnTweenEnd(){
		Debug.Log("ProtectTargetPathController OnTweenEnd");
		if(OnEventDone != null){
			OnEventDone(this);
		}
		isDone  = true;
	}
	
}
