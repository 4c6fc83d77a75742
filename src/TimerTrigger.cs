/*
 * A trigger that fires once Time.time passes an expiry set at Init. The expiry is duration plus a
 * random offset; with plusOrMinusDuration 0.5 the offset falls between -0.5 and 0.5 seconds.
 */
using UnityEngine;


public class TimerTrigger : BaseTrigger {
	public float duration = 1.0f; //In Seconds
    public float plusOrMinusDuration;
	
	private float timerExpiration = 0.0f;
	
	protected override void Init()
	{
		ResetTimer(Time.time, duration + (Random.value*plusOrMinusDuration - Random.value*plusOrMinusDuration));
	}
	
	protected override bool Evaluate(AIBehaviors fsm)
	{
		return DidTimeExpire(Time.time);
	}

	public void ResetTimer(float currentTime, float duration)
	{
		timerExpiration = currentTime + duration;
	}
	
	public bool DidTimeExpire(float currentTime)
	{
		return currentTime > timerExpiration;
	}
}
