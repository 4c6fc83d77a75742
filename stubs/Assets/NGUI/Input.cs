// Stand-in for NGUI: input (UICamera, UIButtonMessage, UISlider). The host sends the events a tap
// would (OnClick, OnPress, OnDrag...); these pass them on as NGUI does.
using UnityEngine;
using System.Collections.Generic;

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool allowMultiTouch = true;
	/// Layers whose colliders get events.
	public LayerMask eventReceiverMask = -1;

	/// The object under the pointer, if any.
	public static GameObject hoveredObject;

	static List<UICamera> mList = new List<UICamera>();

	/// The camera of the enabled UICamera with the highest depth.
	public static Camera mainCamera
	{
		get
		{
			Camera best = null;
			foreach (UICamera uc in mList)
			{
				if (uc == null || !uc.enabled || !uc.gameObject.activeInHierarchy) continue;
				Camera c = uc.GetComponent<Camera>();
				if (c != null && (best == null || c.depth > best.depth)) best = c;
			}
			return best;
		}
	}

	void OnEnable() { mList.Add(this); }

	void OnDisable() { mList.Remove(this); }

	public static bool IsHighlighted(GameObject go) { return hoveredObject != null && hoveredObject == go; }

	/// Whether the hit point shows in the panel above the collider (clip range and alpha).
	public static bool IsVisible(ref RaycastHit hit)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(hit.collider.gameObject);
		return panel == null || panel.IsVisible(hit.point);
	}

	public void disableMouseOrTouch()
	{
		useMouse = false;
		useTouch = false;
	}

	public void enableMouseOrTouch()
	{
		useMouse = true;
		useTouch = true;
	}
}

/// Sends functionName to target (itself if none), with its own GameObject, on the named event.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	/// Sends to target and everything under it.
	public bool includeChildren = false;
	/// Set by a long press: the click its release causes is dropped.
	public bool ignoreNextClick = false;

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick()
	{
		if (ignoreNextClick)
		{
			ignoreNextClick = false;
			return;
		}
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = (target != null) ? target : gameObject;
		if (includeChildren) go.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// A 0..1 value; each change is sent as functionName(value) to eventReceiver.
public class UISlider : MonoBehaviour
{
	/// The bar at full value: its x scale is the slider's length in UI units.
	public Transform foreground;
	public Transform thumb;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// A press sets no value: the stand-in keeps no pointer position to read it from.
	public void OnPress(bool pressed) { }

	/// Moves the value by the drag's share of the slider's length.
	public void OnDrag(Vector2 delta)
	{
		float length = (foreground != null) ? foreground.localScale.x : 0f;
		if (length > 0f) sliderValue += delta.x / length;
	}
}
