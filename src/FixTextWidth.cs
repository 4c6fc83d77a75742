/*
 * Each frame, even in the editor, sets the label's line width to the root's fixed width plus
 * delta, truncated to a whole number.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixTextWidth : MonoBehaviour {
	public UIRoot root;
	private UILabel label;
	public float delta;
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
