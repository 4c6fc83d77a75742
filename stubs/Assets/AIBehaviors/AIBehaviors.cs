/*
 * Stands in for AIBehaviors, the state-machine host of the "AI Behaviors" asset. It holds the
 * states (the "states" array, or else the BaseStates on this object and its children), starts in
 * initialState (or the first state), and each frame asks the current state's HandleReason and,
 * when that lets it go on, its HandleAction. ChangeActiveState ends the old state and inits the
 * new one. It also gives the states movement (through the NavMeshAgent if there is one, else the
 * transform), sight of the players (objects with playerTags within sightDistance and half of
 * sightFOV of the eye's forward; with a line-of-sight check, nothing else may stand between),
 * health, audio (the state's clip on this object's AudioSource) and animation (the named state
 * on the Animation below).
 */
using UnityEngine;
using System.Collections.Generic;

public class AIBehaviors : MonoBehaviour
{
	public bool isActive = true;
	public BaseState initialState;
	public BaseState[] states = new BaseState[0];
	public BaseState currentState;
	public Transform currentDestination;
	public float health = 100f;
	public string[] playerTags = new string[] { "Player" };
	public float sightDistance = 50f;
	public float sightFOV = 180f;
	public Transform sightTransform;

	private Transform rotationTarget;
	private float rotationSpeed;

	void Awake()
	{
		if (states.Length == 0)
			states = GetComponentsInChildren<BaseState>();
	}

	void Start()
	{
		ChangeActiveState(initialState != null ? initialState : (states.Length > 0 ? states[0] : null));
	}

	void Update()
	{
		if (rotationTarget != null)
			TurnToward(rotationTarget.position, rotationSpeed);
		if (isActive && currentState != null && currentState.HandleReason(this))
			currentState.HandleAction(this);
	}

	public void ChangeActiveState(BaseState newState)
	{
		if (currentState != null)
			currentState.EndState(this);
		rotationTarget = null;
		currentState = newState;
		if (newState != null)
			newState.InitState(this);
	}

	public void MoveAgent(Transform target, float targetSpeed, float rotationSpeed)
	{
		currentDestination = target;
		if (target == null)
			return;
		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		if (agent != null)
		{
			agent.speed = targetSpeed;
			agent.angularSpeed = rotationSpeed;
			agent.SetDestination(target.position);
			return;
		}
		Vector3 step = target.position - transform.position;
		if (step.magnitude > targetSpeed * Time.deltaTime)
			step = step.normalized * targetSpeed * Time.deltaTime;
		transform.position += step;
		TurnToward(target.position, rotationSpeed);
	}

	public void RotateAgent(Transform target, float rotationSpeed)
	{
		rotationTarget = target;
		this.rotationSpeed = rotationSpeed;
	}

	private void TurnToward(Vector3 point, float degreesPerSecond)
	{
		Vector3 dir = point - transform.position;
		dir.y = 0;
		if (dir.sqrMagnitude > 0.0001f)
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), degreesPerSecond * Time.deltaTime);
	}

	public void SetPlayerTags(string[] tags)
	{
		playerTags = tags;
	}

	public Transform[] GetPlayerTransforms()
	{
		List<Transform> players = new List<Transform>();
		foreach (string tag in playerTags)
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
				players.Add(go.transform);
		return players.ToArray();
	}

	public Transform GetClosestPlayerWithinSight(bool checkLineOfSight)
	{
		Transform eye = sightTransform != null ? sightTransform : transform;
		Transform closest = null;
		float closestDistance = sightDistance;
		foreach (Transform player in GetPlayerTransforms())
		{
			Vector3 toPlayer = player.position - eye.position;
			float distance = toPlayer.magnitude;
			if (distance > closestDistance || Vector3.Angle(eye.forward, toPlayer) > sightFOV / 2)
				continue;
			if (checkLineOfSight && Blocked(eye.position, toPlayer, distance, player))
				continue;
			closest = player;
			closestDistance = distance;
		}
		return closest;
	}

	private bool Blocked(Vector3 from, Vector3 direction, float distance, Transform player)
	{
		foreach (RaycastHit hit in Physics.RaycastAll(from, direction, distance))
			if (!hit.transform.IsChildOf(transform) && !hit.transform.IsChildOf(player))
				return true;
		return false;
	}

	public float GetHealthValue()
	{
		return health;
	}

	// Lowers health, and enters a GotHitState that allows the hit, if the agent has one.
	public void GotHit(float damage)
	{
		health -= damage;
		foreach (BaseState state in states)
		{
			GotHitState gotHit = state as GotHitState;
			if (gotHit != null && gotHit.CanGetHit(this))
			{
				ChangeActiveState(gotHit);
				return;
			}
		}
	}

	public void PlayAudio()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (currentState == null || currentState.audioClip == null || source == null)
			return;
		source.clip = currentState.audioClip;
		source.volume = currentState.audioVolume;
		source.pitch = currentState.audioPitch + Random.Range(-currentState.audioPitchRandomness, currentState.audioPitchRandomness);
		source.loop = currentState.loopAudio;
		source.Play();
	}

	public void PlayAnimation(AIBehaviorsAnimationState animationState)
	{
		Animation anim = GetComponentInChildren<Animation>();
		if (animationState == null || anim == null || anim[animationState.name] == null)
			return;
		anim[animationState.name].speed = animationState.speed;
		anim.CrossFade(animationState.name);
	}
}

// The attack details an attack hands to its receiver (src/Protect_Somewhere_Story.cs).
public class AIBehaviors_AttackData
{
	public GameObject target;
	public float damage;
}
