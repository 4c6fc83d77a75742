/*
 * Dead state for the AI state machine. Entering it plays the AI's audio, Reason always returns
 * true, and Action and StateEnded do nothing.
 */
using UnityEngine;


public class DeadState :BaseState
{
	public enum RemovalMode { Flash, Fade, None };
	public GameObject spawnPickup;
	public RemovalMode removalMode;
	public int pointValue;
	public float healthAmount;
	public bool removeWhenDead=true;
	public float removeTime=1.0f;
	
	protected override void Init (AIBehaviors fsm)
	{
		fsm.PlayAudio();
	}
	
	protected override void StateEnded (AIBehaviors fsm)
	{}
	
	protected override bool Reason (AIBehaviors fsm)
	{
		return true;
	}
	
	protected override void Action (AIBehaviors fsm)
	{}
}
