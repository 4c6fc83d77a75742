/*
 * AI trigger that fires whenever the behaviour finds a closest player within sight.
 */
using UnityEngine;

public class LineOfSightTrigger : BaseTrigger
{
    protected override void Init()
    {


    }
	

    protected override bool Evaluate(AIBehaviors fsm)
    {
		
		
		return fsm.GetClosestPlayerWithinSight(true)!=null;
		
    }
}
