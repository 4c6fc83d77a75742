/*
 * Each frame eases this object's local rotation and position back to rest, and the main camera's
 * field of view toward fov, so any applied offset fades.
 */
using UnityEngine;

public class EndlessSniperCameraKickBack : MonoBehaviour {
	public float fov;
	public float returnSpeed = 4f;
	public float returnPositionSpeed = 2f;
	public float returnFovSpeed = 0.5f;
	void Start () {

	}
	void Update()
	{
		// The blend factor scales with smoothed frame time, so a higher speed gives a faster,
		// exponential-style return.
		this.gameObject.transform.localRotation = Quaternion.Slerp(this.gameObject.transform.localRotation, Quaternion.identity, Time.smoothDeltaTime * returnSpeed);
		this.gameObject.transform.localPosition = Vector3.Slerp(this.gameObject.transform.localPosition, Vector3.zero, Time.smoothDeltaTime * returnPositionSpeed);
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fov, Time.smoothDeltaTime * returnFovSpeed);
	}

}
