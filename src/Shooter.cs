/*
 * On each left mouse press, spawns a small physics sphere at the screen centre and pushes it along
 * the camera's view ray with a single force.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {
	private Camera mainCamera;
	
	void Start() {
		mainCamera = Camera.main;
	}
	
	
	// Update is called once per frame
	void Update() {
		if(Input.GetMouseButtonDown(0)) {
			Vector2 screenPoint = new Vector2(Screen.width*0.5f, Screen.height*0.5f);
			Ray ray = mainCamera.ScreenPointToRay(screenPoint);
			
			GameObject projectile = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			Transform projectileTransform = projectile.transform;
			
			Rigidbody rigidbody = projectile.AddComponent<Rigidbody>();
			projectile.renderer.useLightProbes = true;
			projectile.AddComponent<ProjectileCollider>();
			
			// Starting half a unit along the ray keeps the sphere from appearing at the camera's
			// own position.
			projectileTransform.position = ray.origin + ray.direction * 0.5f;
			
			projectileTransform.localScale *= 0.25f;
			
			rigidbody.AddForce(ray.direction * 1500f);
			projectile.tag = "Respawn";
		}
	}
}
