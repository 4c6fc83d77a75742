/*
 * Runs in edit mode as well; on start it looks up its own UIPanel and the UIRoot of its hierarchy,
 * replacing any values set in the inspector.
 */
using UnityEngine;
[ExecuteInEditMode]
public class FixEquipTablePanel : MonoBehaviour {
	public UIPanel panel;
	public float fixedWidth;

	public UIRoot root;
	// Use this for initialization
	void Start () {
		panel = GetComponent<UIPanel> ();
		root = NGUITools.GetRoot (gameObject).GetComponent<UIRoot> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
