/*
 * Drives an NGUI sprite that points toward where damage came from. GotHurt sets the target angle
 * and starts a fade-in. Update fades alpha up to maxAlpha, then down to zero, while it turns the
 * sprite smoothly toward the target angle.
 */
using UnityEngine;

public class HurtDirectorController : MonoBehaviour {
	public UISprite sprite;
	private float _alpha;
	private float alpha{
		get{
			return _alpha;
		}
		set{
			_alpha = value;
			// Every alpha write is pushed to the sprite, so sprite must be assigned before the
			// first Update.
			sprite.alpha = _alpha;
		}
	}
	public float maxAlpha;
	public float upAlphaSpeed;
	public float downAlphaSpeed;
	public float alphaSpeed;
	
	public Quaternion targetAngel;
	public float angelSpeed;
	
	public bool debug;
	public float debugAngel;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(alphaSpeed != 0){
			alpha += alphaSpeed * Time.deltaTime;
			// Once alpha passes maxAlpha the speed switches, and the fade ends only after alpha
			// drops below zero, so downAlphaSpeed has to be negative for it to stop.
			if(alpha > maxAlpha)
				alphaSpeed = downAlphaSpeed;
			
			if(alpha < 0){
				alphaSpeed = 0;
				alpha = 0;
			}
		}
		
		if(Quaternion.Angle(transform.localRotation, targetAngel) >=0.001f)
			transform.localRotation = Quaternion.Slerp(transform.localRotation, targetAngel, Time.smoothDeltaTime * angelSpeed);
		
		if(debug){
			GotHurt(debugAngel);
			debug = false;
		}
		
	}
	
	public void GotHurt(float angle){
		Debug.Log("GotHurt:"+angle);
		targetAngel = Quaternion.Euler(0, 0, angle);
		
		// With the sprite invisible the angle snaps at once, so a new hit never shows a turn from
		// an old direction.
		if(alpha <=0)
			transform.localRotation = targetAngel;
		
		alphaSpeed = upAlphaSpeed;
	}
}
