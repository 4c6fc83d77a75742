/*
 * Base of the timed mission events. The owning story machine activates an event at its startTime
 * and ends it at its endTime; a subclass marks itself isDone and calls OnEventDone when its own
 * work is finished.
 */
using UnityEngine;

public class SZEvent : MonoBehaviour {
	public float startTime;
	public float endTime;

	[HideInInspector]
	public bool isDone;
	[HideInInspector]
	public StaticMissionContent.Mission mission;
	[HideInInspector]
	public int _fkInstanceID;

	/// <summary>
	/// Set by the owner and called by the subclass once it is done.
	/// </summary>
	public System.Action<SZEvent> OnEventDone;

	private static int fkInstanceCount = 0;

	protected void Start() {
	}

	protected void OnDrawGizmos() {
	}

	/// <summary>
	/// Each activation gets a new id for the owner's log.
	/// </summary>
	public void activeSZEvent() {
		_fkInstanceID = ++fkInstanceCount;
		OnEventStart();
	}

	public void endSZEvent() {
		OnEventEnd();
	}

	protected virtual void OnEventStart() {
	}

	protected virtual void OnEventEnd() {
	}
}
