/*
 * Attack step variant whose swing picks attack1 or attack2 at random instead of the parent's
 * single animName clip; prepare and reload reuse the base classes.
 */
using UnityEngine;

public class ZombieAttackLeftRightState : ZombieAttackState
{
    public ZombieAttackLeftRightState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine, zombieAI)
    {
    }

    /// <summary>
    /// The base constructor calls this after creating innerStateMachine and states, so both exist
    /// here.
    /// </summary>
    protected override void initStates()
    {
        states["prepare"] = new PrepareState(innerStateMachine, this);
        states["attack"] = new AttackState(innerStateMachine, this);
        states["reload"] = new ReloadState(innerStateMachine, this);
    }

    class AttackState : FSMBaseState
    {
        private ZombieAttackState parentState;
        private float startTime;
        private string attackName;

        public AttackState(FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
        {
            this.parentState = parentState;
            // Integer Random.Range(0, 2) yields 0 or 1, an even pick between the two clips.
            attackName = Random.Range(0, 2) != 0 ? "attack2" : "attack1";
        }

        public override void DoEnter()
        {
            startTime = Time.time;
            parentState.zombieAI.playAnimation(attackName);
        }

        public override void DoExecute()
        {
            // Hands over to reload once the clip's length/speed has elapsed.
            if (Time.time - startTime > parentState.zombieAI.getAnimationTime(attackName))
            {
                stateMachine.changeToNextState(parentState.states["reload"]);
            }
        }

        public override void DoExit()
        {
            // Rerolled on exit, so each attack may use a different clip.
            attackName = Random.Range(0, 2) != 0 ? "attack2" : "attack1";
        }
    }
}
