/*
 * Shows one shop item's pack count and sprite in a slot. updateData refreshes both from
 * GameSetting and sets itemEable, and OnItemClick hands the item to iUIItemSlotCallback only while
 * itemEable is true.
 */
using UnityEngine;

public class SnipUIItemSlot : MonoBehaviour {

	public UILabel label;
	public UISprite sprite;
	public WeaponConfiguration.ShopItem item;
	public IUIItemSlotCallback iUIItemSlotCallback;
	public bool itemEable = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void updateData(){
		// item and iUIItemSlotCallback must be assigned first, since item.id and the callback's
		// enemyType are read here.
		int num = GameSetting.GetInstance().getPackItemNum(item.id);
		label.text = GameSetting.GetInstance().getPackItemNum(item.id).ToString();
		if(num > 0){
			if((iUIItemSlotCallback.enemyType == SFSM_Sniper_Zombie.StoryEnemyType.Protect && item == GameSetting.GetInstance().weaponConfiguration.healthRecover)){
				label.gameObject.SetActive(true);
				sprite.color = Color.white;
				itemEable = true;
			}else{
				label.gameObject.SetActive(true);
				sprite.color = Color.white;
				itemEable = true;
			}
		}else{
			label.gameObject.SetActive(true);
			sprite.color = Color.white;
			itemEable = true;
		}

		sprite.spriteName = item.altasName;
	}

	public void OnItemClick(){
		if(itemEable){
			iUIItemSlotCallback.OnUserItem(item);
		}
	}
}
