/*
 * Cross-fades a UILabel's number. aimTo records the current number and starts a timer; Update then
 * fades the label to alpha 0 at the midpoint, swaps the old number for the target there, and fades
 * back to 1.
 */
using UnityEngine;

public class WeaponDamageAnimation : MonoBehaviour {
    private bool isAniming;
    private int targetNum;
    private int originalNum;
    private float duration;
    private float startTime;
    private UILabel label;

    void Start () {
        label = GetComponent<UILabel>();
    }

    void Update () {
        if(Time.time-startTime<duration) {
            float alpha = 0;
            int shownNum = Time.time-startTime<(duration/2)?originalNum:targetNum;
            // alpha = |elapsed/duration*2-1|: with duration 1, elapsed 0.25 gives 0.5 and elapsed
            // 0.5 gives 0.
            alpha = Mathf.Abs((Time.time-startTime)/duration*2-1);
            Color color = label.color;
            color.a = alpha;
            label.color = color;
            label.text = shownNum.ToString();
        } else {
            label.text = targetNum.ToString();
            Color color = label.color;
            color.a = 1;
            label.color = color;
        }
    }

    public void aimTo(int targetNum,float duration) {
        // The label's text must parse as an int, or int.Parse throws.
        originalNum = int.Parse(label.text);
        this.targetNum = targetNum;
        this.duration = duration;
        this.startTime = Time.time;
    }

    public void setTargetNum(int targetNum) {
        this.targetNum = targetNum;
    }
}
