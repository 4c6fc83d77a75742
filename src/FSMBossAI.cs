/*
 * Drives a boss zombie. It starts by throwing copies of throwObject from throwTransform at its
 * target, and when its health first drops below 90% of the maximum it roars and switches to melee
 * with a shorter range and a left-right attack state. Each damage handler applies damage through
 * OnGetDamage, starts the die state once health reaches zero, and then calls checkBossState. Head
 * hits count double and report a gold reward on the kill, and explosion kills add a grenade daily
 * task record. OnStep shakes the main camera more as the boss gets closer.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSMBossAI : FSMZombieAI {
	public float meleeAttackRange = 3f;
	public float rangeAttackRange = 10f;
	public Transform throwTransform;
	public GameObject throwObject;

	/// <summary>
	/// Becomes true after the 90% threshold is crossed, and makes attackTarget deal melee damage
	/// instead of throwing.
	/// </summary>
	private bool isMeleeAttack;
	/// <summary>
	/// Health seen at the previous checkBossState call, so a threshold reacts only on the hit that
	/// crosses it and not on every later hit.
	/// </summary>
	private float lastCheckedHp;

	private GameObject cameraObject;

	protected override void initZombieProps() {
		base.initZombieProps();
		this.maxHp = this.hp;
		this.lastCheckedHp = this.hp;
		this.attackRange = this.rangeAttackRange;
		this.isMeleeAttack = false;
		this.cameraObject = Camera.main.gameObject;
	}

	protected override void initZombieHAE() {
		if(mission != null) {
			this.hp *= this.mission.hp_rate;
			this.attackPoint *= this.mission.attack_Rate;
			// Set again to the scaled hp, here and in endless, so the first checkBossState compares
			// against the real starting health.
			this.lastCheckedHp = this.hp;
		} else if(endlessZombieProfile != null) {
			this.hp *= endlessZombieProfile.hp_rate;
			this.attackPoint *= endlessZombieProfile.attack_Rate;
			this.lastCheckedHp = this.hp;
		}
		// maxHp is taken after scaling, so the 90% and 60% thresholds follow the mission or
		// endless health.
		this.maxHp = this.hp;
	}
	
	public override void initStates() {
		this.stateMachine = new FSMStateMachine();
		this.states = new Dictionary<string, FSMBaseState>();
		this.states["idle"] = new ZombieIdleState(this.stateMachine, this);
		this.states["walk"] = new ZombieWalkState(this.stateMachine, this);
		
		ZombieAttackState attackState = new ZombieAttackState(this.stateMachine, this);
		// The ranged attack state plays the throw animation, and checkBossState later replaces
		// this entry.
		attackState.animName = "throw";
		this.states["attack"] = attackState;
		
		this.states["die"] = new ZombieDieState(this.stateMachine, this);

		this.states["hit"] = new ZombieHitState(this.stateMachine, this);
		
		this.states["roar"] = new ZombieRoarState(this.stateMachine, this);

		this.states["freeWalk"] = new ZombieFreeWalkState(this.stateMachine, this);
		
		if(!isFree) this.stateMachine.changeToNextState(this.states["idle"]);
		else this.stateMachine.changeToNextState(this.states["freeWalk"]);
	}
	
	public override void attackTarget(AttackDirection attackDirection) {
		if(this.hp > 0) {
			if(!this.isMeleeAttack) {
				if(this.throwObject != null) {
					GameObject newObject = Instantiate(this.throwObject, this.throwTransform.position, Quaternion.identity) as GameObject;
					newObject.SetActive(true);
					Rigidbody throwBody = newObject.AddComponent<Rigidbody>();
					Vector3 from = newObject.transform.position;
					// Aims 0.7 above the target, with up to 0.25 of random spread in x and z.
					Vector3 to = this.GetTargetObject().transform.position + new Vector3(Random.Range(-0.25f, 0.25f), 0.7f, Random.Range(-0.25f, 0.25f));
				    
					// With t = 0.5, each horizontal force is 200 times the gap to the target, and
					// the vertical force is 250 minus 200 times how far the hand is above the
					// target. For example, a target 3 ahead in x and 1 lower gives speedX 600 and
					// speedY 50.
					float t = 0.5f;
					float dtx = from.x - to.x;
					float dty = from.y - to.y;
					float dtz = from.z - to.z;
					float speedX = -1f * 100 * dtx / t;
					float speedZ = -1f * 100 * dtz / t;
					float speedY = 1f * 100 * 5  * t - 1 * 100 * dty / t;
				    throwBody.AddForceAtPosition(new Vector3(speedX, speedY, speedZ), from);
				}
			} else {
				if(this.attackAudio != null && GameSetting.GetInstance().playerConfiguration.isSoundOn) {
					AudioSource.PlayClipAtPoint(this.attackAudio, this.transform.position);
				}
				// A melee hit passes attackPoint straight to the target through an ApplyDamage
				// message.
				this.GetTargetObject().gameObject.SendMessage("ApplyDamage", new Damage(this.attackPoint, this));
			}
		} 
	}

	public override void OnHeadAttacked(float damage)
	{
		OnGetDamage(damage * 2);
		if(this.hp <= 0) {
			if(this.stateMachine.currentState != this.states["die"]) {
				this.stateMachine.changeToNextState(this.states["die"]);
				// A head kill reports half the gold times goldRate, so gold 100 at rate 1 gives
				// 50, and the die check keeps it from counting twice.
				iStoryController.addHeadShot((int) (0.5f * this.gold * iStoryController.goldRate()));
			}
		}
		else {
			iStoryController.addHeadShot(0);
		}
		this.checkBossState();
	}

	public override void OnBodyAttacked(float damage)
	{
		OnGetDamage(damage);
		if(this.hp <= 0) {
			if(this.stateMachine.currentState != this.states["die"]) {
				this.stateMachine.changeToNextState(this.states["die"]);
			}
		}
		this.checkBossState();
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
		this.checkBossState();
	}

	private void checkBossState() {
		// This fires once, when health passes below 90%. For example, with maxHp 1000, a hit
		// taking it from 950 to 880 sets melee range, swaps the attack state and roars. Both
		// comparisons are strict, so a hit starting at exactly 900 does not count, and hp > 0
		// stops a killing blow from roaring.
		if(this.hp > 0 && this.lastCheckedHp > 0 && this.hp < this.maxHp * 0.9f && this.lastCheckedHp > this.maxHp * 0.9f) {
			this.attackRange = this.meleeAttackRange;
			this.isMeleeAttack = true;
			this.states["attack"] = new ZombieAttackLeftRightState(this.stateMachine, this);
			this.stateMachine.changeToNextState(this.states["roar"]);
			if(this.dieAudio != null && GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				AudioSource.PlayClipAtPoint(this.dieAudio, this.transform.position);
			}
		}
		
		// Crossing 60% only roars, and the range and attack state stay as they were set at 90%.
		if(this.hp > 0 && this.lastCheckedHp > 0 && this.hp < this.maxHp * 0.6f && this.lastCheckedHp > this.maxHp * 0.6f) {
			this.stateMachine.changeToNextState(this.states["roar"]);
			if(this.dieAudio != null && GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				AudioSource.PlayClipAtPoint(this.dieAudio, this.transform.position);
			}
		}

		if(this.hp > 0 && this.lastCheckedHp > 0 && this.hp < this.maxHp * 0.6f && this.lastCheckedHp > this.maxHp * 0.6f) {
			this.stateMachine.changeToNextState(this.states["roar"]);
			if(this.dieAudio != null && GameSetting.GetInstance().playerConfiguration.isSoundOn) {
				AudioSource.PlayClipAtPoint(this.dieAudio, this.transform.position);
			}
		}
		
		// Updated last so the next hit is compared against this one.
		lastCheckedHp = this.hp;
	}

	public void OnStep() {
		float distance = this.getDistance();
		float boomValue = 0;
		if(distance < 30f) {
			boomValue = (30f - distance) / 30 * 0.2f;
		}
		// For example, at distance 15 the shake is 15 / 30 * 0.2 = 0.1, and at 30 or more a value
		// of 0 is still sent.
		this.cameraObject.SendMessage("boom", boomValue);
	}
}
