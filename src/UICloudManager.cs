/*
 * Spawns pairs of semi-transparent cloud sprites off the left edge and drifts them right with
 * iTween, destroying each one when its move ends. startGenerate waits 0–2 s and then calls
 * generateCloud every 6–12 s while the object lives. Setting debugGenerate spawns one extra pair.
 */
using UnityEngine;
using System.Collections;

public class UICloudManager : MonoBehaviour {

	public GameObject originalCloud;
	
	public UIRoot root;
	public bool debugGenerate;
	
	// Use this for initialization
	void Start () {
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		StartCoroutine(startGenerate());
	}
	
	// Update is called once per frame
	void Update () {
		if(debugGenerate){
			generateCloud();
			debugGenerate = false;
		}
	}
	
	private void generateCloud(){
		// The start point is 400 units left of the visible left edge, in this transform's local
		// space. With a fixed width of 1280 and no offset, startX = -640 - 400 = -1040.
		float startX = 0-transform.localPosition.x-root.GetFixedWidth()/2-400;
		float startY = 0- transform.localPosition.y - root.manualHeight/2+50;
		Vector3 cloudStart  = new Vector3(startX,Random.Range(startY,0-transform.localPosition.y+root.manualHeight/2-50),0);
		float spread = Random.Range(10f,40f);
		
		for(int i=0;i<2;i++){
			
		GameObject cloud = Instantiate(originalCloud) as GameObject;
		cloud.GetComponent<UISprite>().spriteName = "cloud"+Random.Range(1,4).ToString();
		cloud.GetComponent<UISprite>().alpha = 0.7f;
		cloud.transform.parent = transform;
		float cloudScale = Random.Range(2.0f,4.0f);
		cloud.transform.localScale = new Vector3(75*cloudScale,36*cloudScale,1);
		cloud.transform.localPosition = cloudStart+new Vector3(Random.Range(0,-spread),Random.Range(-spread,spread),0);
		
		float speedTime = Random.Range(30f,40f);
		
		
		
		// The target is two fixed widths to the right, 2560 units in that example. Destroy uses
		// the same time so the cloud disappears as its tween finishes.
		Vector3 target = cloud.transform.localPosition+new Vector3(root.GetFixedWidth()*2,0,0);
		
		iTween.MoveTo(cloud,iTween.Hash("position", target,"islocal", true,"time",speedTime));
		Destroy(cloud,speedTime);
		}
	}
	
	private IEnumerator startGenerate(){
		
		yield return new WaitForSeconds(Random.Range(0.0f,2.0f));
		while (true)
		{
			generateCloud();
			yield return new WaitForSeconds(Random.Range(6.0f,12.0f));
		}
	}
}
