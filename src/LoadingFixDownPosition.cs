/*
 * Pins this object to the anchor's bottom edge, in edit mode too; anchor scale y 640 gives -320.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LoadingFixDownPosition : MonoBehaviour {
	public Transform anchor;

	void Start () {
	
	}
	
	void Update () {
		if(anchor!=null)
		{
			transform.localPosition = new Vector3(0,-anchor.localScale.y/2,0);
		}
		
	}
}
