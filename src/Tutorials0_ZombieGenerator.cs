using UnityEngine;

/// <summary>
/// Empty event subclass with no behaviour.
/// </summary>
public class Tutorials0_ZombieGenerator : SZEvent {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
