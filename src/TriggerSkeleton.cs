using UnityEngine;

/// <summary>
/// Template trigger that always fires.
/// </summary>
public class TriggerSkeleton : BaseTrigger {
	// Use this for initialization

	protected override void Init () {
	
	}
    protected override bool Evaluate(AIBehaviors fsm)
	{
		//Return true if the trigger is to set, or false to not set it
		return true;
	}
}
