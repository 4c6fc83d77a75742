/*
 * Every frame, and in the editor too, sets a label's wrap width to the root's fixed width minus
 * the label's local x minus a 180 margin. A fixed width of 960 at x 200 gives 580.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WeaponUIFixDescriptionWidth : MonoBehaviour {
    public UISprite anchor;

    public UILabel label;

    public UIRoot root;

	// Use this for initialization
	void Start () {
        // Start overwrites any label and root assigned in the inspector.
        label = GetComponent<UILabel>();

        root = NGUITools.GetRoot(this.gameObject).GetComponent<UIRoot>();
	}
	
	// Update is called once per frame
	void Update () {
        label.lineWidth = (int)(root.GetFixedWidth() - transform.localPosition.x - 180);
	}
}
