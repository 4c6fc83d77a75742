/*
 * Scales this object every frame, in edit mode too, so an image with the aspect of bounds fits
 * inside the UIRoot's virtual screen undistorted.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LoadingImageScaler : MonoBehaviour {

	public UIRoot root;
	public Vector2 bounds = Vector2.zero;

	void Start () {
	
	}
	
	void Update () {
		
		
		float fixedWidth = root.GetFixedWidth();
		float fixedHeight = root.activeHeight;
		float fixedAspect = fixedWidth / fixedHeight;
	
		float width,height;
		// For a 1136x640 screen and 960x640 bounds, 1.775 is not below 1.5, so height fits:
		// 960x640.
		if (fixedAspect < bounds.x / bounds.y)
		{
			// Screen is narrower than the image -- fit the width
			width = fixedWidth;
			height = fixedWidth * (bounds.y/bounds.x);
		}
		else
		{
			// Screen is wider than the image -- fit the height
			 width = fixedHeight * (bounds.x / bounds.y);
			 height = fixedHeight;
		}
		
		transform.localScale = new Vector3( width, height, 1f );

		
	}
}
