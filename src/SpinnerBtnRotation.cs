/*
 * Spins its object about z by speed each frame, cycling through a swing phase, a return phase back
 * to zero and a two-second rest. With acceleratedSpeed -10 and maxSpeed -100, speed falls 10 per
 * frame until clamped at -100. It then rises 5 per frame, passes 0 after 21 more frames, and
 * rests.
 */
using UnityEngine;

public class SpinnerBtnRotation : MonoBehaviour 
{
    public float speed;//当前角速度
    public float maxSpeed;//向下转速过快，自动回上
    public float acceleratedSpeed;//当前加速度

    public bool isUp;//true:向右，false:向左，当为false，且speed设置0时自动回上
    public bool isStatic;//true:静止
    private float startFreeTime;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStatic)
        {
            if (isUp)
            {
                speed += acceleratedSpeed;
            }
            else
            {
                speed -= acceleratedSpeed / 2;
            }

            if (speed < maxSpeed && isUp)
            {
                speed = maxSpeed;
                isUp = false;
            }

            if (speed > 0f && !isUp)
            {
                speed = 0f;
                isUp = true;
                isStatic = true;
                startFreeTime = Time.time;
            }
        }
        else
        {
            // Rest time uses Time.time, so it lengthens when timeScale is below 1.
            if (Time.time - startFreeTime > 2)
            {
                isStatic = false;
            }
        }

        Vector3 rotVect = transform.localRotation.eulerAngles;
        rotVect.z += speed * Time.smoothDeltaTime;
        transform.localRotation = Quaternion.Euler(rotVect);
    }
}
