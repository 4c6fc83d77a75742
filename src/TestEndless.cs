using UnityEngine;

/// <summary>
/// Empty test component with no behaviour.
/// </summary>
public class TestEndless : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
