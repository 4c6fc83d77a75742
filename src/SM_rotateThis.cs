/*
 * Spins the object every frame at a set number of degrees per second on each axis, 90 about X by
 * default.
 */
using UnityEngine;

[System.Serializable]
public class SM_rotateThis : MonoBehaviour {
    public float rotationSpeedX = 90;
    public float rotationSpeedY;
    public float rotationSpeedZ;
    private Vector3 rotationVector;

    public SM_rotateThis()
    {
        rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
    }
    public void Update()
    {
        // Multiplying by Time.deltaTime keeps the speed independent of frame rate.
        transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
    }
}
