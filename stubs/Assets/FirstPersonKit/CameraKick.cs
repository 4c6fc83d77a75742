/*
 * Stands in for CameraKick of the first-person kit, on the main camera. StartPainKick jerks the
 * camera's local rotation to the kick pose within 0.1 s, settles it to the second pose by 0.5 s and
 * brings it back to where it rested by 1 s; endPainKick stops a kick and puts the camera back.
 */
using UnityEngine;

public class CameraKick : MonoBehaviour
{
	private Quaternion rest, kick, settle;
	private float kickStart = -1f;

	public void StartPainKick(Quaternion kickRotation, Quaternion settleRotation)
	{
		if (kickStart < 0)
			rest = transform.localRotation;
		kick = kickRotation;
		settle = settleRotation;
		kickStart = Time.time;
	}

	public void endPainKick()
	{
		if (kickStart >= 0)
			transform.localRotation = rest;
		kickStart = -1f;
	}

	void Update()
	{
		if (kickStart < 0)
			return;
		float t = Time.time - kickStart;
		if (t < 0.1f)
			transform.localRotation = Quaternion.Slerp(rest, kick, t / 0.1f);
		else if (t < 0.5f)
			transform.localRotation = Quaternion.Slerp(kick, settle, (t - 0.1f) / 0.4f);
		else if (t < 1f)
			transform.localRotation = Quaternion.Slerp(settle, rest, (t - 0.5f) / 0.5f);
		else
			endPainKick();
	}
}
