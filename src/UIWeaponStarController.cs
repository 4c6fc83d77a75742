/*
 * Draws a row of maxStar star slots. Each slot is a background icon with a filled star on top, and
 * the filled star shows only for the first currentStar slots. Resposition rebuilds all children
 * from the prefabs; setStar applies new counts at once, and respositionNow does the same on the
 * next Update. upgrade keeps the current layout and animates inside the stars array from the last
 * rebuild, so that array must already hold at least currentStar entries.
 * weaponManagerLogic.isInUpgrading stays true while the animation runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIWeaponStarController : MonoBehaviour {
	
	
	public int currentStar;
	public int maxStar = 5;
	
	public bool respositionNow;
	public UISprite[] stars;
	public GameObject originalStar;
	public GameObject bgStar;	
	public float distance;
	
	public GameObject starFx; 
	public bool nextSetStarAnim ;
	public WeaponManagerLogic weaponManagerLogic;
	public bool isLeft;
	public bool isRight;
	// Use this for initialization
	void Start () {
		respositionNow = true;
		nextSetStarAnim = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(respositionNow){
			Resposition();
			respositionNow = false;
		}
	}
	
	public void setStar(int maxStar,int currentStar){
		this.maxStar = maxStar;
		this.currentStar = currentStar;
		Resposition();
	}
	
	public void Resposition(){
	
		// Children are destroyed immediately, from last to first, so they are gone before the new
		// stars are parented here. A deferred Destroy would leave them until the end of the frame.
		for(int i=transform.GetChildCount()-1;i>=0;i--){
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
	
		stars  = new UISprite[maxStar];
		
		
		for(int i=0;i<maxStar;i++){
			GameObject newStarBg = Instantiate(bgStar) as GameObject;
			newStarBg.transform.parent = transform;
			
			
			
			newStarBg.transform.localScale = bgStar.transform.localScale;
			// isLeft takes precedence over isRight. With 5 stars and a distance of 30, isLeft
			// places them at -120..0, ending on the pivot; isRight places them at 0..120;
			// otherwise they are centred at -60, -30, 0, 30 and 60.
			if(isLeft){
				newStarBg.transform.localPosition = new Vector3((i-maxStar+1)*distance,0,0);
			}else if(isRight){
				newStarBg.transform.localPosition = new Vector3(i*distance,0,0);
			}else{
				newStarBg.transform.localPosition = new Vector3(i*distance - distance*(maxStar-1)/2,0,0);
			}
		}
	
		for(int i=0;i<maxStar;i++){
			GameObject star = Instantiate(originalStar) as GameObject;
			star.transform.parent = transform;
			
			
			star.transform.localScale = originalStar.transform.localScale;
			if(isLeft){
				star.transform.localPosition = new Vector3((i-maxStar+1)*distance,0,0);							
			}else if(isRight){
				star.transform.localPosition = new Vector3(i*distance,0,0);				
				
			}else{
				star.transform.localPosition = new Vector3(i*distance - distance*(maxStar-1)/2,0,-1);
			}
			stars[i] = star.GetComponent<UISprite>();
			// Slots 0 to currentStar-1 are filled, so with currentStar 0 no star is shown.
			if(i<=currentStar-1){
				stars[i].spriteName = "star";
				stars[i].gameObject.SetActive(true); 
				stars[i].depth = 20;
			}else{
				stars[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void upgrade(int maxStar,int currentStar){
		
		this.currentStar = currentStar;
		this.maxStar = maxStar;
		// A running upgrade animation is cut off before the new one starts.
		StopAllCoroutines();
		StartCoroutine("showUpgradeAnim");
		
		
	}
	
	public IEnumerator showUpgradeAnim(){
		
		// With currentStar 0 there is no star to animate, and the flag is left unchanged.
		if(currentStar-1>=0)
		{
			weaponManagerLogic.isInUpgrading = true;
			for(int i=0;i<currentStar-1;i++){
				stars[i].gameObject.SetActive(true);
				stars[i].spriteName = "star";
			}
			stars[currentStar-1].gameObject.SetActive(true);
			stars[currentStar-1].spriteName = "starAnimation1";
	
	
			GameObject fx = Instantiate(starFx) as GameObject;
			fx.transform.parent =   gameObject.transform;
			fx.transform.localPosition = new Vector3(stars[currentStar-1].transform.localPosition.x-5.8f,stars[currentStar-1].transform.localPosition.y+1.5f,stars[currentStar-1].transform.localPosition.z-100);
			
			WeaponStarFX starFX = fx.GetComponent<WeaponStarFX>();
			starFX.targetX = stars[currentStar-1].transform.localPosition.x+10;
			
			Debug.Log("StarFx:"+fx.transform.localPosition+" star:"+stars[currentStar-1].transform.localPosition);
	
	
	
			// NGUI's UISpriteAnimation steps through the sprites starting with "starAnimation" at
			// 11 FPS without looping. After one second the star is set back to "star", and both
			// the animation and the effect are removed.
			UISpriteAnimation anim = stars[currentStar-1].gameObject.AddComponent<UISpriteAnimation>();
			anim.namePrefix = "starAnimation";
			anim.framesPerSecond = 11;
			anim.loop = false;
	
			yield return new WaitForSeconds(1.0f);
			if(currentStar-1>=0)
		 	stars[currentStar-1].spriteName = "star";
		 	
		 	Destroy(anim);
		 	Destroy(fx);
		 	// The flag stays set for one second after the animation is removed.
		 	yield return new WaitForSeconds(1.0f);
			weaponManagerLogic.isInUpgrading = false;
		}
	}
}
