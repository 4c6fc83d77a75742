/*
 * Drives a crawling zombie that uses the left-right attack state and runs all its animations at
 * the environment's zombie motion speed. The head, body and explosion handlers share one hit
 * state, and before any state change they set its animName to hit2 for head hits and hit1 for the
 * others. A hit staggers the zombie only after freeHitTime has passed since the last stagger, and
 * a bullet hit also needs the accumulated damage to exceed a share of maxHp. A hit that takes
 * health to zero starts the die state only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSMCrawlZombieAI : FSMZombieAI
{
	public override void initStates() {
		this.stateMachine = new FSMStateMachine();
		this.states = new Dictionary<string, FSMBaseState>();
		this.states["idle"] = new ZombieIdleState(this.stateMachine, this);
		this.states["walk"] = new ZombieWalkState(this.stateMachine, this);
		this.states["attack"] = new ZombieAttackLeftRightState(this.stateMachine, this);
		this.states["die"] = new ZombieDieState(this.stateMachine, this);
		this.states["hit"] = new ZombieHitState(this.stateMachine, this);
		this.states["freeWalk"] = new ZombieFreeWalkState(this.stateMachine, this);
		if(!isFree) this.stateMachine.changeToNextState(this.states["idle"]);
		else this.stateMachine.changeToNextState(this.states["freeWalk"]);
	}

	protected override void resetAnimationSpeed() {
		float animationRate = 1;
		if(this.iZombieEnvironment != null) {
			animationRate = this.iZombieEnvironment.zombieMotionSpeed;
		}
		// Every clip gets the same speed, which is 1 unless an environment supplies
		// zombieMotionSpeed.
		foreach(AnimationState state in this.animation) {
			state.speed = 1f * animationRate;
		}
	}	
	public override void OnHeadAttacked(float damage)
	{
		OnGetDamage(damage * 2);
		ZombieHitState hitState = (ZombieHitState) this.states["hit"];
		hitState.animName = "hit2";
		if(this.hp > 0) {
			// For example, with maxHp 100 and hitAccumulationRate 0.2, accumulationDamage must
			// exceed 20. A stagger resets it to 0 and lastHitTime starts a new cooldown.
			if(Time.time - this.lastHitTime > freeHitTime && this.accumulationDamage > maxHp * hitAccumulationRate) {
				this.stateMachine.changeToNextState(this.states["hit"]);
				this.lastHitTime = Time.time;
				this.accumulationDamage = 0;
			}
			iStoryController.addHeadShot(0);
		}
		else if(this.stateMachine.currentState != this.states["die"]) {
			this.stateMachine.changeToNextState(this.states["die"]);
			iStoryController.addHeadShot((int)(0.5f * this.gold * iStoryController.goldRate()));
		}
	}

	public override void OnBodyAttacked(float damage)
	{
		OnGetDamage(damage);
		ZombieHitState hitState = (ZombieHitState) this.states["hit"];
		hitState.animName = "hit1";
		if(this.hp > 0) {
			if(Time.time - this.lastHitTime > freeHitTime && this.accumulationDamage > maxHp * hitAccumulationRate) {
				this.stateMachine.changeToNextState(this.states["hit"]);
				this.lastHitTime = Time.time;
				this.accumulationDamage = 0;
			} 
		}
		else if(this.stateMachine.currentState != this.states["die"]) {
			this.stateMachine.changeToNextState(this.states["die"]);
		}
	}
	
	public override void OnExplode(float damage)
	{
		OnGetDamage(damage);
		ZombieHitState hitState = (ZombieHitState) this.states["hit"];
		hitState.animName = "hit1";
		if(this.hp > 0) {
			// Explosions skip the accumulated damage test and leave accumulationDamage as it is.
			if(Time.time - this.lastHitTime > freeHitTime) {
				this.stateMachine.changeToNextState(this.states["hit"]);
				this.lastHitTime = Time.time;
			} 
		}
		else if(this.stateMachine.currentState != this.states["die"]) {
			GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
			this.stateMachine.changeToNextState(this.states["die"]);
		}
	}
}
