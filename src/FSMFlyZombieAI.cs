/*
 * Drives a flying zombie: its move state is ZombieFlyState, which flies straight for
 * straightFlyDistance and then steers toward target plus attackPositionOffset. The target and a
 * random offset of up to 0.5 in the target's own x and y are taken at start and again whenever the
 * environment reports a new target (a lure thrown or gone), when the zombie also turns at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSMFlyZombieAI : FSMZombieAI {
	public float straightFlyDistance = 2;

	[HideInInspector]
	public Vector3 target;
	[HideInInspector]
	public Vector3 attackPositionOffset;

	/// <summary>
	/// Idle and hit stay, because Update and the damage handlers change to them; the fly state
	/// starts at once so the straight flight begins on spawn.
	/// </summary>
	public override void initStates() {
		this.stateMachine = new FSMStateMachine();
		this.states = new Dictionary<string, FSMBaseState>();
		this.states["idle"] = new ZombieIdleState(this.stateMachine, this);
		this.states["walk"] = new ZombieFlyState(this.stateMachine, this);
		this.states["attack"] = new ZombieAttackState(this.stateMachine, this);
		this.states["die"] = new ZombieDieState(this.stateMachine, this);
		this.states["hit"] = new ZombieHitState(this.stateMachine, this);
		updateFlyTarget();
		this.iZombieEnvironment.updateZombieTargetHandle += OnUpdateFlyTarget;
		this.stateMachine.changeToNextState(this.states["walk"]);
	}

	private void updateFlyTarget() {
		GameObject targetObject = GetTargetObject();
		target = targetObject.transform.position;
		attackPositionOffset = targetObject.transform.rotation * new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0);
	}

	public void OnUpdateFlyTarget() {
		updateFlyTarget();
		angularSpeed = 1000;
	}

	public override void OnDestroy() {
		this.iZombieEnvironment.updateZombieTargetHandle -= OnUpdateFlyTarget;
	}
}
