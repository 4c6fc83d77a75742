/*
 * Stands in for ImageEffects of Unity's standard image effects: RenderDistortion copies the source
 * image to the destination through the material (the distortion itself is never drawn here).
 */
using UnityEngine;

public static class ImageEffects
{
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		Graphics.Blit(source, destination, material);
	}
}
