/*
 * Spins the object about its local z axis at a steady rate of speed degrees per second, however
 * fast frames arrive.
 */
using UnityEngine;

public class GoldenBarRotation : MonoBehaviour
{
    public float speed = 5f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 rotation = transform.rotation.eulerAngles;
        rotation.z += speed * Time.deltaTime;
        
        transform.rotation = Quaternion.Euler(rotation);
    }
}
