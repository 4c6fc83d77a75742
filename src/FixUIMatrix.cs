/*
 * Every frame, in the editor as well, places this object's x and/or sets its x scale from a linear
 * sum of the root's GetFixedWidth value, the anchor's x scale and the anchor's x in the root's
 * fixed coordinates. Start finds the UIRoot, and Update picks one or both calculations by type.
 * Each calculation has its own set of rates and offset.
 */
using UnityEngine;

/**
 * 微调UIRoot的大小
 * 
 * 公式: TargetValue = WidthRate * _width + OtherWidthRate * AnchorOtherWidth + OtherPositionRate * AnchorPositionX + Delta
 * 
 */
[ExecuteInEditMode]
public class FixUIMatrix : MonoBehaviour {
	public enum TYPE {
		PositionX,
		Width,
		Both,
	}
	public TYPE type;			// type
	public float XWidthRate;	// 横坐标计算的UIRoot宽度比例
	public float XAnchorWidthRate;	// 横坐标计算的锚点宽度比例
	public float XAnchorPositionRate;// 横坐标计算的锚点位置比例
	public float XDelta;		// 横坐标计算调整偏移量

	public float WWidthRate;	// 宽度计算的UIRoot宽度比例
	public float WAnchorWidthRate;	// 宽度计算的锚点宽度比例
	public float WAnchorPositionRate;// 宽度计算的锚点位置比例
	public float WPositionX;    // 宽度计算的自身横坐标比例，修正插针导致的UI长度不够长的问题
	public float WDelta;		// 宽度计算调整偏移量

	public Transform anchor;
	public UIRoot root;
	// Use this for initialization
	void Start () {
		// Replaces any root set in the inspector with the UIRoot found above this object.
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
	}
	
	// Update is called once per frame
	void Update () {
		if (type == TYPE.PositionX) {
			calculatorXX();
		}
		if (type == TYPE.Width) {
			calculatorWW();
		}
		if(type == TYPE.Both){
			// Width runs first, so it reads this object's fixed x from before this frame's move.
			calculatorWW();
			calculatorXX();
		}
	}

	void calculatorXX(){
		float root_width = 0f;
		float anchor_width = 0f;// contain scale.x
		float anchor_position_x = 0f;
		if (root != null) {
			root_width = root.GetFixedWidth();
		}
		if (anchor != null && root != null) {
			// The anchor "width" is its local x scale, not a measured size.
			anchor_width = anchor.localScale.x;
			anchor_position_x = root.GetFixedPosition(anchor.position).x;
		}
		// Example: XWidthRate 0.5, root width 1280, other rates 0 and XDelta -20 give x = 620.
		float x = XWidthRate * root_width + XAnchorWidthRate * anchor_width + XAnchorPositionRate * anchor_position_x + XDelta;
		// Only x is replaced in fixed coordinates; y and z are kept, and GetOriginalPosition maps
		// the result back.
		Vector3 position = root.GetFixedPosition(transform.position);
		position.x = x;
		transform.position = root.GetOriginalPosition(position);
	}
	void calculatorWW(){
		float root_width = 0f;
		float anchor_width = 0f;
		float anchor_position_x = 0f;
		float self_position_x = 0f;
		if (root != null) {
			root_width = root.GetFixedWidth();
			self_position_x = root.GetFixedPosition(transform.position).x;
		}
		if (anchor != null && root != null) {
			anchor_width = anchor.localScale.x;
			anchor_position_x = root.GetFixedPosition(anchor.position).x;
		}
		// WPositionX adds a share of this object's own fixed x, and the result becomes the x
		// scale, not a position.
		float x = WWidthRate * root_width + WAnchorWidthRate * anchor_width + WAnchorPositionRate * anchor_position_x + WPositionX * self_position_x + WDelta;
		Vector3 scale = transform.localScale;
		scale.x = x;
		transform.localScale = scale;
	}
}
