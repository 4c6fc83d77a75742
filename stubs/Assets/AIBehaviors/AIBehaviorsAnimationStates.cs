/*
 * Stands in for the "AI Behaviors" asset's animation states: AIBehaviorsAnimationState names an
 * animation clip and its speed (AIBehaviors.PlayAnimation cross-fades to it), and the
 * AIBehaviorsAnimationStates component holds a character's list of them.
 */
using UnityEngine;

[System.Serializable]
public class AIBehaviorsAnimationState
{
	public string name = "";
	public float speed = 1f;
}

public class AIBehaviorsAnimationStates : MonoBehaviour
{
	public AIBehaviorsAnimationState[] states = new AIBehaviorsAnimationState[0];
}
