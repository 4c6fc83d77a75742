/*
 * Runs one state of an AIBehaviors state machine. InitState resets the cooldown counters,
 * initialises the triggers and the subclass, then plays a random animation. On each tick,
 * HandleReason lets any firing trigger switch state before the subclass's Reason runs.
 * HandleAction runs the subclass's Action only once the cooldown has passed, and counts those runs
 * against an optional limit. EndState hands off to StateEnded.
 */
using UnityEngine;

public abstract class BaseState : MonoBehaviour
{
	public bool isEnabled = true;
	
	public string name = string.Empty;
	
	public BaseTrigger[] triggers = new BaseTrigger[0];
	public float cooldownTime;
	public bool initResetsCooldown = true;
	public bool switchStateIfStillCoolingDown;
	public BaseState stillCoolingDownState;
	public bool hasCooldownLimit;
	public int cooldownLimit = 3;
	public BaseState cooldownLimitExceededState;
	public float movementSpeed = 1.0f;
	public float rotationSpeed = 90.0f;
	public AIBehaviorsAnimationState[] animationStates = new AIBehaviorsAnimationState[1];
	public AIBehaviorsAnimationStates animationStatesComponent;
	public AudioClip audioClip;
	public float audioVolume = 1.0f;
	public float audioPitch = 1.0f;
	public float audioPitchRandomness;
	public bool loopAudio;

	private float cooledDownTime;
	private int cooldowns;
	private float lastActionTime;
	protected float deltaTime;

	public void InitState(AIBehaviors fsm)
	{
		cooldowns = 0;

		if (initResetsCooldown)
			cooledDownTime = 0;
		else if (switchStateIfStillCoolingDown && !CoolDownFinished())
		{
			// When the fallback state is this same state, only a warning is logged and
			// initialisation goes on normally instead of switching.
			if (stillCoolingDownState != this)
			{
				fsm.ChangeActiveState(stillCoolingDownState);
				return;
			}
			Debug.LogWarning("Switching back to the same state when a cooldown isn't finished would lock up the system, choose another state other than '" + name + "' in the state '" + name + "'");
		}

		lastActionTime = Time.time;
		deltaTime = 0;

		InitTriggers();
		Init(fsm);

		PlayRandomAnimation(fsm);
	}

	public void EndState(AIBehaviors fsm)
	{
		StateEnded(fsm);
	}

	// Triggers
	private void InitTriggers()
	{
		foreach (BaseTrigger trigger in triggers)
			trigger.HandleInit();
	}

	// Reason
	public bool HandleReason(AIBehaviors fsm)
	{
		// A firing trigger has already changed the active state, so false is returned without
		// asking this state's Reason.
		if (CheckTriggers(fsm))
			return false;

		return Reason(fsm);
	}

	protected bool CheckTriggers(AIBehaviors fsm)
	{
		foreach (BaseTrigger trigger in triggers)
		{
			if (trigger.HandleEvaluate(fsm))
				return true;
		}
		return false;
	}

	// Action
	public void HandleAction(AIBehaviors fsm)
	{
		CalculateDeltaTime();

		if (CoolDownFinished())
		{
			if (hasCooldownLimit)
			{
				// The test is strictly greater, so with cooldownLimit 3 Action runs at cooldowns
				// 0, 1, 2 and 3, and the fifth finished cooldown switches to
				// cooldownLimitExceededState.
				if (cooldowns > cooldownLimit)
				{
					fsm.ChangeActiveState(cooldownLimitExceededState);
					return;
				}

				cooldowns++;
			}

			cooledDownTime = Time.time + cooldownTime;

			Action(fsm);
		}
	}

	private bool CoolDownFinished()
	{
		return cooledDownTime < Time.time;
	}

	private void CalculateDeltaTime()
	{
		deltaTime = Time.time - lastActionTime;
		lastActionTime = Time.time;
	}

	public void PlayRandomAnimation(AIBehaviors fsm)
	{
		if (animationStates.Length > 0)
		{
			// Integer Random.Range excludes its upper bound, so the index stays inside the array.
			int animationStateIndex = Random.Range(0, animationStates.Length);
			fsm.PlayAnimation(animationStates[animationStateIndex]);
		}
	}

	public virtual bool RotatesTowardTarget()
	{
		return false;
	}

	protected abstract void Init(AIBehaviors fsm);
	protected abstract bool Reason(AIBehaviors fsm);
	protected abstract void Action(AIBehaviors fsm);
	protected abstract void StateEnded(AIBehaviors fsm);

	public override string ToString()
	{
		return name;
	}
}
