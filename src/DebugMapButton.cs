/*
 * Sends functionName, with missionIndex as its argument, when the chosen NGUI event fires. The
 * message goes to the object named PanelLogic found on Start, or to this button if there is none,
 * and optionally to every child of that object.
 */
using UnityEngine;

/// <summary>
/// Simple example script of how a button can be made. For an example of how you would handle
/// a Unity Event type of functionality, take a look at UIEventTrigger.
/// </summary>
[AddComponentMenu("Camera Control/Debug Map Button")]
public class DebugMapButton : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}
	
	int _missionIndex;
	/// <summary>
	/// Setting the index relabels the child named "Label" with the index minus one and the
	/// mission's name. For example, 3 with a mission named X shows "2_X". The child must exist and
	/// the index must be valid for missions.
	/// </summary>
	public int missionIndex
	{
		get{
			return _missionIndex;
		}
		set{
			_missionIndex = value;
			UILabel label = gameObject.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
			StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[_missionIndex];
			label.text = (_missionIndex-1)+"_"+mission.missionName;
		}
	}
	
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;
	
	bool mStarted = false;
	bool mHighlighted = false;
	
	void Start ()
	{
		mStarted = true;
		target = GameObject.Find("PanelLogic");
	}
	
	/// <summary>
	/// Re-checks the hover state when the button is re-enabled while highlighted, so mouse-over and
	/// mouse-out triggers stay in step.
	/// </summary>
	void OnEnable ()
	{
		if (mStarted && mHighlighted)
			OnHover(UICamera.IsHighlighted(gameObject));
	}
	
	void OnHover (bool isOver)
	{
		if (!enabled) return;
		if (((trigger == Trigger.OnMouseOver) && isOver) || ((trigger == Trigger.OnMouseOut) && !isOver))
		{
			Send();
		}
		mHighlighted = isOver;
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && (((trigger == Trigger.OnPress) && isPressed) || ((trigger == Trigger.OnRelease) && !isPressed)))
			Send();
	}  
	
	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick)
			Send();
	}
	
	void OnDoubleClick ()
	{
		if (enabled && trigger == Trigger.OnDoubleClick)
			Send();
	}
	
	void Send ()
	{
		// Nothing is sent without a function name. DontRequireReceiver means objects without a
		// matching method are skipped silently.
		if (!string.IsNullOrEmpty(functionName))
		{
			if (target == null) target = gameObject;
			
			if (includeChildren)
			{
				// GetComponentsInChildren also returns the target's own transform, so the target
				// receives the message too.
				Transform[] transforms = target.GetComponentsInChildren<Transform>();
				
				for (int i = 0, imax = transforms.Length; i < imax; ++i)
				{
					Transform t = transforms[i];
					t.gameObject.SendMessage(functionName,missionIndex, SendMessageOptions.DontRequireReceiver);
				}
			}
			else target.SendMessage(functionName,missionIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
}
