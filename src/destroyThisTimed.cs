/*
 * Destroys its own GameObject destroyTime seconds (5 by default) after Start. Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class destroyThisTimed : MonoBehaviour
{
	public float destroyTime = 5;
	public void Start ()
	{
		Destroy(gameObject,destroyTime);
	}
	public void Update ()
	{
	}
}
