/*
 * Turns this object from drag input: in the Windows editor a held left mouse button, elsewhere the
 * leftmost touch whose ray misses the ignoreCamera layer. Update turns each frame's pixel movement
 * into yaw (rotationX) and pitch (rotationY), clamps them, and slerps toward yaw * base * pitch.
 * The base is the direction to lookAtTarget when useLookAtTarget is set, otherwise
 * originalRotation, which Start takes from the main camera's yaw. While the parent
 * PlayerPropsManager has continueLerpView set, input is ignored and the view turns toward the
 * target. Movement also starts and stops the crosshair animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmoothMouseLook : MonoBehaviour
{

    /// <summary>
    /// When true, rotation is built around the direction to lookAtTarget and can be auto-turned
    /// toward it; when false, around originalRotation.
    /// </summary>
    public bool useLookAtTarget;

    /// <summary>
    /// Its layer is the raycast mask: a press whose ray hits a collider on that layer produces no
    /// look input.
    /// </summary>
    public Camera ignoreCamera;             //ignore drag on player
    /// <summary>
    /// Update overwrites this every frame it has input (0.2 in the editor, 0.1 to 0.15 on touch),
    /// so the inspector value does not last at runtime.
    /// </summary>
    public float mobileTouchFixRate = 0.1f; //mobile fix drag scale

    public float sensitivity = 4.0f; //Configure only in editor.
    [HideInInspector]
    public float sensitivityAmt = 4.0f;
    
    /// <summary>
    /// Set by OnUpdateSensitivity to a value between minUserSensitivity and maxUserSensitivity.
    /// </summary>
    public float userSensitivity = 1.0f;

    // Maximum Sensitivity
    public float maxUserSensitivity = 1.0f;
    // Minimum Sensitivity
    public float minUserSensitivity = 0.3f;

    /// <summary>
    /// Yaw limits apply only in lookAtTarget mode; free mode clamps yaw to ±360, which after
    /// wrapping imposes no limit.
    /// </summary>
    public float minimumX = -60F;

    public float maximumX = 60F;

    /// <summary>
    /// Pitch limits; in lookAtTarget mode they are shifted by the target's own pitch, so the total
    /// view pitch stays within them.
    /// </summary>
    private float minimumY = -75F;
    private float maximumY = 75F;
    // Vertical look 75 degrees.


    // Allow user to look 75 degrees up and down.


    // No camera shake when move the cursor.
    public float smoothSpeed = 0.35f;

    // Looking around where?
    public Transform lookAtTarget;

    /// <summary>
    /// Accumulated yaw in degrees, applied about world up before the base rotation.
    /// </summary>
    float rotationX = 0F;

    [HideInInspector]
    public float rotationY = 0F;
    /// <summary>
    /// Base rotation for free mode; only its yaw is kept.
    /// </summary>
    Quaternion originalRotation;

    Transform myTransform;
    Quaternion lastLookAtRotation;

    PlayerPropsManager mPlayerPropsManager;

    /// <summary>
    /// Whether the previous frame had input, so the crosshair is told only when movement starts or
    /// stops.
    /// </summary>
    bool isMoving = false;

    public bool isInTutorials = false;
    
    // Use this for initialization
    void Start()
    {
        // The parent must carry a PlayerPropsManager, because Update uses it every frame.
        mPlayerPropsManager = gameObject.transform.parent.gameObject.GetComponent<PlayerPropsManager>();

        Rigidbody rigidbody = GetComponent<Rigidbody>();
        if (rigidbody)
        {
            // Keeps physics from adding spin that would fight the rotation set here.
            rigidbody.freezeRotation = true;
        }
        myTransform = transform;

        originalRotation = myTransform.localRotation;

        //Vertical Axis
        Vector3 euler = Camera.main.transform.eulerAngles;
        // Pitch and roll are dropped, so free mode starts level and facing the main camera's
        // heading.
        Vector3 newEuler = new Vector3(0, euler.y, 0);

        originalRotation.eulerAngles = newEuler;

        Debug.Log("originalRotation:" + originalRotation.eulerAngles.y);

        sensitivityAmt = sensitivity;
        // Applies the saved player setting before the first Update.
        OnUpdateSensitivity();
    }

    /// <summary>
    /// Snaps the rotation at once, with no smoothing. The direction to the target has no vertical
    /// part, so its pitch is 0 and delta works out to 0, leaving the normal pitch limits.
    /// </summary>
    public void resetRotation()
    {

        //Horizontal Axis
        Quaternion lookATRotation = Quaternion.LookRotation(new Vector3(lookAtTarget.position.x - transform.position.x, 0, lookAtTarget.position.z - transform.position.z));

        // Turns the target's 0–360 pitch into signed degrees: 350 gives delta 10 and 20 gives -20.
        float delta = 360.0f - lookATRotation.eulerAngles.x;
        if (delta > 180)
        {
            delta -= 360;
        }

        // With delta 10 the range becomes -85..65, so target pitch plus rotationY stays within
        // ±75.
        rotationY = ClampAngle(rotationY, minimumY - delta, maximumY - delta);

        //Vertical Axis
        Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);

        myTransform.rotation = xQuaternion * lookATRotation * yQuaternion;
    }

    /// <summary>
    /// C# % keeps the sign, so the angle first lands in (-360, 360) and is then wrapped into [-180,
    /// 180] before clamping: 370 becomes 10, and -200 becomes 160.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        angle = angle % 360;
        if ((angle >= -360F) && (angle <= 360F))
        {
            if (angle < -180F)
            {
                angle += 360F;
            }
            if (angle > 180F)
            {
                angle -= 360F;
            }
        }
        return Mathf.Clamp(angle, min, max);
    }

    // Update is called once per frame
    void Update()
    {
        // can user operation
        if (Time.timeScale < 0.01 || mPlayerPropsManager.snipUIManager.storyController.isOver)
            return;

        // user opertaiton
        float mouseMoveX = 0;
        float mouseMoveY = 0;

        // The editor uses the mouse as a single touch; every other platform reads Input.touches.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            bool ignore = true;
            if (ignoreCamera != null && Input.GetMouseButton(0))
            {
                Ray ray = ignoreCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitInfo;
                bool isCollider = Physics.Raycast(ray, out hitInfo, 1000, 1 << ignoreCamera.gameObject.layer);
                if (isCollider)
                {
                    ignore = false;
                }
            }

            // Movement is the pixel change since the last frame, kept in currentFPSTouch.
            if (ignore && Input.GetMouseButton(0))
            {
                Vector2 touchPos = (Vector2)Input.mousePosition;
                debugX = touchPos.x;
                debugY = touchPos.y;
                float scale = 1.0f;
                // Each pixel gives 0.2 * 0.5 = 0.1 units: 10 pixels give 1.0, and with sensitivity
                // 4 and userSensitivity 1 that is 4 degrees.
                mobileTouchFixRate = 0.2f;

                // The first frame of a press records the position, so its delta is zero and the
                // view does not jump.
                if (currentFPSTouch == null)
                {
                    currentFPSTouch = new FPSTouch();
                    currentFPSTouch.position = (Vector2)Input.mousePosition;
                }

                Vector2 deltaPos = new Vector2(touchPos.x - currentFPSTouch.position.x, touchPos.y - currentFPSTouch.position.y);
                currentFPSTouch.position = touchPos;
                mouseMoveX = deltaPos.x * mobileTouchFixRate * scale * 0.5f;
                mouseMoveY = deltaPos.y * mobileTouchFixRate * scale * 0.5f;
            }
            else
            {
                // Releasing clears the baseline, so the next press starts fresh.
                currentFPSTouch = null;
            }
        }
        else
        {
            // A copy, so touches that hit the ignore layer can be removed while Input.touches is
            // being looped over.
            ArrayList touches = new ArrayList(Input.touches);

            if (ignoreCamera != null)
            {
                foreach (Touch finger in Input.touches)
                {
                    Ray ray = ignoreCamera.ScreenPointToRay(finger.position);
                    RaycastHit hitInfo;
                    bool isCollider = Physics.Raycast(ray, out hitInfo, 1000, 1 << ignoreCamera.gameObject.layer);
                    if (isCollider)
                    {
                        touches.Remove(finger);
                    }
                }
            }


            if (touches.Count > 0)
            {
                Touch baseFinger = (Touch)touches[0];
                // The leftmost remaining touch drives the look.
                foreach (Touch finger in touches)
                {
                    if (baseFinger.position.x > finger.position.x)
                    {
                        baseFinger = finger;
                    }
                }

                // Faster finger movement gets a larger rate: |delta| under 3 gives 0.1, under 6
                // gives 0.12, otherwise 0.15. The smaller of the x and y rates is used, so dx 8
                // and dy 1 give 0.1.
                float scaleX;
                if (Mathf.Abs(baseFinger.deltaPosition.x) < 2f)
                {
                    scaleX = 0.1f;
                }
                else if (Mathf.Abs(baseFinger.deltaPosition.x) < 3f)
                {
                    scaleX = 0.1f;
                }
                else if (Mathf.Abs(baseFinger.deltaPosition.x) < 6)
                {
                    scaleX = 0.12f;
                }
                else
                {
                    scaleX = 0.15f;
                }

                float scaleY;
                if (Mathf.Abs(baseFinger.deltaPosition.y) < 2f)
                {
                    scaleY = 0.1f;
                }
                else if (Mathf.Abs(baseFinger.deltaPosition.y) < 3f)
                {
                    scaleY = 0.1f;
                }
                else if (Mathf.Abs(baseFinger.deltaPosition.y) < 6)
                {
                    scaleY = 0.12f;
                }
                else
                {
                    scaleY = 0.15f;
                }

                mobileTouchFixRate = scaleX > scaleY ? scaleY : scaleX;


                float scale = 1.0f;
                debugX = baseFinger.position.x;
                debugY = baseFinger.position.y;
                // A new finger id resets the baseline, so switching fingers does not jump the
                // view.
                if (currentFPSTouch == null || currentFPSTouch.touch.fingerId != baseFinger.fingerId)
                {
                    currentFPSTouch = new FPSTouch();
                    currentFPSTouch.touch = baseFinger;
                    currentFPSTouch.position = baseFinger.position;
                }

                Vector2 deltaPos = new Vector2(baseFinger.position.x - currentFPSTouch.position.x, baseFinger.position.y - currentFPSTouch.position.y);
                currentFPSTouch.position = baseFinger.position;
                mouseMoveX = deltaPos.x * mobileTouchFixRate * scale * 0.5f;
                mouseMoveY = deltaPos.y * mobileTouchFixRate * scale * 0.5f;
            }
            else
            {
                currentFPSTouch = null;
            }
        }

        // if is in tutorials, game bot control, 
        if (isInTutorials)
        {
            // Input is zeroed but rotation still runs, so auto-turning keeps working.
            mouseMoveX = mouseMoveY = 0;
        }

        // Decides what happens if there is a target to look at or if player should use it's controller to control rotation.
        // Can use if it has target or not. We don't want rotation to break until Scene has loaded.
        if (Time.timeSinceLevelLoad > 0 && Time.timeScale > 0)
        {
            if (useLookAtTarget)
            {
                //Horizontal Axis
                Quaternion lookATRotation = Quaternion.LookRotation(new Vector3(lookAtTarget.position.x - transform.position.x, lookAtTarget.position.y - transform.position.y, lookAtTarget.position.z - transform.position.z));

                Quaternion lerpedTargetRotation;
                // While set, the view turns toward the target and user input is ignored.
                if (mPlayerPropsManager.continueLerpView)
                {
                    // Turns at most smoothSpeed * dt * 2000 degrees per frame, about 11.7 degrees
                    // at 60 fps.
                    lerpedTargetRotation = Quaternion.RotateTowards(myTransform.rotation, lookATRotation, smoothSpeed * Time.smoothDeltaTime * 2000);

                    // Re-derives yaw and pitch from the current offset to the target, so manual
                    // control resumes from the present view. These are 0–360 euler values;
                    // ClampAngle wraps them back later.
                    Quaternion delta = Quaternion.FromToRotation((lookATRotation * Vector3.forward), (myTransform.rotation * Vector3.forward));
                    rotationX = delta.eulerAngles.y;
                    rotationY = delta.eulerAngles.x;

                    float angle = Quaternion.Angle(lookATRotation, lerpedTargetRotation);
                    // The auto-turn ends within 0.01 degrees of the target, unless
                    // lockUserBehaviour holds it on.
                    if (angle < 0.01f)
                    {
                        if (!mPlayerPropsManager.lockUserBehaviour)
                        {
                            mPlayerPropsManager.continueLerpView = false;
                            Debug.Log("Unlock ");
                        }
                    }
                }
                else
                {
                    // Scaling by timeScale makes slow motion slow the look as well.
                    rotationX += mouseMoveX * sensitivityAmt * Time.timeScale * userSensitivity;
                    rotationY += mouseMoveY * sensitivityAmt * Time.timeScale * userSensitivity;

                    rotationX = ClampAngle(rotationX, minimumX, maximumX);
                    rotationY = ClampAngle(rotationY, minimumY, maximumY);

                    float delta = 360.0f - lookATRotation.eulerAngles.x;
                    if (delta > 180)
                    {
                        delta -= 360;
                    }

                    rotationY = ClampAngle(rotationY, minimumY - delta, maximumY - delta);

                    Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
                    Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);

                    // The slerp factor is about 0.35 per frame at 60 fps. Dividing by timeScale
                    // offsets the scaled smoothDeltaTime, and the timeScale > 0 guard above keeps
                    // the divisor nonzero.
                    lerpedTargetRotation = Quaternion.Slerp(myTransform.rotation, xQuaternion * lookATRotation * yQuaternion, smoothSpeed * Time.smoothDeltaTime * 60.0f / Time.timeScale);
                }

                myTransform.rotation = lerpedTargetRotation;
            }
            else
            {
                rotationX += mouseMoveX * sensitivityAmt * Time.timeScale * userSensitivity;
                rotationY += mouseMoveY * sensitivityAmt * Time.timeScale * userSensitivity;

                rotationX = ClampAngle(rotationX, -360F, 360F);
                rotationY = ClampAngle(rotationY, minimumY, maximumY);

                Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
                Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);

                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, xQuaternion * originalRotation * yQuaternion, smoothSpeed * Time.smoothDeltaTime * 60.0f / Time.timeScale);
            }
        }
        // reticle graphic

        if (Mathf.Abs(mouseMoveX) + Mathf.Abs(mouseMoveY) > 0.0003f)
        {
            // Starts the crosshair only on the idle-to-moving edge, with strength equal to ten
            // times the movement.
            if (!isMoving && mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.activeSelf)
            {
                mPlayerPropsManager.snipUIManager.crossHairManager.StartMove((Mathf.Abs(mouseMoveX) + Mathf.Abs(mouseMoveY)) * 10f);
            }
            isMoving = true;
        }
        else
        {
            if (isMoving && mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.activeSelf)
            {
                mPlayerPropsManager.snipUIManager.crossHairManager.EndMove();
            }
            isMoving = false;
        }

        // lookAtTarget must be assigned even when useLookAtTarget is false, since this line reads
        // it every frame.
        Debug.DrawLine(transform.position, lookAtTarget.transform.position);
    }

    public void OnUpdateSensitivity()
    {
        // hook user selection
        float v = (float)GameSetting.GetInstance().playerConfiguration.sensitivity;
        // Squaring gives finer control at the low end: with the defaults, v = 0.5 gives t = 0.25
        // and 0.3 + 0.7 * 0.25 = 0.475. Mathf.Lerp clamps t to 0..1.
        userSensitivity = Mathf.Lerp(minUserSensitivity, maxUserSensitivity, v * v);
    }

    public void setIsTutorialsTrue()
    {
        isInTutorials = true;
        // Frees and shows the cursor so the tutorial UI can be clicked.
        Screen.showCursor = true;
        Screen.lockCursor = false;
    }

    public void setIsTutorialsFalse()
    {
        isInTutorials = false;
    }

    // Mobile user Ctrl
    float debugX;
    float debugY;
    /// <summary>
    /// Holds the last sampled drag position; null means no drag is in progress.
    /// </summary>
    FPSTouch currentFPSTouch;

    private class FPSTouch
    {
        public Touch touch;
        public Vector2 position;

    }
}
