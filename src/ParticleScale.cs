/*
 * Multiplies the legacy particle emitter's size, velocity and angular velocity ranges by
 * particleScale once, when the object starts.
 */
using UnityEngine;

[System.Serializable]
public class ParticleScale : MonoBehaviour {
	// This script allows instatiation of particles and scales them, this scale affects the particle size, velocity
	// and angular velocity. Duration is unaffected.
	public float particleScale = 1.0f;
	public void Start () {
		// With particleScale 2, a minSize of 0.5 becomes 1; repeating this would compound, so it
		// runs only in Start.
		particleEmitter.minSize *= particleScale;
		particleEmitter.maxSize *= particleScale;
		particleEmitter.worldVelocity *= particleScale;
		particleEmitter.localVelocity *= particleScale;
		particleEmitter.rndVelocity *= particleScale;
		particleEmitter.angularVelocity *= particleScale;
		particleEmitter.rndAngularVelocity *= particleScale;
	}
	public void Update () {
	}
}
