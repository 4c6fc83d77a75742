/*
 * Moves the object up and down in local space, reversing above its start height or below pointB's
 * height; it moves up first.
 */
using UnityEngine;
using System.Collections;

public class MovingElevator : MonoBehaviour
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
			if(transform.position.y > pointA.y)
			{
				direction = -1;
			}
			else if(transform.position.y < pointB.position.y)
			{
				direction = 1;
			}
			
			// At 60 frames per second delta is 1, so speed is units per sixtieth of a second.
			var delta = Time.deltaTime * 60;
			transform.Translate(0, direction * speed * delta, 0);
			
			yield return 0;
		}
	}
}
