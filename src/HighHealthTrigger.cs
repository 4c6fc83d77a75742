/*
 * Trigger that fires while the state machine's health is strictly above healthThreshold, comparing
 * the value from GetHealthValue each time it is evaluated.
 */
using UnityEngine;

/// <summary>
/// Trigger that Evaluates to All if the FSM has health above the healthThreshold
/// </summary>
public class HighHealthTrigger : BaseTrigger {
	public float healthThreshold = 50;
	
	/// <summary>
	/// Init the Trigger 
	/// </summary>
	protected override void
	Init ()
	{
	}
	
	/// <summary>
	/// Evaluate the Trigger to true if the FSM has health above the healthThreshold
	/// </summary>
	/// <param name='fsm'>
	/// Finite State Machine
	/// </param>
	protected override bool
	Evaluate (AIBehaviors fsm)
	{
		return IsThresholdCrossed(fsm);
	}
	
	/// <summary>
	/// Checks if the healthThreshold is crossed.
	/// </summary>
	/// <returns>
	/// The threshold crossed.
	/// </returns>
	/// <param name='fsm'>
	/// True if has health above the healthThreshold otherwise false.
	/// </param>
	public bool IsThresholdCrossed(AIBehaviors fsm)
	{
		// Health exactly equal to the threshold gives false, so at 50 with the default threshold
		// the trigger does not fire.
		return (fsm.GetHealthValue() > healthThreshold);
	}
}
