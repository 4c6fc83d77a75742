/*
 * Listens for NGUI's hover, press, click and double-click events and calls Send only for the event
 * matching trigger, with the target looked up by name at start.
 */
using UnityEngine;

/// <summary>
/// Sends the mission index to the target with SendMessage when the chosen trigger fires.
/// </summary>
public class MapButton : MonoBehaviour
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
	
	public UISprite colorChangerSprie;
	
	public int _missionIndex;

	
	
	public int missionIndex{
		get{
			return _missionIndex;
		}
		set{
			_missionIndex = value;
			// Because the mission is looked up here, setting an index outside the missions array
			// throws.
			StaticMissionContent.Mission mission = GameSetting.GetInstance().staticMissionContent.missions[_missionIndex];
		}
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	bool mStarted = false;
	bool mHighlighted = false;

	/// <summary>
	/// The object found by name replaces any inspector target; if none is found, Send falls back to
	/// this object.
	/// </summary>
	void Start () { mStarted = true; target = GameObject.Find("PanelLogic");}
	/// <summary>
	/// Re-checks hover on enable, so a button hidden while highlighted still gets its mouse-out
	/// once shown again.
	/// </summary>
	void OnEnable () { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }

	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut))
			{
				
				Send();
			}
			mHighlighted = isOver;
		}
	}

	void OnPress (bool isPressed)
	{
		
		if (enabled && ((isPressed && trigger == Trigger.OnPress) ||
			(!isPressed && trigger == Trigger.OnRelease)))
		{
			Send();
		}
	}

	void OnClick () { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick () { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	/// <summary>
	/// Send out the notification message.
	/// </summary>

	void Send ()
	{
		// An empty functionName sends nothing.
		if (!string.IsNullOrEmpty(functionName))
		{
			if (target == null) target = gameObject;
			
			// GetComponentsInChildren includes the target itself, and DontRequireReceiver lets
			// objects without the method pass silently.
			if (includeChildren)
			{
				Transform[] transforms = target.GetComponentsInChildren<Transform>();

				for (int i = 0, imax = transforms.Length; i < imax; ++i)
				{
					Transform t = transforms[i];
					t.gameObject.SendMessage(functionName, missionIndex, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				target.SendMessage(functionName, missionIndex, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
