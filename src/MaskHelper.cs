/*
 * Lays this object over an anchor sprite found by path, copying its position and scale each frame
 * and then shifting by the sprite's pivot offset.
 */
using UnityEngine;

public class MaskHelper : MonoBehaviour {
	public string anchorPath;
	public GameObject anchor;
	
	
	UISprite sprite;
	
	
	void Start () {
		
		if(anchorPath!=null && anchorPath.Length>0)
		{
			anchor = GameObject.Find(anchorPath);
			sprite = anchor.GetComponent<UISprite>();
		}else if(anchor!=null){
			sprite = anchor.GetComponent<UISprite>();
		}
		// Places it at once instead of waiting for the first Update.
		Update();
	}
	
	void Update () {
		
		if(anchor!=null)
		{
			Vector2 offset = sprite.pivotOffset;
			// Subtracting (-0.5, 0.5) turns offset (0,0) into (0.5,-0.5), a shift of half the
			// scale right and down.
			offset-=new Vector2(-0.5f,0.5f);
			transform.position = anchor.transform.position;
			transform.localScale = anchor.transform.localScale;
			Vector3 origin = transform.localPosition;
			Vector3 position = origin + new Vector3(offset.x*transform.localScale.x,offset.y*transform.localScale.y,0);
			position.z = 0;
			transform.localPosition = position;
		}
		
	}
}
