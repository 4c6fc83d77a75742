using UnityEngine;

/// <summary>
/// Spins the object around world y at speed degrees per second.
/// </summary>
public class ZombieAttractTargetBgRotation : MonoBehaviour {
	public float speed = 5;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		var angles = this.transform.rotation.eulerAngles;

		angles.y += Time.deltaTime * this.speed;

		this.transform.rotation = Quaternion.Euler (angles);
	}
}
