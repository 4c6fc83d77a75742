/*
 * Copies followTarget's local x and y every frame, keeping its own z.
 */
using UnityEngine;

public class MapButtonPanelPosition : MonoBehaviour {

	public Transform followTarget;
	void Start () {
		
	}
	
	void Update () {
		if(followTarget!=null){
			transform.localPosition = new Vector3(followTarget.localPosition.x,followTarget.localPosition.y,transform.localPosition.z);
		}
	}
}
