/*
 * Death state for an FSMZombieAI that, on entry, plays the die clip and calls OnZombieDie. Once
 * the clip's length has passed, it raises m_fTime from 0 at m_fDestruktionSpeed, fading the body
 * each frame and destroying it above 1.
 */
using UnityEngine;

public class ZombieDieState : FSMBaseState
{
	FSMZombieAI zombieAI;
	float startTime;
	public string animName;
	private float m_fTime = -1;

	public ZombieDieState (FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine)
	{
		this.zombieAI = zombieAI;
	}

	public override void DoEnter ()
	{
		if (animName == null) {
			animName = "die";
		}

		zombieAI.playAnimation (animName);
		this.startTime = Time.time;
		this.m_fTime = -1;
		zombieAI.OnZombieDie ();
	}

	public override void DoExecute ()
	{
		if (Time.time - startTime > zombieAI.getAnimationTime (animName) && m_fTime < 0) {
			this.m_fTime = 0;
		}
		if (this.m_fTime >= 0) {
			m_fTime += Time.deltaTime * zombieAI.m_fDestruktionSpeed;
			zombieAI.fadeBody(m_fTime);
		}

		if (m_fTime > 1) {
			zombieAI.destroy();
		}
	}

	public override void DoExit ()
	{}
}
