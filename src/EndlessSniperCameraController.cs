/*
 * Aims the endless-mode camera by touch in joystick fashion: rotation speed follows how far the
 * finger has moved from where it first touched, not its motion per frame. Each frame, touches
 * whose ray from ignoreCamera hits that camera's layer are dropped. The leftmost remaining touch
 * is then tracked by fingerId, and its offset accumulates into yaw and pitch. These angles are
 * clamped and applied around the rotation captured at Start.
 */
using UnityEngine;
using System.Collections;

public class EndlessSniperCameraController : MonoBehaviour {
    public float mobileTouchFixRate = 0.1f;
    public float minimumX = -60F;
    public float maximumX = 60F;
    private float minimumY = -75F;
    private float maximumY = 75F;
    private FPSTouch currentFPSTouch;
    private Quaternion originalRotation;

    public Camera ignoreCamera;

    private float rotationX;
    private float rotationY;

    public float fvRate = 0;

    // Use this for initialization
    void Start()
    {
        originalRotation = transform.rotation;
    }

    /// <summary>
    /// Holds the tracked finger's first and latest positions; their difference drives rotation.
    /// </summary>
    private class FPSTouch
    {
        public Touch touch;
        public Vector2 position;
        public Vector2 startPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // While time is paused, aiming freezes and the tracked touch is kept.
        if (Time.timeScale < 0.01)
            return;
        float deltaX = 0;
        float deltaY = 0;
        ArrayList touches = new ArrayList(Input.touches);
        if (ignoreCamera != null)
        {
            foreach (Touch t in Input.touches)
            {
                Ray ray = ignoreCamera.ScreenPointToRay(t.position);
                RaycastHit hit;
                // Touches over objects on ignoreCamera's layer within 1000 units are left out of
                // aiming.
                if (Physics.Raycast(ray, out hit, 1000, 1<<ignoreCamera.gameObject.layer))
                {
                    touches.Remove(t);
                }
            }
        }
        // Handle Touch devices
        if (touches.Count > 0)
        {
            // The leftmost touch wins. When the finger changes, the offset restarts from the new
            // finger's position.
            Touch touch = (Touch)touches[0];
            foreach (Touch t in touches)
            {
                if (touch.position.x > t.position.x)
                {
                    touch = t;
                }
            }
            float touchSpeed = 1f;
            if (currentFPSTouch == null || currentFPSTouch.touch.fingerId != touch.fingerId)
            {
                currentFPSTouch = new FPSTouch();
                currentFPSTouch.touch = touch;
                currentFPSTouch.startPosition = touch.position;
                currentFPSTouch.position = touch.position;
            }
            currentFPSTouch.position = touch.position;

            if (deltaX != 0)
            {
                Debug.Log("dx:" + touch.deltaPosition.x + " " + deltaX);
            }
        }
        else
        {
            // Lifting every finger stops rotation, and the accumulated angles keep the view where
            // it was.
            currentFPSTouch = null;
        }
        if (currentFPSTouch != null)
        {
            Vector2 deltaFPS = currentFPSTouch.position - currentFPSTouch.startPosition;

            // Speed scales with the offset and with fvRate. At fvRate 0 the factor is 2*2*4 = 16,
            // so a 100-pixel offset at 60 fps with mobileTouchFixRate 0.1 adds 100 * (1/60) * 0.3
            // * 0.1 * 16, about 0.8 degrees per frame. At fvRate 1 the factor drops to 3.
            rotationX += deltaFPS.x * Time.timeScale * Time.deltaTime * 0.3f * mobileTouchFixRate * ( 2 - fvRate ) * ( 2 -fvRate) * ( 4 - fvRate );
            rotationY += deltaFPS.y * Time.timeScale * Time.deltaTime * 0.3f * mobileTouchFixRate * ( 2 - fvRate ) * ( 2 - fvRate ) * ( 4 - fvRate );
            rotationX = ClampAngle(rotationX, minimumX, maximumX);
            rotationY = ClampAngle(rotationY, minimumY, maximumY);
            Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
            Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);


            // Yaw about world up is applied outside the original rotation and pitch inside it, so
            // pitch turns about the camera's own right axis.
            transform.rotation = xQuaternion * originalRotation*yQuaternion;
        }
    }

    /// <summary>
    /// Wraps the angle into -180 to 180 before clamping. For example, 350 becomes -10, and with
    /// limits of ±60 an angle of 100 clamps to 60.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        angle = angle % 360;
        if ( (angle >= -360F) && (angle <= 360F) ) {
            if (angle < -180F){
			angle += 360F;
		    }
		    if (angle > 180F){
			angle -= 360F;
		    }
	    }
	    return Mathf.Clamp (angle, min, max);
    }
}
