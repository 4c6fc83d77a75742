/*
 * A scripted event that turns the view by moving a look-at target. On start it locks player input
 * through PlayerPropsManager and jumps the target onto the screen-centre ray. It then tweens the
 * target linearly to the last point of this object's iTween path over endTime minus startTime,
 * ignoring time scale. OnTweenEnd sets isDone and raises OnEventDone, and OnEventEnd releases the
 * input lock.
 */
using UnityEngine;
using System.Collections;

public class ViewPointController : SZEvent {
	
	[HideInInspector]
	public Transform target;
	PlayerPropsManager mPlayerPropsManager;

	public bool debug=false;

	// Use this for initialization
	void Start () {
		base.Start();

		mPlayerPropsManager = GameObject.Find("!!!FPS Player Main").GetComponent<PlayerPropsManager>();

		if(target==null){
			// An unassigned target defaults to the object named LookAtTarget.
			target = GameObject.Find("LookAtTarget").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Ticking debug in the Inspector fires the event once, then resets the flag.
		if(debug){
			OnEventStart ();
			debug = false;
		}
	}
	
	protected override void OnEventStart ()
	{
		base.OnEventStart ();

		if(mPlayerPropsManager!=null){
			mPlayerPropsManager.lockUserBehaviour = true;
			mPlayerPropsManager.continueLerpView = true;
		}

		iTweenPath path = GetComponent<iTweenPath>();

		Debug.Log("ViewPointController OnEventStart:"+(path!=null ? path.pathName : ""));

		// The tween, and so OnTweenEnd, runs only with a path and a positive duration.
		float time = endTime-startTime;


		if(path!=null && time>0){
			Vector3[] vec3Arr = iTweenPath.GetPath(path.pathName);

			Debug.Log ("CheckPath:"+vec3Arr[vec3Arr.Length-1]);
			//important to use global or will move in their parents
			vec3Arr[0]=target.gameObject.transform.position;

			// MoveTo takes only this last point as its destination.
			Vector3 targetPos = vec3Arr[vec3Arr.Length-1];

			// The point on the centre-screen ray at the target's current distance from the end
			// point; a target 10 units away lands 10 units along the ray. The tween then starts
			// from where the camera already looks.
			Vector3 newViewPoint = Camera.main.ScreenPointToRay (new Vector3 (Screen.width/2,Screen.height/2,0)).GetPoint(Vector3.Distance(targetPos, target.position));

			target.position = newViewPoint;

			// ignoretimescale keeps the tween running when timeScale is 0, and oncompletetarget
			// routes OnTweenEnd to this object.
			iTween.MoveTo(target.gameObject,iTween.Hash("position",targetPos,"time",time,
			                                                              "ignoretimescale",true,
			                                                              "easetype",iTween.EaseType.linear,
			                                                              "oncomplete","OnTweenEnd","oncompletetarget",gameObject));
		}


	}

	public void OnTweenEnd(){
		Debug.Log ("ViewPointController OnTweenEnd");
		isDone = true;
		if(OnEventDone!=null){
			OnEventDone(this);
		}
	}

	/// <summary>
	/// Same release as OnEventEnd, delayed 0.2 seconds of scaled time.
	/// </summary>
	IEnumerator endViewPoint(){

		yield return new WaitForSeconds(0.2f);

		base.OnEventEnd();

		if(mPlayerPropsManager!=null){
			mPlayerPropsManager.lockUserBehaviour = false;
		}	
		
	}

	protected override void OnEventEnd ()
	{
		base.OnEventEnd ();
		if(mPlayerPropsManager!=null){
			mPlayerPropsManager.lockUserBehaviour = false;
		}
	}
}
