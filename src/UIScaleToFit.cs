/*
 * Scales the element every frame, in the editor too, keeping its aspect ratio until it fits inside
 * the reference area. The reference is the anchor's scale when an anchor is set, and otherwise the
 * root's fixed width by its manual height.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIScaleToFit : MonoBehaviour
{
	public Transform anchor;
	public UIRoot root = null;
	
	void Start(){
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		float standardWidth = 0;
		float standardHeight = 0;
		if(anchor== null){
			standardWidth = root.GetFixedWidth() ;
			standardHeight = root.manualHeight;
		}else{
			standardWidth = anchor.localScale.x;
			standardHeight = anchor.localScale.y;
		}
		
		float ratio = transform.localScale.x/transform.localScale.y;
		Vector3 newScale = transform.localScale;
		// The axis needing the smaller factor wins. For 1280x720 and a 100x100 element, 12.8 >
		// 7.2, so the height limits it and the result is 720x720.
		if(standardWidth/transform.localScale.x>standardHeight/transform.localScale.y){
			newScale.x = standardHeight * ratio;
			newScale.y = standardHeight;
			
			
		}else{
			newScale.x = standardWidth;
			newScale.y = standardWidth / ratio;
		}
		transform.localScale = newScale;
	}
}
