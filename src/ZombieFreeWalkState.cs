/*
 * Free-roaming state for an FSMZombieAI, built as a nested state machine. Entering it starts an
 * inner idle state that waits 0 to 3 s and then, with a 30% chance, switches to an inner walk
 * state, or else goes to idle again. The walk state asks the AI for a destination and drives its
 * navigation agent there, returning to idle once no path remains. Each frame the outer DoExecute
 * updates the inner machine, then hands control to the AI's walk state as soon as isFree is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieFreeWalkState : FSMBaseState
{
    private FSMZombieAI zombieAI;
    /// <summary>
    /// Inner states keyed idle and walk; both nested classes look up their transitions here.
    /// </summary>
    public Dictionary<string, FSMBaseState> states;

    public FSMStateMachine innerStateMachine;

    public string walkAnimName = "walk";
    public string idleAnimName = "idle";

    public ZombieFreeWalkState(FSMStateMachine stateMachine, FSMZombieAI zombieAI) : base(stateMachine)
    {
        this.zombieAI = zombieAI;
        innerStateMachine = new FSMStateMachine();
        states = new Dictionary<string, FSMBaseState>();
        walkAnimName = "walk";
        idleAnimName = "idle";
        initStates();
    }

    private void initStates()
    {
        states["idle"] = new IdleState(innerStateMachine, this);
        states["walk"] = new WalkState(innerStateMachine, this);
    }

    public override void DoEnter()
    {
        // Each entry restarts the inner cycle at idle.
        innerStateMachine.changeToNextState(states["idle"]);
    }

    public override void DoExecute()
    {
        innerStateMachine.FSMUpdate();
        // The inner machine has already run this frame before control moves to the AI's walk
        // state.
        if (!zombieAI.isFree)
        {
            stateMachine.changeToNextState(zombieAI.states["walk"]);
        }
    }

    public override void DoExit()
    {
        
    }

    private class WalkState : FSMBaseState
    {
        private ZombieFreeWalkState parentState;
        private Vector3 destination;

        public WalkState(FSMStateMachine stateMachine, ZombieFreeWalkState parentState) : base(stateMachine)
        {
            this.parentState = parentState;            
        }

        public override void DoEnter()
        {
            // Without a position source it logs the problem and falls back to idle.
            if (parentState.zombieAI.GetNextFreeWalkPositionDelegate == null)
            {
                Debug.LogError("Check GetNextFreeWalkPositionDelegate failed"); 
                stateMachine.changeToNextState(parentState.states["idle"]);
                return;
            }
            destination = parentState.zombieAI.GetNextFreeWalkPositionDelegate();
            Debug.Log("Get destination:" + destination);
            parentState.zombieAI.PlayAnimationNow(parentState.walkAnimName);
            Debug.Log("parentState.walkAnimName:" + parentState.walkAnimName);
            
            // Enabled here; DoExit zeroes only the speeds and leaves the agent enabled.
            parentState.zombieAI.agent.enabled = true;
            float motionSpeed = 1;
            if (parentState.zombieAI.iZombieEnvironment != null)
            {
                motionSpeed = parentState.zombieAI.iZombieEnvironment.zombieMotionSpeed;
            }
            parentState.zombieAI.agent.speed = motionSpeed;
            // Walk speed follows the motion speed; turn rate scales with it and is halved, e.g.
            // angularSpeed 120 at speed 1 gives 60.
            parentState.zombieAI.agent.angularSpeed = parentState.zombieAI.angularSpeed * motionSpeed / 2;
        }

        public override void DoExecute()
        {
            // Set every frame; once the path is gone and none is being computed, taken to mean
            // arrival or no route, it goes back to idle.
            parentState.zombieAI.agent.SetDestination(destination);
            if (!parentState.zombieAI.agent.pathPending && !parentState.zombieAI.agent.hasPath)
            {
                stateMachine.changeToNextState(parentState.states["idle"]);
            }
        }

        public override void DoExit()
        {
            // Zeroing speed and turn rate stops the agent while it stays enabled.
            parentState.zombieAI.agent.speed = 0;
            parentState.zombieAI.agent.angularSpeed = 0;
        }
    }

    private class IdleState : FSMBaseState
    {
        private ZombieFreeWalkState parentState;
        private float startTime;
        private float idleTime;

        public IdleState(FSMStateMachine stateMachine, ZombieFreeWalkState parentState) : base(stateMachine)
        {
            this.parentState = parentState;            
        }

        public override void DoEnter()
        {
            // Each idle spell lasts a random 0 to 3 seconds.
            idleTime = Random.Range(0f, 3f);

            parentState.zombieAI.playAnimation(parentState.idleAnimName);
            startTime = Time.time;
        }

        public override void DoExecute()
        {
            if (Time.time - startTime > idleTime)
            {
                // 30% chance to walk, e.g. a roll of 0.2 walks and a roll of 0.5 goes to idle
                // again.
                if (Random.Range(0, 1f) < 0.3f)
                {
                    Debug.Log("Into walk State");
                    stateMachine.changeToNextState(parentState.states["walk"]);
                }
                else
                {
                    stateMachine.changeToNextState(parentState.states["idle"]);
                }
            }
        }

        public override void DoExit()
        {

        }
    }
}
