/*
 * Plays a roar clip from the moment of entry and returns to idle once the clip's length has
 * passed.
 */
using UnityEngine;

/// <summary>
/// 僵尸的咆哮状态。
/// </summary>
public class ZombieRoarState : FSMBaseState {

    FSMZombieAI zombieAI;

    /// <summary>
    /// 开始咆哮的时间。
    /// </summary>
	float startTime;
    public string animName;
    public ZombieRoarState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
        : base(stateMachine) {
        this.zombieAI = zombieAI;
    }

    public override void DoEnter() {
        if (animName == null) {
            animName = "roar";
        }
        // Each entry restarts the timer, so a roar always runs its full length.
        startTime = Time.time;
		zombieAI.playAnimation(animName);
        // Logs the clip's play time right after it starts.
        Debug.Log("Hit Time:" + zombieAI.animation[animName].time);
    }

    public override void DoExecute() {
        if (Time.time - startTime > zombieAI.getAnimationTime(animName)) {
            stateMachine.changeToNextState(zombieAI.states["idle"]);
        }
    }

    public override void DoExit() {

    }
}
