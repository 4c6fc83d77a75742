/*
 * Flying-movement state for an FSMFlyZombieAI in the state machine. On entry it plays walk, or
 * animName if one is set. Each frame it either switches to the attack state when canMeleeAttack
 * allows, or flies forward: first straight for straightFlyDistance, then turning toward the AI's
 * target plus offset. A zombie with no hp left is sent to the die state.
 */
using UnityEngine;

public class ZombieFlyState : FSMBaseState
{
    private FSMFlyZombieAI zombieAI;
    private Vector3 target;
    private float lastModifiedTargetTime;


    /// <summary>
    /// Clip played on entry; if left null it becomes walk on the first entry.
    /// </summary>
    public string animName = null;
    public ZombieFlyState(FSMStateMachine stateMachine, FSMFlyZombieAI zombieAI) : base(stateMachine)
    {
        this.zombieAI = zombieAI;
    }

    public override void DoEnter()
    {
        if (animName == null)
        {
            animName = "walk";
        }
        Debug.Log("DoEnter Walk state");
        zombieAI.playAnimation(animName);
    }

    public override void DoExecute()
    {
        if(zombieAI.canMeleeAttack())
        {
            stateMachine.changeToNextState(zombieAI.states["attack"]);
        }
        else
        { 
            // Motion speed comes from the zombie environment, or is 1 without one.
            float motionSpeed = 1; 
            if (zombieAI.iZombieEnvironment != null)
            {
                motionSpeed = zombieAI.iZombieEnvironment.zombieMotionSpeed;
            }
            if(zombieAI.straightFlyDistance > 0)
            { 
                // There is no factor of 5 here: distance per frame is deltaTime × getSpeed() ×
                // motion speed.
                float distance = Time.deltaTime * zombieAI.getSpeed() * motionSpeed;
                zombieAI.gameObject.transform.position = zombieAI.gameObject.transform.position + zombieAI.transform.rotation * new Vector3(0, 0, distance);
                // Once this drops to zero or below, the else branch steers.
                zombieAI.straightFlyDistance -= distance;
                
            }
            else
            {
                zombieAI.gameObject.transform.position = zombieAI.gameObject.transform.position + zombieAI.transform.rotation * new Vector3(0, 0, Time.deltaTime * zombieAI.getSpeed() * motionSpeed);
                // adjust the direction
                Quaternion q = Quaternion.FromToRotation(new Vector3(0, 0, 1), -zombieAI.transform.position + zombieAI.target + zombieAI.attackPositionOffset);
                q.eulerAngles = new Vector3(q.eulerAngles.x, q.eulerAngles.y, 0);
                Quaternion rotation = Quaternion.RotateTowards(zombieAI.gameObject.transform.rotation, q, Time.deltaTime * zombieAI.angularSpeed);
                zombieAI.gameObject.transform.rotation = rotation;
            }
}
        // Checked every frame, whether or not attack was chosen above.
        if (zombieAI.hp <= 0)
        {
            stateMachine.changeToNextState(zombieAI.states["die"]);
        }
    }
    public override void DoExit()
    {
        
    }
}
