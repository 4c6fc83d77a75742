/*
 * Moves the boss over the navigation mesh toward the target object, turning off its
 * NavMeshObstacle while the agent drives, with speed and turning scaled by the player's zombie
 * motion multiplier.
 */
using UnityEngine;

public class BossAI : ZombieAI {
	private NavMeshAgent agent;
	private NavMeshObstacle obstacle;
	private Vector3 target;
	private float lastModifiedTargetTime;

	// Use this for initialization
	void Start () {
		base.Start();
		obstacle = gameObject.GetComponent<NavMeshObstacle>();
		agent = zombieObject.GetComponent<NavMeshAgent>();
		if (agent == null)
		{
			agent = zombieObject.AddComponent<NavMeshAgent>();
		}
		agent.ActivateCurrentOffMeshLink(true);
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
	}

	protected void OnMove(){
		if (obstacle != null)
		{
			obstacle.enabled = false;
		}
		agent.enabled = true;
		float motionSpeed = 1.0f;
		if(playerPropsManager != null){
			motionSpeed = playerPropsManager.zombieMotionSpeed;
		}
		agent.speed = getSpeed() * motionSpeed;
		agent.angularSpeed = angularSpeed * motionSpeed;
		// The destination is refreshed only on the first call or after 3 seconds; between
		// refreshes the agent keeps steering toward the old point.
		if(lastModifiedTargetTime == 0 || Time.time - lastModifiedTargetTime > 3.0f){
			// The random spread on each axis is the squared axis gap divided by 25, so a boss 10
			// units off on x aims within ±4 of the target and one 5 units off within ±1, closing
			// in as it nears.
			float xShift = Mathf.Pow(agent.gameObject.transform.position.x - GetTargetObject().transform.position.x,2) / (25 * 1);
			float zShift = Mathf.Pow(agent.gameObject.transform.position.z - GetTargetObject().transform.position.z,2) / (25 * 1);
			target = GetTargetObject().transform.position;
			target.x += Random.Range(-xShift, xShift);
			target.z += Random.Range(-zShift, zShift);
			lastModifiedTargetTime = Time.time;
		}
		
		agent.SetDestination(target);
	}

	protected void resetSpeed(){
	}
	
	protected float getSpeed(){
		return 1.2f;
	}
	
	protected void OnChangedToMove(){
		
	}
	
	protected void OnChangedToIdle(){
	}
	
	protected void OnChangedToDead(){
	}
}
