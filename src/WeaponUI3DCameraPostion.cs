/*
 * Moves the object's local x every frame according to the screen aspect ratio, in the editor as
 * well. Aspect 1.5 gives 0, and 1920×1080 (about 1.778) gives about 0.06.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WeaponUI3DCameraPostion : MonoBehaviour {

    public UIRoot root;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 v = transform.localPosition;
        v.x = ((float)Screen.width / Screen.height - 1.5f) / 0.2777778f * 0.06f;
        transform.localPosition = v;
    }
}
