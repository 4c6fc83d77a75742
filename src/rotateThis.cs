/*
 * Spins the object each frame by the rotationSpeed fields, in degrees per second per axis; the
 * default is 90 on X.
 */
using UnityEngine;

[System.Serializable]
public class rotateThis : MonoBehaviour
{
	public float rotationSpeedX = 90;
	public float rotationSpeedY;
	public float rotationSpeedZ;
	public Vector3 rotationVector;
	
	public rotateThis ()
	{
		// Holds the construction-time values, (90, 0, 0) by default; Update reads the fields
		// directly.
		rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
	}
	
	public void Update ()
	{
		transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
	}
}
