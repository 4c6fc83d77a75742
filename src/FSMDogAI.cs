/*
 * Drives a dog enemy with idle, walk, attack, die and free-walk states but no hit or roar state,
 * so damage never staggers it. Head hits deal double damage and report a headshot with a gold
 * reward on the kill, and explosion kills add a grenade daily task record.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSMDogAI : FSMZombieAI {
	public override void initStates() {
		this.stateMachine = new FSMStateMachine();
		this.states = new Dictionary<string, FSMBaseState>();
		this.states["idle"] = new ZombieIdleState(this.stateMachine, this);
		this.states["walk"] = new ZombieWalkState(this.stateMachine, this);
		this.states["attack"] = new ZombieAttackState(this.stateMachine, this);
		this.states["die"] = new ZombieDieState(this.stateMachine, this);
		this.states["freeWalk"] = new ZombieFreeWalkState(this.stateMachine, this);
		// A free dog starts by wandering, and any other dog starts idle.
		if(!isFree) this.stateMachine.changeToNextState(this.states["idle"]);
		else this.stateMachine.changeToNextState(this.states["freeWalk"]);
	}

	public override void OnHeadAttacked(float damage)
	{
		OnGetDamage(damage * 2);
		// The die state check makes a kill and its reward count only once, even if more hits
		// arrive.
		if(this.hp <= 0) {
			if(this.stateMachine.currentState != this.states["die"]) {
				this.stateMachine.changeToNextState(this.states["die"]);
				iStoryController.addHeadShot((int) (0.5f * this.gold * iStoryController.goldRate()));
			}
		}
		else {
			iStoryController.addHeadShot(0);
		}
	}
	
	public override void OnBodyAttacked(float damage)
	{
		OnGetDamage(damage);
		if(this.hp <= 0) {
			if(this.stateMachine.currentState != this.states["die"]) {
				this.stateMachine.changeToNextState(this.states["die"]);
			}
		}
	}
	
	public override void OnExplode(float damage)
	{
		OnGetDamage(damage);
		if(this.hp <= 0) {
			if(this.stateMachine.currentState != this.states["die"]) {
				GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE_WITH_GENERAD);
				this.stateMachine.changeToNextState(this.states["die"]);
			}
		}
	}
}
