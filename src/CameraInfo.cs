/*
 * Camera component that also runs in edit mode, holding depth mode, rendering path and effect
 * count fields; Main is empty.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Camera Info")]
[System.Serializable]
public class CameraInfo : MonoBehaviour {
    // These are just to inform the designer what's happening, no functional use.
	public DepthTextureMode currentDepthMode = DepthTextureMode.None;
	public RenderingPath currentRenderPath;
	public int recognizedPostFxCount = 0;
    public void Main () { }
}
