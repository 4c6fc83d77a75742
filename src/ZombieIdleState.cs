/*
 * Plays an idle clip. Once the zombie has a target, it switches to attack when the target is in
 * melee range and angle, or to walk unless the zombie is free.
 */
using UnityEngine;

public class ZombieIdleState : FSMBaseState {

    FSMZombieAI zombieAI;
    public string animName;
    public ZombieIdleState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
        : base(stateMachine) {
        this.zombieAI = zombieAI;
    }

    public override void DoEnter() {
        if (animName == null) {
            animName = "idle";
        }
        zombieAI.playAnimation(animName);
    }

    public override void DoExecute() {
        // With no target, or when a free zombie's target is out of reach, the state stays idle.
        if (zombieAI.GetTargetObject() != null) {
            //追逐对象在攻击范围中，并且被攻击方向在指定角度内，则攻击。
            if (zombieAI.InMeleeAttackRange() && zombieAI.InMeleeAttackAngular()) {
                stateMachine.changeToNextState(zombieAI.states["attack"]);
            } else if (zombieAI.isFree){
            
            }else{
                stateMachine.changeToNextState(zombieAI.states["walk"]);
            }
        }
    }

    public override void DoExit() {

    }
}
