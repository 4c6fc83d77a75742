/*
 * Scrolls one reel upward at a speed per second taken from speedCurve for leftTweenTime, then
 * eases it onto the nearest cell. Its position also wraps so the reel cycles through
 * childCount-3 cells without end.
 */
using UnityEngine;

public class SlotGrid : MonoBehaviour {
	
	private	UIGrid		grid;
	private	float		originalY;
	
	public	float		leftTweenTime;
	private	float		currentTime;
	
	public	AnimationCurve	speedCurve;
	private	const	float	backDuration=0.5f;
	private	float			currentBackTime;
	
	void Start () {
		grid=GetComponent<UIGrid>();
		
		originalY=transform.position.y;
		
		currentBackTime=0.0f;
	}
	
	void Update () {
		if (leftTweenTime>currentTime)
		{
			float speed=speedCurve.Evaluate(currentTime/leftTweenTime);
			
			transform.position=new Vector3(transform.position.x,transform.position.y+speed*Time.deltaTime,transform.position.z);
			currentTime+=Time.deltaTime;
		}
		else if (currentBackTime>0)
		{
			float y=transform.position.y;
			// Rounds the offset to the nearest cell: 2.6 cells up gives (int)3.1 = 3. The lerp
			// factor grows from 0 to 1 as currentBackTime counts down over backDuration.
			int cells=(int)((y-originalY)/grid.cellHeight+0.5f);
			
			y=originalY+cells*grid.cellHeight;
			
			Vector3 endPos=new Vector3(transform.position.x,y,transform.position.z);
			transform.position=Vector3.Lerp(transform.position,endPos,1-currentBackTime/backDuration);
			currentBackTime-=Time.deltaTime;
		}
		
		Debug.Log("num:"+(int)((transform.position.y-originalY)/grid.cellHeight+0.5f));
		// The last three cells repeat the first three, so moving back by childCount-3 cells leaves
		// the view unchanged. Below originalY the reel moves forward by the same amount.
		if (transform.position.y>originalY+grid.cellHeight*(transform.childCount-3))
		{
			Debug.Log("Here:"+transform.position.y+" "+grid.cellHeight+" "+transform.childCount+" "+originalY);
			transform.position=new Vector3(transform.position.x,transform.position.y-grid.cellHeight*(transform.childCount-3),
		                                	transform.position.z);
			
		}
		
		if (transform.position.y<originalY)
		{
			transform.position=new Vector3(transform.position.x,
			                               		transform.position.y+grid.cellHeight*(transform.childCount-3),
			                               		transform.position.z);
		}
		
	}
	
	public	void	startSlot(float time)
	{
		leftTweenTime=time;
		currentTime=0.0f;
		currentBackTime=backDuration;
	}
}
