/*
 * Hierarchical attack state for the FSM zombie. On entry it starts its own inner machine at
 * prepare, which plays idle for attackPrepareTime, then the attack clip for its duration, then
 * idle for attackReloadTime. Each outer update ticks the inner machine and moves the outer machine
 * to the zombie's die state once hp reaches zero. When reload finishes, OnAttackOver returns the
 * outer machine to idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieAttackState : FSMBaseState
{
    public FSMZombieAI zombieAI;
    /// <summary>
    /// Keyed prepare, attack and reload; the inner states look each other up here by key.
    /// </summary>
    public Dictionary<string, FSMBaseState> states;
    public FSMStateMachine innerStateMachine;
    public string animName;

    /// <summary>
    /// initStates runs last, after the machine and dictionary exist, so overrides can fill states.
    /// </summary>
    public ZombieAttackState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine)
    {
        this.zombieAI = zombieAI;
        this.innerStateMachine = new FSMStateMachine();
        this.states = new Dictionary<string, FSMBaseState>();
        initStates();
    }

    protected virtual void initStates()
    {
        states["prepare"] = new PrepareState(innerStateMachine, this);
        states["attack"] = new AttackState(innerStateMachine, this);
        states["reload"] = new ReloadState(innerStateMachine, this);
    }

    public override void DoEnter()
    {
        // Defaults to "attack" if nothing was set before the first entry.
        if (animName == null)
        {
            animName = "attack";
        }
        // Every entry restarts the sequence at prepare.
        innerStateMachine.changeToNextState(states["prepare"]);
    }

    public override void DoExecute()
    {
        // The inner step runs before the hp check, so a death is caught on the same frame, after
        // that step.
        innerStateMachine.FSMUpdate();
        if (zombieAI.hp <= 0)
        {
            // zombieAI.states must hold die and idle keys, since the dictionary indexer throws on
            // a missing key.
            stateMachine.changeToNextState(zombieAI.states["die"]);
        }
    }

    public override void DoExit()
    {

    }

    /// <summary>
    /// Called by ReloadState when the reload wait ends.
    /// </summary>
    public void OnAttackOver()
    {
        stateMachine.changeToNextState(zombieAI.states["idle"]);
    }

    protected class PrepareState : FSMBaseState
    {
        private ZombieAttackState parentState;
        private float startTime;

        public PrepareState(FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
        {
            this.parentState = parentState;
        }

        public override void DoEnter()
        {
            startTime = Time.time;
            parentState.zombieAI.playAnimation("idle");
        }

        public override void DoExecute()
        {
            // The comparison is strict, so with a 0.5 s prepare time the switch happens on the
            // first update more than 0.5 s after entry.
            if (Time.time - startTime > parentState.zombieAI.attackPrepareTime)
            {
                stateMachine.changeToNextState(parentState.states["attack"]);
            }
        }

        public override void DoExit()
        {

        }
    }

    protected class AttackState : FSMBaseState
    {
        private ZombieAttackState parentState;
        private float startTime;

        public AttackState(FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
        {
            this.parentState = parentState;
        }

        public override void DoEnter()
        {
            startTime = Time.time;
            // Plays whatever animName holds at the moment of entry.
            parentState.zombieAI.playAnimation(parentState.animName);
        }

        public override void DoExecute()
        {
            if (Time.time - startTime > parentState.zombieAI.getAnimationTime(parentState.animName))
            {
                stateMachine.changeToNextState(parentState.states["reload"]);
            }
        }

        public override void DoExit()
        {

        }
    }

    protected class ReloadState : FSMBaseState
    {
        private ZombieAttackState parentState;
        private float startTime;

        public ReloadState(FSMStateMachine stateMachine, ZombieAttackState parentState) : base(stateMachine)
        {
            this.parentState = parentState;
        }

        public override void DoEnter()
        {
            startTime = Time.time;
            parentState.zombieAI.playAnimation("idle");
        }

        public override void DoExecute()
        {
            if (Time.time - startTime > parentState.zombieAI.attackReloadTime)
            {
                parentState.OnAttackOver();
            }
        }

        public override void DoExit()
        {

        }
    }
}
