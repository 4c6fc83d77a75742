/*
 * Fits the item sprite on this object into its slot: whenever the sprite changes, it takes the
 * sprite's pixel size and scales it, keeping its aspect, to fit inside bound. Callers turn it off
 * for icons that keep their own size (cash, gold, xp).
 */
using UnityEngine;

public class ScaleToFitBound : MonoBehaviour {
	public Vector2 bound = new Vector2(100f, 100f);

	UISprite sprite;
	string fittedSpriteName;

	void Start(){
		sprite = GetComponent<UISprite>();
	}

	void Update(){
		if(sprite.spriteName == fittedSpriteName){
			return;
		}
		fittedSpriteName = sprite.spriteName;
		sprite.MakePixelPerfect();
		Vector3 scale = transform.localScale;
		float rate = Mathf.Min(bound.x / scale.x, bound.y / scale.y);
		transform.localScale = new Vector3(scale.x * rate, scale.y * rate, scale.z);
	}
}
