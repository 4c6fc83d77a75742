/*
 * The trigger fires when the AI sees no player at all.
 */
using UnityEngine;

public class NoPlayerInSightTrigger : BaseTrigger
{
	protected override void Init()
	{
	}
		
	protected override bool Evaluate(AIBehaviors fsm)
	{
		return fsm.GetClosestPlayerWithinSight(false) == null;
	}
}
