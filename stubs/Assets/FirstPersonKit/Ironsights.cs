/*
 * Stands in for Ironsights of the first-person kit, on the "FPS Player" object beside FPSPlayer:
 * "reloading" is set by the weapon in hand while it reloads, and while FPSPlayer is zoomed the
 * main camera's field of view eases to zoomFov, otherwise back to the one it started with.
 */
using UnityEngine;

public class Ironsights : MonoBehaviour
{
	public bool reloading;
	public float zoomFov = 20f;
	public float zoomSpeed = 8f;

	private float defaultFov;

	void Start()
	{
		defaultFov = Camera.main.fieldOfView;
	}

	void Update()
	{
		float fov = GetComponent<FPSPlayer>().zoomed ? zoomFov : defaultFov;
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fov, Time.deltaTime * zoomSpeed);
	}
}
