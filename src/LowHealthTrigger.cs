/*
 * AI trigger that fires when the behaviour's health value falls to healthThreshold or below.
 */
using UnityEngine;

public class LowHealthTrigger : BaseTrigger
{
    public float healthThreshold = 50f;

    protected override void Init()
    {


    }
	

    protected override bool Evaluate(AIBehaviors fsm)
    {
		
		
		return IsThresholdCrossed(fsm);
		
    }
	
	 public bool IsThresholdCrossed(AIBehaviors fsm)
    {
		
		// Inclusive: health exactly 50 fires with the default threshold.
		return fsm.GetHealthValue()<=healthThreshold;
		
	}
	
}
