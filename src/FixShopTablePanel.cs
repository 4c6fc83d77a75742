/*
 * Each frame sets the clip width to the root's fixed width minus fixedX and moves its center left;
 * with 480 and 80 the center is −280 and the width 400.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixShopTablePanel : MonoBehaviour {
	public UIPanel panel;
	public float fixedX;

	public UIRoot root;
	// Use this for initialization
	void Start () {
		panel = GetComponent<UIPanel> ();
	}
	
	// Update is called once per frame
	void Update () {

		panel.clipRange = new Vector4 (-((root.GetFixedWidth () - fixedX) / 2f + fixedX), panel.clipRange.y, root.GetFixedWidth () - fixedX, panel.clipRange.w);
	}
}
