/*
 * Stands in for FPSRigidBodyWalker of the first-person kit, on the "FPS Player" object. The player
 * here stands still (aiming is by touch), so it only holds the states the game reads and sets:
 * running (canRun), when sprinting last stopped (sprintStopTime) and climbing, set by Ladder.
 */
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
	public bool canRun;
	public bool climbing;
	public float sprintStopTime;
}
