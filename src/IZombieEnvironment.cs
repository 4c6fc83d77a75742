/*
 * What a zombie needs from the player's side: where the player is, what to attack, the shared
 * speed and head size, the lure, and handlers that tell zombies to refresh their speed or target.
 */
using UnityEngine;

public interface IZombieEnvironment {
	Vector3 position { get; }
	string enemyTag { get; }
	float zombieMotionSpeed { get; }
	float headLargenRate { get; }
	ZombieAttractTarget zombieAttractTarget { get; }
	System.Action updatezombieMotionSpeedHandle { get; set; }
	System.Action updateZombieTargetHandle { get; set; }
	bool canAtmSound();
	bool canGetBurnSound();
}
