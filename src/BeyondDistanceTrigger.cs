/*
 * Fires when any player is farther than distanceThreshold from this AI; squared lengths are
 * compared, so a threshold of 3 passes at a squared distance above 9.
 */
using UnityEngine;

public class BeyondDistanceTrigger : BaseTrigger
{
	public float distanceThreshold = 1.0f;


	protected override void Init()
	{}
	
	protected override bool Evaluate(AIBehaviors fsm)
	{
		Transform[] playerTransforms = fsm.GetPlayerTransforms();
		Vector3 pos = fsm.transform.position;
		for (int i = 0; i < playerTransforms.Length; i++)
		{
			if ((playerTransforms[i].position - pos).sqrMagnitude > distanceThreshold * distanceThreshold)
				return true;
		}
		return false;
	}
}
