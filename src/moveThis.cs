/*
 * Moves the object each frame at a constant velocity in local space, scaled by deltaTime; by
 * default this is 1 unit per second along local Y.
 */
using UnityEngine;

[System.Serializable]
public class moveThis : MonoBehaviour
{
	public float translationSpeedX;
	public float translationSpeedY = 1;
	public float translationSpeedZ;
	
	public void Update ()
	{
		transform.Translate(new Vector3(translationSpeedX,translationSpeedY,translationSpeedZ) * Time.deltaTime);
	}
}
