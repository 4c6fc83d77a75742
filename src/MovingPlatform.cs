/*
 * Moves the object back and forth, stepping along local -x and +z together, and reverses when its
 * world z leaves the start-to-pointB range.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatform : MonoBehaviour
{
	public Transform pointB;
	
	Vector3 pointA;
	public float speed = 1f;
	float direction = 1f;
	
	IEnumerator Start()
	{
		pointA = transform.position;
		
		while(true)
		{
			if(transform.position.z < pointA.z)
			{
				direction = 1;
			}
			else if(transform.position.z > pointB.position.z)
			{
				direction = -1;
			}
			
			var delta = Time.deltaTime * 60;
			// With direction 1, speed 1 and 60 fps, each frame moves x by -1 and z by +1.
			transform.Translate(direction * (-speed) * delta, 0, direction * speed * delta);
			
			yield return 0;
		}
	}
}
