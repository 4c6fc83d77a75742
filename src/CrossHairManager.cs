/*
 * Crosshair spread is a value, rate, that changes each frame by a speed, a, which firing and
 * moving set. Update keeps rate between 1 and a ceiling, then sends min(rate, 4) times gunRate to
 * every bar.
 */
using UnityEngine;
using System.Collections;

public class CrossHairManager : MonoBehaviour {
	public CrossHairBar[] bars;
	
	public float a;
	public bool isMoving;

	public float rate = 1;
	public float gunRate = 1;
	public bool isSemi = true;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate(){
		
	}
	
	void LateUpdate(){
		
	}
	
	// Update is called once per frame
	void Update () {
		
		rate += a * Time.smoothDeltaTime;
		
		if(rate > 2.5f && ! isMoving){
			rate = 2.5f;
			a = -4f;
		}
		
		if(rate > 1.5f  && isMoving){
			a = 0;
		}
		
		// A semi-auto shot makes rate jump to 1.5 once it passes 1.2. Unless the player is moving,
		// rate then shrinks at 3 per second and reaches 1 after about 0.17 s.
		if(isSemi && rate > 1.2f){
			rate = 1.5f;
			isSemi = false;
			if(!isMoving){
				a = -3;
			}
		}
		
		if(rate < 1){
			rate = 1;
			a = 0;
		}
		
		foreach(CrossHairBar bar in bars){
			bar.rate = (rate>4?4:rate)*gunRate;
		}
	}
	
	public void StartFire(bool isSemi){
		if(isSemi){
			a = 3;
		}else{
			a = 7;
			
		}
		this.isSemi = isSemi;
	}
	public void StartMove(float a){
		this.a = 4;
		isMoving = true;
	}
	
	public void EndMove(){
		a= -4f;
		isMoving = false;
	}

	IEnumerator EndMoveIEnumerator()
	{
		yield return new WaitForSeconds(0.5f);
		a= -3f;
		isMoving = false;
	}
	
	
}
