/*
 * Shows one level-up award as tiles cloned from originalItem under itemParent. The caller sets
 * award and then calls updateData; OnClose tells scoreControllerGameObject through OnLevelupClosed
 * and destroys the popup.
 */
using UnityEngine;

public class LevelupController : MonoBehaviour {
	public GameObject originalItem;
	
	public Transform itemParent;

	
	public LevelupAwardConfiguration.LevelupAward award;
	
	public GameObject scoreControllerGameObject;
	

	void Start () {
	
	}
	
	void Update () {
		// Escape closes the popup only once tutorials are over.
		if(Input.GetKeyUp(KeyCode.Escape)&&GameSetting.GetInstance().isTutorialsOver)
		{
			OnClose();
		}
	}
	public void updateData()
	{
		// Each reward kind gets its own tile, so an award with an item, cash and gold builds three
		// tiles, and a kind with zero or less is skipped; every tile starts at the parent's origin
		// with unit scale.
		if(award.item!=null && award.itemNum>0)
		{
			GameObject itemObject = Instantiate(originalItem) as GameObject;
			itemObject.transform.parent = itemParent;
			itemObject.transform.localScale = new Vector3(1,1,1);		
			itemObject.transform.localPosition = new Vector3(0,0,0);
		
			itemObject.GetComponent<LevelupItemController>().itemSprite.spriteName = award.item.altasName;
			itemObject.GetComponent<LevelupItemController>().numLabel.text = "x"+award.itemNum;
		
		}
		
		
		if(award.cash>0)
		{
			GameObject itemObject = Instantiate(originalItem) as GameObject;
			itemObject.transform.parent = itemParent;
			itemObject.transform.localScale = new Vector3(1,1,1);		
			itemObject.transform.localPosition = new Vector3(0,0,0);
		
			itemObject.GetComponent<LevelupItemController>().itemSprite.spriteName = "cash";
			itemObject.GetComponent<LevelupItemController>().numLabel.text = "x"+award.cash;
			// Cash and gold icons switch off ScaleToFitBound and keep their native sprite size,
			// unlike item icons.
			itemObject.GetComponent<LevelupItemController>().itemSprite.gameObject.GetComponent<ScaleToFitBound>().enabled = false;
			itemObject.GetComponent<LevelupItemController>().itemSprite.MakePixelPerfect();
		}
		
		
		
		
		if(award.gold>0)
		{
			GameObject itemObject = Instantiate(originalItem) as GameObject;
			itemObject.transform.parent = itemParent;
			itemObject.transform.localScale = new Vector3(1,1,1);		
			itemObject.transform.localPosition = new Vector3(0,0,0);
		
			itemObject.GetComponent<LevelupItemController>().itemSprite.spriteName = "gold";
			itemObject.GetComponent<LevelupItemController>().numLabel.text = "x"+award.gold;
			itemObject.GetComponent<LevelupItemController>().itemSprite.gameObject.GetComponent<ScaleToFitBound>().enabled = false;
			itemObject.GetComponent<LevelupItemController>().itemSprite.MakePixelPerfect();
			
		}
		
		
		
		
		
		
	
	
	
	}
	

	public void OnClose()
	{
		// SendMessage here requires a receiver, so that object needs an OnLevelupClosed method.
		scoreControllerGameObject.SendMessage("OnLevelupClosed");
		
		Destroy(gameObject);
	}
}
