/*
 * Plays a hit animation and returns to idle once the clip's length has passed since the hit began.
 */
using UnityEngine;

/// <summary>
/// 僵尸的中弹状态。
/// </summary>
public class ZombieHitState : FSMBaseState {

    FSMZombieAI zombieAI;

    /// <summary>
    /// 初始中弹时间。
    /// </summary>
	float startTime;
    public string animName;
    public ZombieHitState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
        : base(stateMachine) {
        this.zombieAI = zombieAI;
    }

    public override void DoEnter() {
        if (animName == null) {
            animName = "hit";
        }
		// startTime begins at 0, so the first hit always plays; hits within the clip length
		// neither restart the clip nor extend the state.
		if(Time.time-startTime>zombieAI.getAnimationTime(animName)){//中弹超过动画时间，重置中弹动画时间
			startTime = Time.time;
			zombieAI.getAnimation(animName).time = 0;
			zombieAI.playAnimation(animName);
		}
    }

    public override void DoExecute() {
        if (Time.time - startTime > zombieAI.getAnimationTime(animName)) {
            stateMachine.changeToNextState(zombieAI.states["idle"]);
        }
    }

    public override void DoExit() {

    }
}
