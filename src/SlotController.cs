/*
 * Sets up a three-reel slot screen. Start fills each reel's grid with sprite cells, and each spin
 * button starts that reel's SlotGrid for a random time. Each reel gets its sprite list followed by
 * its first three sprites again, which SlotGrid needs to wrap the reel without a visible jump.
 */
using UnityEngine;

public class SlotController : MonoBehaviour {
	
	public	UIGrid				leftGrid;
	public	UIGrid				midGrid;
	public	UIGrid				rightGrid;
	
	void Start () {
		
		initSpinItems(leftGrid,leftSpinItems);
		initSpinItems(midGrid,midSpinItems);
		initSpinItems(rightGrid,rightSpinItems);
		
		zeroSpinGridY=leftGrid.transform.position.y;
	}
	
	void Update () {
	}
	
	private		float		zeroSpinGridY;
	
	
	public	GameObject	spinItem;
	
	private	Vector3			spinItemDefaultPosition=new Vector3(0.0f, -0.1224549f, -0.9999964f);
	private	Vector3			spinItemDefaultScale=new Vector3(0.9124998f, 0.4625f, 1.0f);
	
	private	string[]		leftSpinItems={"newslots_item_20","newslots_item_21","newslots_item_22","newslots_item_23","newslots_item_24"};
	private	string[]		midSpinItems={"newslots_item_25","newslots_item_26","newslots_item_27","newslots_item_28","newslots_item_29","newslots_item_30","newslots_item_31","newslots_item_32","newslots_item_33"};
	private	string[]		rightSpinItems={"newslots_item_25","newslots_item_26","newslots_item_27","newslots_item_28","newslots_item_29","newslots_item_30","newslots_item_31","newslots_item_32","newslots_item_33"};
	
	private	void	initSpinItems(UIGrid grid, string[] spriteNames)
	{
		foreach (Transform t in grid.transform)
		{
			Destroy(t.gameObject);
		}
		// Destroyed cells stay until the frame ends; detached, Reposition lays out the new ones alone.
		grid.transform.DetachChildren();
		
		// Creates spriteNames.Length+3 cells with a wrapping index. The left reel's 5 sprites give 8
		// cells that end with 20, 21, 22 again, so after scrolling 5 cells the view matches the
		// start.
		for (int i=0;i<spriteNames.Length+3;i++)
		{
			int index=i%spriteNames.Length;
			GameObject go=GameObject.Instantiate(spinItem) as GameObject;
			go.transform.parent=grid.transform;
			go.transform.localScale=spinItem.transform.localScale;
			UISprite sprite=go.GetComponent<UISprite>();
			sprite.spriteName=spriteNames[index];
		}
		
		grid.Reposition();
	}
	public void OnSpinLeft()
	{
		SlotGrid slotGrid=leftGrid.gameObject.GetComponent<SlotGrid>();
		
		// Each reel spins for 3.5 to 4 seconds, so the reels stop at different moments and at
		// random positions.
		slotGrid.startSlot(3.0f+Random.Range(0.5f,1.0f));
	}
	
	public	void OnSpinMid()
	{
		Debug.Log("MID:"+midGrid.transform.position.x+" "+midGrid.transform.position.y);
		
		SlotGrid slotGrid=midGrid.gameObject.GetComponent<SlotGrid>();
		
		slotGrid.startSlot(3.0f+Random.Range(0.5f,1.0f));
	}
	
	public	void OnSpinRight()
	{
		SlotGrid slotGrid=rightGrid.gameObject.GetComponent<SlotGrid>();
		
		slotGrid.startSlot(3.0f+Random.Range(0.5f,1.0f));
	}
	
	public	void OnBack()
	{
		LevelController.GetInstance().backLastLevel();
	}
}
