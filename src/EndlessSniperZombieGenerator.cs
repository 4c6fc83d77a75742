using System.Collections;
using UnityEngine;

/// <summary>
/// One spawn point of the endless mode. Each wave the wave manager fills num, zombieList,
/// deltaTime and the shared profile, then activates it: it spawns the listed zombies from
/// Resources/Zombies as its children, deltaTime apart, and reports done once all of them are dead.
/// </summary>
public class EndlessSniperZombieGenerator : SZEvent {

	public EndlessZombieProfile endlessZombieProfile;

	public int num;

	public string[] zombieList;

	public float deltaTime = 1;

	private bool isGeneratorAll;

	protected override void OnEventStart() {
		base.OnEventStart();
		isDone = false;
		isGeneratorAll = false;
		StartCoroutine(GenerateZombies());
		StartCoroutine(checkZombieAlive());
	}

	IEnumerator GenerateZombies() {
		for(int i = 0; i < num; i++) {
			GameObject zombieObject = Resources.Load("Zombies/" + zombieList[i], typeof(GameObject)) as GameObject;
			Transform zombie = Instantiate(zombieObject.transform, transform.position, transform.rotation) as Transform;
			zombie.gameObject.name = zombieObject.name;
			// Set before the zombie's Start, which scales its hp and attack by the profile.
			zombie.GetComponent<FSMZombieAI>().endlessZombieProfile = endlessZombieProfile;
			zombie.gameObject.SetActive(true);
			zombie.parent = transform;
			yield return new WaitForSeconds(deltaTime);
		}
		// Set only after the last spawn, so the wave cannot end while zombies are still to come.
		isGeneratorAll = true;
	}

	int aliveZombie() {
		int count = 0;
		for(int i = 0; i < transform.childCount; i++) {
			if(transform.GetChild(i).GetComponent<FSMZombieAI>().isLive) {
				count++;
			}
		}
		return count;
	}

	IEnumerator checkZombieAlive() {
		while(!isGeneratorAll || aliveZombie() > 0) {
			yield return new WaitForSeconds(1);
		}
		isDone = true;
		if(OnEventDone != null) {
			OnEventDone(this);
		}
	}
}
