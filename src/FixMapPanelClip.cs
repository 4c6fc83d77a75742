/*
 * Each frame, even in the editor, fits the panel's clip area to the screen and sets the draggable
 * panel's bounds from how far the map exceeds the view. Start must have found the panel, drag
 * component and root before Update runs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixMapPanelClip : MonoBehaviour
{
	UIPanel panel;

	SprintDraggablePanel draggablePanel;

	public UIRoot root;
	public GameObject map;

	public Vector2 moveBounds = new Vector2 (100f, 50f);

	// Use this for initialization
	void Start()
	{
		panel = GetComponent<UIPanel> ();

		draggablePanel = GetComponent<SprintDraggablePanel> ();

		root = NGUITools.GetRoot (gameObject).GetComponent<UIRoot> ();
	}
	
	// Update is called once per frame
	void Update()
	{
		float adHieght = root.activeHeight;
		float width = root.GetFixedWidth ();

		// The overflow is the map scale past the fixed width, and past the active height minus 57.
		moveBounds = new Vector2 (map.transform.localScale.x - width, map.transform.localScale.y - (adHieght - 57));

		// The clip width keeps a 480-unit height ratio, so a 1920×1080 screen gives about 853; the
		// height stays 423.
		panel.clipRange = new Vector4 (panel.clipRange.x, panel.clipRange.y, Screen.width * 480f / Screen.height, 423);

		draggablePanel.boundsDistance = new Vector2 (panel.clipRange.z - moveBounds.x - panel.clipSoftness.x, panel.clipRange.w - moveBounds.y - panel.clipSoftness.y);
	}
}
