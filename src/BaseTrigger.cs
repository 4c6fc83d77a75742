/*
 * Decides whether a BaseState should leave. HandleEvaluate passes only when the trigger is
 * enabled, its own Evaluate holds and at least one sub-trigger passes (if it has any). A passing
 * sub-trigger changes state first, then this trigger switches to transitionState.
 */
using UnityEngine;

public abstract class BaseTrigger : MonoBehaviour
{
	public BaseState transitionState;
	public BaseTrigger[] subTriggers = new BaseTrigger[0];
	
	public void HandleInit()
	{
		Init();
	}

	public bool HandleEvaluate(AIBehaviors fsm)
	{
		bool isLegit = this.enabled && Evaluate(fsm) && CheckSubTriggers(fsm);

		if (isLegit)
			ChangeToTransitionState(fsm);

		return isLegit;
	}

	protected virtual void ChangeToTransitionState(AIBehaviors fsm)
	{
		fsm.ChangeActiveState(transitionState);
	}

	private bool CheckSubTriggers(AIBehaviors fsm)
	{
		if (subTriggers.Length == 0)
			return true;

		foreach (BaseTrigger subTrigger in subTriggers)
		{
			if (subTrigger.HandleEvaluate(fsm))
				return true;
		}

		return false;
	}

	protected abstract void Init();
	protected abstract bool Evaluate(AIBehaviors fsm);
}
