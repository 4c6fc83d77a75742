/*
 * Idle state that turns the agent in place. Init makes a target object one unit ahead and hands it
 * to RotateAgent, and StateEnded destroys that object. Reason always returns true. Action moves
 * the agent with speed 0 at rotationSpeed.
 */
using UnityEngine;


/// Idle behaviour is an example implementation of a state.
/// This idle behaviour will make a target object idle by rotating it at a speedfactor.
/// 
/// If the IdleBehaviour is used within Character Controller and has the Finite State Machine
/// In the inspector one can also see that the usage of an Event is required for this state.
/// Generic state and event types are used here.
public class IdleState:BaseState
{
	GameObject targetRotationObject;

	protected override void
	Init (AIBehaviors fsm)
	{
		
		Transform trans = fsm.transform;
			
		targetRotationObject = new GameObject ("RotationTarget");
		Transform target = targetRotationObject.transform;
			
		target.position = trans.position + trans.forward;
			
		fsm.RotateAgent (target, rotationSpeed);
			
		// Parenting keeps the target one unit in front of the agent as the agent moves and turns.
		target.parent = trans;
		
		fsm.PlayAudio();
	}

	protected override void
	StateEnded (AIBehaviors fsm)
	{
		// Destroy is not allowed outside play mode, so the editor path uses DestroyImmediate.
		if (Application.isPlaying) {
			Destroy (targetRotationObject);
		} else {
			DestroyImmediate (targetRotationObject);
		}
	}

	protected override bool
	Reason (AIBehaviors fsm)
	{
		return true;
	}

	protected override void
	Action (AIBehaviors fsm)
	{
		
		fsm.MoveAgent (fsm.transform, 0, rotationSpeed);
		
	}
}
