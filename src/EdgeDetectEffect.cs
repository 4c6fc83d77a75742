/*
 * Each frame the camera's rendered image is copied to the destination through the base class's
 * material, with the threshold squared before it is sent.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Edge Detection (Color)")]
public class EdgeDetectEffect : ImageEffectBase
{
    public float threshold = 0.2f;

    // Called by camera to apply image effect
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Treshold", threshold * threshold);
        Graphics.Blit(source, destination, material);
    }
}
