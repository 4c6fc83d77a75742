/*
 * Base of the older message-driven zombies (BossAI). It finds the player and its props manager,
 * follows the player or the lure, and drives the subclass's hooks by message name: OnChangedToIdle,
 * OnChangedToMove and OnChangedToDead when the state changes, OnMove every frame while moving, and
 * resetSpeed when the zombie motion speed changes. Head and body hits lower hp, a head hit double.
 */
using UnityEngine;

public class ZombieAI : MonoBehaviour {
	public enum State {
		Idle = 0,
		Move = 1,
		Dead = 2
	}

	public GameObject zombieObject;
	public float hp = 100;
	public float angularSpeed = 120;
	public string enemyTag = "Player";

	[HideInInspector]
	public PlayerPropsManager playerPropsManager;
	[HideInInspector]
	public State state = State.Idle;

	protected Transform followTarget;

	protected void Start() {
		if(zombieObject == null) {
			zombieObject = gameObject;
		}
		playerPropsManager = GameObject.Find("!!!FPS Player Main").GetComponent<PlayerPropsManager>();
		playerPropsManager.updatezombieMotionSpeedHandle += OnUpdateMotionSpeed;
		enemyTag = playerPropsManager.enemyTag;
		followTarget = GameObject.FindGameObjectWithTag(enemyTag).transform;
		SendMessage("OnChangedToIdle", SendMessageOptions.DontRequireReceiver);
	}

	protected void Update() {
		if(state == State.Dead) {
			return;
		}
		State next = State.Idle;
		if(hp <= 0) {
			next = State.Dead;
		} else if(GetTargetObject() != null) {
			next = State.Move;
		}
		if(next != state) {
			state = next;
			SendMessage("OnChangedTo" + state, SendMessageOptions.DontRequireReceiver);
		}
		if(state == State.Move) {
			SendMessage("OnMove", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// A lure in the scene is followed before the player.
	/// </summary>
	public GameObject GetTargetObject() {
		if(playerPropsManager != null && playerPropsManager.zombieAttractTarget != null) {
			return playerPropsManager.zombieAttractTarget.gameObject;
		}
		if(followTarget != null) {
			return followTarget.gameObject;
		}
		return null;
	}

	public void OnHeadAttacked(float damage) {
		hp -= damage * 2;
	}

	public void OnBodyAttacked(float damage) {
		hp -= damage;
	}

	private void OnUpdateMotionSpeed() {
		SendMessage("resetSpeed", SendMessageOptions.DontRequireReceiver);
	}

	void OnDestroy() {
		if(playerPropsManager != null) {
			playerPropsManager.updatezombieMotionSpeedHandle -= OnUpdateMotionSpeed;
		}
	}
}
