/*
 * Flies a tracer object with iTween at speed 70, either to a target point or 10 units along a
 * direction, then on arrival reports the stored hit and director to weaponBehavior and destroys
 * itself.
 */
using UnityEngine;

public class BoltEjectTrace : MonoBehaviour {

	[HideInInspector]
	public Vector3 director;
	[HideInInspector]
	public RaycastHit hit;
	public WeaponBehavior weaponBehavior;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Eject(Vector3 fromPos,Vector3 toPos){
		gameObject.transform.position = fromPos;
		iTween.MoveTo(gameObject,iTween.Hash("position", toPos, "islocal", false, "speed", 70.0f, "oncomplete", "OnComplete", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// The director parameter only shapes the path; OnComplete reports the director field, which
	/// callers set separately.
	/// </summary>
	public void EjectWithDirector(Vector3 fromPos,Vector3 director){
		gameObject.transform.position = fromPos;
		iTween.MoveTo(gameObject,iTween.Hash("position", fromPos + 10 * director, "islocal", false, "speed", 70.0f, "oncomplete", "OnComplete", "oncompletetarget", gameObject));
	}
	public void OnComplete(){
		if(weaponBehavior != null){
			weaponBehavior.HitObject(hit,director);
		}
		Destroy(gameObject);
	}
}
