/*
 * Sets the object's scale every frame from the size of a container. The container is a panel (the
 * whole screen, or its clip range), else a widget's rectangle, else the UI camera's pixel rect.
 * The measured width drives scale.y and the measured height drives scale.x, each multiplied by
 * relativeSize. Nothing changes while an attached Animation plays, when the style is None, or when
 * no container or camera is available. Start finds the camera and the root and runs one Update at
 * once, so the scale is set before the first frame.
 */
using UnityEngine;

/// <summary>
/// This script makes the specified UI element stretch to always fit the parent container.
/// Works well with panels and full-screen textures. For best results the stretching happens
/// above all other elements, although this fact can be modified via "widgetContainer".
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/UIStretchReverse")]
public class UIStretchReverse : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
		/// <summary>
		/// Uses the measured height for both axes.
		/// </summary>
		BasedOnHeight,
	}

	/// <summary>
	/// Camera used to determine the size of the parent container.
	/// </summary>

	public Camera uiCamera;

	/// <summary>
	/// Whether to conform to the parent by stretching horizontally, vertically, or both.
	/// </summary>

	public Style style = Style.None;

	/// <summary>
	/// The bigger brother of the transform to stretch.
	/// </summary>

	public UIWidget widgetContainer;

	/// <summary>
	/// The bigger brother of the transform to stretch.
	/// </summary>

	public UIPanel panelContainer;

	/// <summary>
	/// Relative size for the stretched object.
	/// </summary>

	public Vector2 relativeSize = Vector2.one;

	Transform mTrans;
	UIRoot mRoot;
	Animation mAnim;
	Rect mRect;

	void Awake ()
	{
		mAnim = animation;
		mRect = new Rect();
		mTrans = transform;
	}

	void Start ()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		Update();
	}

	/// <summary>
	/// Perform the stretching of the object.
	/// </summary>

	void Update ()
	{
		if (mAnim != null && mAnim.isPlaying) return;

		if (style != Style.None)
		{
			float pixelSize = 1f;

			if (panelContainer != null)
			{
				// An unclipped panel stands for the whole screen, centred on the origin. A
				// 1136x640 screen gives -568..568 by -320..320.
				if (panelContainer.clipping == UIDrawCall.Clipping.None)
				{
					// Panel with no clipping -- probably a UIRoot
					mRect.xMin = -Screen.width * 0.5f;
					mRect.yMin = -Screen.height * 0.5f;
					mRect.xMax = -mRect.xMin;
					mRect.yMax = -mRect.yMin;
				}
				else
				{
					// Panel with a clipping rect -- take its size into consideration
					Vector4 cr = panelContainer.clipRange;
					mRect.x = cr.x - (cr.z * 0.5f);
					mRect.y = cr.y - (cr.w * 0.5f);
					mRect.width = cr.z;
					mRect.height = cr.w;
				}
			}
			else if (widgetContainer != null)
			{
				Transform wt = widgetContainer.cachedTransform;
				Vector3 localScale = wt.localScale;
				Vector3 localPosition = wt.localPosition;
				Vector3 size = widgetContainer.relativeSize;
				Vector3 offset = widgetContainer.pivotOffset;
				// The rectangle's corner is localPosition plus the pivot offset, moved down by one
				// and multiplied by the widget's scaled size.
				offset.y -= 1;
				offset.x *= (widgetContainer.relativeSize.x*localScale.x);
				offset.y *= (widgetContainer.relativeSize.y*localScale.y);


				// Widget container's rectangle in local coordinates
				mRect.x = localPosition.x + offset.x;
				mRect.y = localPosition.y + offset.y;
				mRect.width = size.x*localScale.x;
				mRect.height = size.y*localScale.y;
			}
			else if (uiCamera != null)
			{
				// No parent or widget? -- stretch as per screen size
				mRect = uiCamera.pixelRect;

				// pixelSize is set only here, so the height correction below applies only when
				// sizing from the camera.
				if (mRoot != null) pixelSize = mRoot.pixelSizeAdjustment;
			}
			else return;

			float w = mRect.width;
			float h = mRect.height;

			if (pixelSize != 1f && h > 1f)
			{
				// Both measures are rescaled so the height equals the root's active height,
				// keeping the screen's aspect ratio. For 1136x640 pixels and an active height of
				// 320 the factor is 0.5, giving w = 568 and h = 320.
				float heightScale = (mRoot.activeHeight/ h);
				
				w *= heightScale; 
				h *= heightScale; 
			}

			Vector3 scale = mTrans.localScale;

			if ( style == Style.BasedOnHeight)
			{
				// relativeSize.x pairs with scale.y and relativeSize.y with scale.x, the same
				// crossing as in the other styles.
				scale.y = relativeSize.x * h;
				scale.x = relativeSize.y * h;
			}
			else 
			{
				if (style == Style.Both || style == Style.Horizontal)
				{
					scale.y = relativeSize.x * w;
				}
				if (style == Style.Both || style == Style.Vertical)
				{
				scale.x = relativeSize.y * h;
				}

			}

			// The scale is assigned only when it changes, so a stable size leaves the transform
			// untouched.
			if (mTrans.localScale != scale) 
			{
				mTrans.localScale = scale;
			}
		}
	}
}
