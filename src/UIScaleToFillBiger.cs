/*
 * Covers the reference area while keeping the aspect ratio, then adds one unit to each axis. The
 * reference is the anchor's scale, or the root's fixed width by its manual height. This runs every
 * frame, in the editor too; the aspect ratio is read once, from the unpadded scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIScaleToFillBiger : MonoBehaviour
{
	public Transform anchor;
	public UIRoot root = null;
	float ratio = 0;
	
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
		
		
		
	
		if(ratio == 0) ratio = transform.localScale.x/transform.localScale.y;
		Vector3 newScale = transform.localScale;
		// The larger factor wins. For 1280x720 and a 100x100 element, 12.8 > 7.2, so the result is
		// 1281x1281.
		if(standardWidth/transform.localScale.x>standardHeight/transform.localScale.y){
			newScale.x = standardWidth + 1;
			newScale.y = standardWidth /ratio + 1;
		}else{
			newScale.x = standardHeight * ratio + 1;
			newScale.y = standardHeight + 1;
		}
		transform.localScale = newScale;
	}
}
