/*
 * Adds up frame time, and once it passes delay (2 seconds by default), activates activateThis and
 * its children on every later frame.
 */
using UnityEngine;

[System.Serializable]
public class activateWithDelay : MonoBehaviour
{
	public GameObject activateThis;
	public float delay = 2;
	private float delayTime;
	public void Update ()
	{
		delayTime += Time.deltaTime;
		
		if (delayTime > delay)
			activateThis.SetActiveRecursively(true);		
	}
}
