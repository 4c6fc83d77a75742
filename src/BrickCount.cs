/*
 * Draws the static brick tally on screen and activates boo five seconds after start; count is
 * shared by all instances and is never reset here.
 */
using UnityEngine;
using System.Collections;

public class BrickCount : MonoBehaviour {
	public static int count;
	public GameObject boo;
	void Start () {
		StartCoroutine(activeBoo());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI(){
		GUI.Label(new Rect(50, 50, 100, 50),count.ToString());
	}

	IEnumerator activeBoo() {
		yield return new WaitForSeconds(5);
		boo.SetActive(true);
	}
}
