/*
 * Keeps the last ten bullets handed to AddBullet; adding an eleventh destroys the oldest, so at
 * most ten stay alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletController : MonoBehaviour {
	
	private List<GameObject> bullets;

	// Use this for initialization
	void Start () {
		bullets = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddBullet(GameObject g) {
		bullets.Add(g);
		if ( bullets.Count > 10) {
			GameObject bullet = bullets[0];
			bullets.RemoveAt(0);
			Destroy(bullet);
		}
	}
}
