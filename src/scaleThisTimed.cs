/*
 * Exposes scale and timing values in the Inspector, and its Update does no work each frame.
 */
using UnityEngine;

[System.Serializable]
public class scaleThisTimed : MonoBehaviour 
{
	public float scale;
	public float delayBeforeBegin;
	public float scaleUpTime;
	public float remainScaled;
	public float scaleDownTime;
	
	public void Update () 
	{
	}
}
