/*
 * Chase state that steers a navigation agent toward a target point. The point starts near the
 * target object and slides toward the target's current position as the zombie closes in. DoEnter
 * records the starting speed, a randomly offset target and its distance. DoExecute attacks when in
 * range and angle, turns in place when only in range, and otherwise replans once a second and
 * adjusts speed in between. A zombie whose hp reaches 0 or below goes to the die state.
 */
using UnityEngine;

/// <summary>
/// 僵尸的行走状态。
/// </summary>
public class ZombieWalkState : FSMBaseState {

    FSMZombieAI zombieAI;
    public string animName;
    /// <summary>
    /// 目标位置
    /// </summary>
	Vector3 target;//目标
    /// <summary>
    /// 最近改变目标位置的时间
    /// </summary>
    float lastModifiedTargetTime;

    public float originalSpeed;
    public float originalAngularSpeed;

    public float originalDistance;

    public Vector3 originalTarget;

    public ZombieWalkState(FSMStateMachine stateMachine, FSMZombieAI zombieAI)
        : base(stateMachine) {
        this.zombieAI = zombieAI;
    }



    public override void DoEnter() {
        if (animName == null) {
            animName = "walk";
        }
        zombieAI.playAnimationWithClipRate(animName,Random.Range(0f,1f));
        // The agent is held still on entry; its speed is set again at the first replan.
        zombieAI.agent.speed = 0;
        originalSpeed = zombieAI.getSpeed();
        originalAngularSpeed = zombieAI.angularSpeed;

		// Offsets of up to 3 units on x and z spread chasing zombies around the target.
		target = zombieAI.GetTargetObject().transform.position;
        float xRandom = 3;
        float zRandom = 3;
        target.x += Random.Range(-xRandom, xRandom);
        target.z += Random.Range(-zRandom, zRandom);
        originalTarget = target;
        originalDistance = Vector3.Distance(target, zombieAI.transform.position);
		// Zero makes the first DoExecute replan at once, as long as the game has run for more than
		// a second.
		lastModifiedTargetTime = 0;
    }

    public override void DoExecute() {
        //追逐对象在攻击范围中，并且被攻击方向在指定角度内，则攻击。
        if (zombieAI.InMeleeAttackRange() && zombieAI.InMeleeAttackAngular()) {
            stateMachine.changeToNextState(zombieAI.states["attack"]);
        } else if (zombieAI.InMeleeAttackRange()) {//如果追逐对象在攻击范围中，则朝向追逐对象的方向行走
            Vector3 dir = zombieAI.GetTargetObject().transform.position - zombieAI.transform.position;
            dir.y = 0;
            Quaternion rotation = Quaternion.LookRotation(dir);
            // Turns at most 5 degrees per call toward the target while agent speed is 0, so the
            // zombie rotates in place.
            zombieAI.transform.rotation = Quaternion.RotateTowards(zombieAI.transform.rotation, rotation, 5);
            zombieAI.agent.speed = 0;
        } else {// 如果追逐对象不在攻击范围中，则调整位置。
            if (Time.time - lastModifiedTargetTime > 1) {

                if (zombieAI.obstacle != null) {
                    // The obstacle is switched off and the agent on before any destination is set.
                    zombieAI.obstacle.enabled = false;
                }

                zombieAI.agent.enabled = true;


                //僵尸速度由环境控制
                float environmentRate = 1.0f;
                if (zombieAI.iZombieEnvironment != null) {
                    environmentRate = zombieAI.iZombieEnvironment.zombieMotionSpeed;
                }
                float distance = Vector3.Distance(target, zombieAI.transform.position) - zombieAI.attackRange;

                zombieAI.agent.speed = originalSpeed * environmentRate;

                zombieAI.agent.angularSpeed = originalAngularSpeed * environmentRate;


                
                

                Vector3 dstTarget = zombieAI.GetTargetObject().transform.position;
                // e.g. originalDistance 20, attackRange 2 and 12 units left to the target give
                // distance 10 and progress 0.5, so the new target lies halfway from the first
                // target to the target object's current position; Vector3.Lerp clamps progress to
                // 0 to 1.
                float progress = 1 - distance / originalDistance;

                target = Vector3.Lerp(originalTarget, dstTarget, progress);



                zombieAI.agent.SetDestination(target);

                if (!zombieAI.agent.hasPath)
                    Debug.LogError("Zombie have no path:"+zombieAI.gameObject.name);

                lastModifiedTargetTime = Time.time;
            }else{
                //僵尸速度由环境控制
                float environmentRate = 1.0f;
                if (zombieAI.iZombieEnvironment != null) {
                    environmentRate = zombieAI.iZombieEnvironment.zombieMotionSpeed;
                }
                float distance = Vector3.Distance(target, zombieAI.transform.position) - zombieAI.attackRange;

                //距离与行走，加速，速度成正比
                zombieAI.agent.speed = originalSpeed * environmentRate * (distance<10? distance/10+0.5f : 1.0f);
            }
        }

        // Checked on every call, whichever branch ran above.
        if (zombieAI.hp <= 0) {
            stateMachine.changeToNextState(zombieAI.states["die"]);
        }
    }

    public override void DoExit() {
		// Stops the agent whenever the zombie leaves walking.
		zombieAI.agent.speed = 0;
    }
}
