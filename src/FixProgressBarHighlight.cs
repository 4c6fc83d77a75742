/*
 * Each frame keeps this object beside archor: x becomes the anchor's x plus its x scale plus
 * delta, and nothing moves while archor is null.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixProgressBarHighlight : MonoBehaviour {
	public Transform archor;
	public float delta;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (archor != null) {
			Vector3 position = transform.localPosition;
			position.x = archor.localPosition.x + archor.localScale.x + delta;
			transform.localPosition = position;
		}
	}
}
