using UnityEngine;

public class SnipUIItemCell : MonoBehaviour {

	public WeaponConfiguration.ShopItem item;
	public UILabel numLabel;
	public UISprite itemSprite;
	public SnipUIManager manager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void updateData(){
		// Shows the owned count from the pack with a trailing asterisk.
		numLabel.text = GameSetting.GetInstance().getPackItemNum(item.id)+"*";
		itemSprite.spriteName = item.altasName;
	}

	public void OnItemClick(){
		manager.OnUserItem(item);
	}
}
