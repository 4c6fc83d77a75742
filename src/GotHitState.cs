/*
 * Hit-reaction state for the AI state machine: entering it plays the agent's audio, each Action
 * step keeps moving the agent toward its current destination, and dead agents can't enter it.
 */
using UnityEngine;

public class GotHitState : BaseState 
{
	public bool hitMovesPosition = true;
	public float movePositionAmount = 1f;
	
	protected override void Init(AIBehaviors fsm)
	{
        fsm.PlayAudio();
	}
	
	protected override void StateEnded(AIBehaviors fsm)
	{
	}
	
	protected override bool Reason(AIBehaviors fsm)
	{
		// Always returns true, whatever the agent's situation.
		return true;
	}
	
	protected override void Action(AIBehaviors fsm)
	{
		fsm.MoveAgent(fsm.currentDestination, movementSpeed, rotationSpeed);
	}
	
	public virtual bool CanGetHit(AIBehaviors fsm)
	{
		// Dead agents ignore hits; any other current state allows one.
		return !(fsm.currentState is DeadState);
	}
}
