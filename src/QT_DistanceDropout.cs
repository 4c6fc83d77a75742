/*
 * Each physics step, turns this object's renderer off when it is at least DistanceFromCamera from
 * CustomCamera, or from the main camera if none is set.
 */
using UnityEngine;

public class QT_DistanceDropout : MonoBehaviour 
{
	public Camera CustomCamera;
	public float DistanceFromCamera = 25;
	
	void FixedUpdate()
	{
		if(CustomCamera)
		{
			// The comparison is inclusive, so at exactly 25 units the object is hidden.
			if(Vector3.Distance(CustomCamera.transform.position, transform.position) >= DistanceFromCamera)
				gameObject.renderer.enabled = false;
			else
				gameObject.renderer.enabled = true;
		}
		else
		{
			if(Vector3.Distance(Camera.main.transform.position, transform.position) >= DistanceFromCamera)
				gameObject.renderer.enabled = false;
			else
				gameObject.renderer.enabled = true;
				
		}
	}
}
