/*
 * After ten seconds from start, lowers the material's alpha by one per second each frame, fading
 * the decal out.
 */
using UnityEngine;

public class FadeOutDecals : MonoBehaviour
{
	private float startTime;
	private void Start()
	{
		startTime = Time.time;
	}
	private void Update()
	{
		if (startTime + 10f < Time.time)
		{
			Vector4 color = renderer.material.color;
			color.w -= 1 * Time.deltaTime;
			renderer.material.color = color;
		}
	}
}
