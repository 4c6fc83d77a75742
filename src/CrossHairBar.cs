/*
 * Each frame sets the bar's local position to its starting position times rate times originalRate,
 * so a rate of 1.5 puts it 1.5 times as far out.
 */
using UnityEngine;

public class CrossHairBar : MonoBehaviour {
    public Vector3 originalPosition;
    public float rate = 1.0f;
    public float originalRate = 1.0f;

    void Start () {
        originalPosition = transform.localPosition;
    }
    void Update () {
        transform.localPosition = originalPosition * rate * originalRate;
    }
}
