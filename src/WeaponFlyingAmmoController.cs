/*
 * Shows a floating "+ammo" label. startAnim tweens the object 20 units up over time, fades the
 * label over the last third and destroys the object 0.1 s later; time 1.5 starts the fade at 1.0
 * and destroys it at 1.6.
 */
using UnityEngine;
using System.Collections;

public class WeaponFlyingAmmoController : MonoBehaviour {
    public UILabel label;
    public bool debug;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        if(debug) {
            startAnim(20,1);
            debug = false;
        }
    }

    public void startAnim(int ammo,float time) {
        label.text = "+"+ammo.ToString();
        Debug.Log("StartAnim:"+time);
        iTween.MoveTo(this.gameObject,iTween.Hash("position",this.gameObject.transform.localPosition+new Vector3(0,20,0),"time",time,"islocal",true));
        StartCoroutine(dismissDelay(time/3*2,time/3));
        Destroy(this.gameObject,time+0.1f);
    }

    private IEnumerator dismissDelay(float time,float duration) {
        yield return new WaitForSeconds(time);
        TweenAlpha.Begin(label.gameObject,duration,0);
    }
}
