/*
 * Turns the object once at start by a random angle on each axis, drawn between minus and plus that
 * axis's maximum.
 */
using UnityEngine;

[System.Serializable]
public class SM_randomRotation : MonoBehaviour {
    public float rotationMaxX = 0;
    public float rotationMaxY = 360;
    public float rotationMaxZ = 0;
   
    public void Start()
    {
        float randomX = Random.Range(-rotationMaxX, rotationMaxX);
        float randomY = Random.Range(-rotationMaxY, rotationMaxY);
        float randomZ = Random.Range(-rotationMaxZ, rotationMaxZ);

        // The rotation adds to the current one, and the defaults turn it only about Y.
        transform.Rotate(randomX, randomY, randomZ);
    }
}
