/*
 * Camera image effect that also runs in the editor and passes every rendered frame through
 * ImageEffects.RenderDistortion with this effect's material, the number 0 and two zero vectors.
 */
using UnityEngine;


[ExecuteInEditMode]
public class WeaponAssist : ImageEffectBase
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDrawGizmos() {

	}

	void OnGUI() {
		
	}

	/// <summary>
	/// Called by camera to apply image effect
	/// </summary>
	/// <param name="source"></param>
	/// <param name="destination"></param>
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		ImageEffects.RenderDistortion (material, source, destination, 0, new Vector2(0,0), new Vector2(0,0));
	}
}
