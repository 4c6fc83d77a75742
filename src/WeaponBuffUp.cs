/*
 * Each frame, places this object 5 units right of the label's right edge, taking the width as
 * relativeSize.x times the label's x scale.
 */
using UnityEngine;

public class WeaponBuffUp : MonoBehaviour {
    public UILabel label;

    private void Start() {
        Update();
    }

    void Update () {
        Vector2 relativeSize = label.relativeSize;
        float currentLabelWidth = relativeSize.x*label.transform.localScale.x;

        Vector3 localPosition = transform.localPosition;
        localPosition.x = label.transform.localPosition.x+currentLabelWidth+5;
        transform.localPosition = localPosition;
    }
}
