/*
 * Drifts an object with a randomized start velocity, constant acceleration, per-frame dampening
 * and accumulating world-space gravity.
 */
using UnityEngine;

[System.Serializable]
public class moveThisAdvanced : MonoBehaviour
{
	public float translationSpeedX;
	public float translationSpeedY = 1;
	public float translationSpeedZ;
	public float translationSpeedXRnd;
	public float translationSpeedYRnd;
	public float translationSpeedZRnd;
	
	public float forceX;
	public float forceY;
	public float forceZ;
	public float forceXRnd;
	public float forceYRnd;
	public float forceZRnd;
	
	public float gravity = -10;
	public float dampening = 1;
	float dampeningTargetAtNextSecond;
	float dampeningTime;
	public float speedTreshold = 0.001f;
	float gravityAdd;

	public void Start ()
	{
		// Each value gets an offset in [-Rnd/2, Rnd/2], e.g. forceXRnd 4 adds between -2 and 2.
		forceX += Random.value * forceXRnd - forceXRnd/2;
		forceY += Random.value * forceYRnd - forceYRnd/2;
		forceZ += Random.value * forceZRnd - forceZRnd/2;
		
		translationSpeedX += translationSpeedXRnd * Random.value - translationSpeedXRnd/2;
		translationSpeedY += translationSpeedYRnd * Random.value - translationSpeedYRnd/2;
		translationSpeedZ += translationSpeedZRnd * Random.value - translationSpeedZRnd/2;
	}

	public void Update ()
	{
		// Speeds below the threshold snap to zero before force is added.
		if (Mathf.Abs(translationSpeedX) < speedTreshold)
		translationSpeedX = 0;
		if (Mathf.Abs(translationSpeedY) < speedTreshold)
		translationSpeedY = 0;
		if (Mathf.Abs(translationSpeedZ) < speedTreshold)
		translationSpeedZ = 0;
		
		translationSpeedX += Time.deltaTime * forceX;
		translationSpeedY += Time.deltaTime * forceY;
		translationSpeedZ += Time.deltaTime * forceZ;

		dampeningTime = Time.deltaTime;
		

		dampeningTargetAtNextSecond = translationSpeedX * dampening;
		// With deltaTime as t, the speed becomes x·(1 + (dampening − 1)·dt), e.g. speed 2,
		// dampening 0.5, dt 0.02 gives 1.98. A dampening of 1 changes nothing.
		translationSpeedX = Mathf.Lerp(translationSpeedX,dampeningTargetAtNextSecond,dampeningTime);
		
		dampeningTargetAtNextSecond = translationSpeedY * dampening;
		translationSpeedY = Mathf.Lerp(translationSpeedY,dampeningTargetAtNextSecond,dampeningTime);
		
		dampeningTargetAtNextSecond = translationSpeedZ * dampening;
		translationSpeedZ = Mathf.Lerp(translationSpeedZ,dampeningTargetAtNextSecond,dampeningTime);
		
		transform.Translate(new Vector3(translationSpeedX,translationSpeedY,translationSpeedZ) * Time.deltaTime);
		
		
		// gravityAdd accumulates as a downward speed, e.g. -5 units per second after 0.5 s. It is
		// applied in world space, so rotation does not affect it.
		gravityAdd += gravity * Time.deltaTime;
		transform.Translate(new Vector3(0,gravityAdd,0) * Time.deltaTime, Space.World);
	}
}
