// Stand-in for NGUI: layout (UIRoot, UIPanel, UIDrawCall.Clipping, UIGrid, UIDraggablePanel,
// SpringPanel and its real-time base IgnoreTimeScale, UIScrollBar). Positions and clip ranges are kept and moved; nothing is drawn.
using UnityEngine;
using System.Collections.Generic;

public class UIRoot : MonoBehaviour
{
	/// The virtual screen height in UI units.
	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight; } }

	/// UI units per screen pixel.
	public float pixelSizeAdjustment { get { return (float)activeHeight / Mathf.Max(2, Screen.height); } }

	/// The virtual screen width in UI units: manualHeight scaled by the screen's aspect.
	public float GetFixedWidth() { return (float)manualHeight * Screen.width / Screen.height; }

	/// A world position in root UI units.
	public Vector3 GetFixedPosition(Vector3 world) { return transform.InverseTransformPoint(world); }

	/// The world position of a position in root UI units (the inverse of GetFixedPosition).
	public Vector3 GetOriginalPosition(Vector3 fixedPosition) { return transform.TransformPoint(fixedPosition); }

	void Awake() { Update(); }

	/// Scales the root so activeHeight units span 2 world units, the height an orthographic UI
	/// camera of size 1 sees.
	void Update()
	{
		float s = 2f / activeHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	/// Clip centre (x, y) and size (z, w) in the panel's local units.
	public Vector4 clipRange;
	public Vector2 clipSoftness = new Vector2(40f, 40f);
	float mAlpha = 1f;
	List<UIWidget> mWidgets = new List<UIWidget>();

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public void AddWidget(UIWidget w) { if (w != null && !mWidgets.Contains(w)) mWidgets.Add(w); }

	public void RemoveWidget(UIWidget w) { mWidgets.Remove(w); }

	/// Nothing is drawn, so there are no draw calls to rebuild.
	public void Refresh() { }

	/// Whether a world point shows: not in a faded-out panel, and inside the clip range if clipped.
	public bool IsVisible(Vector3 worldPos)
	{
		if (mAlpha < 0.001f) return false;
		if (clipping == UIDrawCall.Clipping.None) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(p.x - clipRange.x) <= clipRange.z * 0.5f && Mathf.Abs(p.y - clipRange.y) <= clipRange.w * 0.5f;
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	/// Lays children out in name order instead of child order.
	public bool sorted = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// Puts the active children in cells in one row, keeping each child's z.
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.Compare(a.name, b.name));

		int x = 0;
		foreach (Transform t in list) t.localPosition = new Vector3(cellWidth * x++, 0, t.localPosition.z);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	/// How a drag or scroll maps onto the panel's axes.
	public Vector3 scale = Vector3.one;
	bool mPressed;
	Vector3 mLastPos;

	/// A press stops a running spring and starts a drag from the pointer's position.
	public void Press(bool pressed)
	{
		mPressed = pressed;
		mLastPos = Input.mousePosition;
		if (pressed)
		{
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
		}
	}

	/// While pressed, scrolls by the pointer's movement since the last call.
	public void Drag()
	{
		if (!mPressed) return;
		Vector3 pos = Input.mousePosition;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		Vector3 delta = (pos - mLastPos) * (root != null ? root.pixelSizeAdjustment : 1f);
		mLastPos = pos;
		MoveRelative(Vector3.Scale(delta, scale));
	}

	/// The wheel leaves the panel in place (no scene sets a scroll wheel factor).
	public void Scroll(float delta) { }

	/// Moves the panel and its clip range the opposite way, so the content scrolls in place.
	void MoveRelative(Vector3 offset)
	{
		transform.localPosition += offset;
		UIPanel p = GetComponent<UIPanel>();
		if (p == null) return;
		Vector4 cr = p.clipRange;
		cr.x -= offset.x;
		cr.y -= offset.y;
		p.clipRange = cr;
	}
}

/// Runs a behaviour on real (unscaled) time.
public class IgnoreTimeScale : MonoBehaviour
{
	float mLast = -1f;

	protected virtual void OnEnable() { mLast = Time.realtimeSinceStartup; }

	/// Real seconds since the last call (0 on the first, at most 1).
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float d = (mLast < 0f) ? 0f : Mathf.Clamp(now - mLast, 0f, 1f);
		mLast = now;
		return d;
	}
}

/// Springs a panel's local position to a target, its clip range moving the other way.
public class SpringPanel : IgnoreTimeScale
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	float mThreshold;

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		Transform t = transform;
		if (mThreshold == 0f) mThreshold = (target - t.localPosition).magnitude * 0.005f;
		Vector3 before = t.localPosition;
		// Each millisecond closes 0.1% of the gap per unit of strength.
		int ms = Mathf.RoundToInt(delta * 1000f);
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Pow(1f - 0.001f * strength, ms));
		if (mThreshold >= (after - target).magnitude)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null)
		{
			Vector4 cr = p.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			p.clipRange = cr;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.mThreshold = 0f;
		sp.enabled = true;
		return sp;
	}
}

public class UIScrollBar : MonoBehaviour
{
	/// Nothing is drawn, so the bar has no look to bring up to date.
	public void ForceUpdate() { }
}
