/*
 * The map's draggable panel: NGUI's draggable panel with spring bounds. FixMapPanelClip sets
 * boundsDistance each frame to the clip size less how far the map overflows it, so the panel may
 * move (clip size - boundsDistance) / 2 either way from where it started. Once the drag is let go,
 * a panel beyond that springs back to the nearest point inside.
 */
using UnityEngine;

public class SprintDraggablePanel : UIDraggablePanel {
	public Vector2 boundsDistance;
	public float springStrength = 13f;

	UIPanel panel;
	Vector3 startPosition;

	void Start(){
		panel = GetComponent<UIPanel>();
		startPosition = transform.localPosition;
	}

	void LateUpdate(){
		if(Input.GetMouseButton(0)){
			return;
		}
		float rangeX = Mathf.Max(0f, panel.clipRange.z - boundsDistance.x) / 2f;
		float rangeY = Mathf.Max(0f, panel.clipRange.w - boundsDistance.y) / 2f;
		Vector3 pos = transform.localPosition;
		Vector3 target = new Vector3(Mathf.Clamp(pos.x, startPosition.x - rangeX, startPosition.x + rangeX),
			Mathf.Clamp(pos.y, startPosition.y - rangeY, startPosition.y + rangeY), pos.z);
		SpringPanel sp = GetComponent<SpringPanel>();
		if(target != pos && (sp == null || !sp.enabled || sp.target != target)){
			SpringPanel.Begin(gameObject, target, springStrength);
		}
	}
}
