/*
 * Idle event that does nothing on start; on end it marks itself done and notifies OnEventDone
 * listeners.
 */
using UnityEngine;

public class IdleEvent : SZEvent
{

    protected override void OnEventStart()
    {
    }

    protected override void OnEventEnd()
    {
        isDone = true;
        if (OnEventDone != null) {
            OnEventDone(this);
        }
    }


}
