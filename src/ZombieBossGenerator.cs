/*
 * Spawns a single boss when its event starts, at the generator's position plus a random offset of
 * up to randomPositionRange along each positive axis, optionally with a random yaw, and parents it
 * to the generator. checkZombieAlive polls once a second until no child's FSMZombieAI is alive,
 * then sets isDone and raises OnEventDone.
 */
using UnityEngine;
using System.Collections;

public class ZombieBossGenerator : SZEvent {
	public Vector3 randomPositionRange;
	public bool randomDirection;
	private bool isStarted;
	private bool isGeneratorAll = false;
	public Transform boss;
	public float deltaTime = 1.0f;
	
	protected IEnumerator GenerateZombies () {
		Debug.Log ("GenerateZombies");
		Quaternion quaternion;
		if (!randomDirection) {
			quaternion = transform.rotation;
		} else {
			quaternion = Random.rotation;
			Vector3 euler = quaternion.eulerAngles;
			// Only the yaw of the random rotation is kept, so the boss stands upright.
			quaternion.eulerAngles = new Vector3 (0, euler.y, 0);
		}
		
		Vector3 position = new Vector3 (transform.position.x + Random.Range (0, randomPositionRange.x), 
			     transform.position.y + Random.Range (0, randomPositionRange.y), transform.position.z + Random.Range (0, randomPositionRange.z));
		Transform zombie = Instantiate (boss, position, quaternion) as Transform;
		zombie.gameObject.name = boss.gameObject.name;
		zombie.gameObject.SetActive (true);
		// The spawned copy takes this event's mission.
		zombie.GetComponent<FSMZombieAI> ().mission = this.mission;
		zombie.parent = transform;
		// isKillAll also requires this flag, so an empty generator cannot count as cleared before
		// the boss exists.
		isGeneratorAll = true;
		yield return  null ;
	}
	
	protected override void OnEventStart ()
	{
		base.OnEventStart ();
		isStarted = true;
		isDone = false;
		isGeneratorAll = false;
		StartCoroutine ("GenerateZombies");
		StartCoroutine ("checkZombieAlive");
	}
	
	protected override void OnEventEnd ()
	{
		base.OnEventEnd ();
		Debug.Log ("Zombie_Generator OnEventEnd");
	}


	public int aliveZombie ()
	{	
		int aliveCount = 0;
		for (int i = 0, n = transform.childCount; i < n; i++) {
			Transform child = transform.GetChild (i);
			FSMZombieAI zombieAI = child.gameObject.GetComponent<FSMZombieAI> ();
			if (zombieAI.isLive) {
				aliveCount ++;
			}
		}
		return aliveCount;
	}
	
	public bool isKillAll ()
	{
		if (aliveZombie () <= 0 && isStarted && isGeneratorAll) {
			return true;
		}
		return false;
	}
	
	
	private IEnumerator checkZombieAlive ()
	{
		while (!isKillAll ()) {
			yield return new WaitForSeconds (1);
		}
		isDone = true;
		if (OnEventDone != null) {
			OnEventDone (this);
		}
		yield return null;
	}
}
