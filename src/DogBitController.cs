/*
 * Update fades the bite sprite by speed per second and hides it at zero. ShowBit restarts the fade
 * only after the sprite has faded out, mirroring it horizontally at random.
 */
using UnityEngine;

public class DogBitController : MonoBehaviour {
	public UISprite sprite;
	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(sprite.alpha > 0){
			sprite.alpha -= Time.deltaTime* speed;
			sprite.enabled = true;
		}else{
			sprite.enabled = false;
		}


	}

	public void ShowBit(){
		if(sprite.alpha <= 0){
			// The fade lasts 1.167 divided by speed seconds; a speed of 2 gives about 0.58 s.
			sprite.alpha = 1.167f;
			Vector3 localscale = sprite.transform.localScale;
			localscale.x = Mathf.Abs(localscale.x);
			if(UnityEngine.Random.Range(0,2) == 0){
				localscale.x = -localscale.x;
			}
			sprite.transform.localScale = localscale;
		}
	}
}
