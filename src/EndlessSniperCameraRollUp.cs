/*
 * Declares a maxAngle setting and a public rollUp method with an empty body.
 */
using UnityEngine;

public class EndlessSniperCameraRollUp : MonoBehaviour {
	public float maxAngle = 30f;

	void Start () {
	
	}

	void Update () {
	
	}

	public void rollUp()
	{
	}

}
