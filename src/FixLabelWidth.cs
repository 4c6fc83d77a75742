/*
 * Each frame, even in the editor, sets the label's line width to the root's fixed width plus
 * delta, truncated; a width of 480 with the default −32 gives 448.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixLabelWidth : MonoBehaviour {
	public UIRoot root;
	public UILabel label;
	public float delta = -32f;
	// Use this for initialization
	void Start () {
		root = NGUITools.GetRoot (gameObject).GetComponent<UIRoot> ();
		label = GetComponent<UILabel> ();
	}
	
	// Update is called once per frame
	void Update () {
		label.lineWidth = (int)(root.GetFixedWidth () + delta);
	}
}
