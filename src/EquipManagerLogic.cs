/*
 * Drives the equipment screen: a row of slots (main and second weapon, item slots, grenade, bullet
 * proof, glove, golden clip and golden bullet) and one shared table listing what can go into the
 * focused slot. Start builds the weapon and shop lists from GameSetting, then SetForceSlot focuses
 * a slot, fills the table with cells that point back to this manager, and records the slot in
 * lastForceSlotName. Cells call back into the equip, buy and compare methods, which write to
 * GameSetting and then redraw slot sprites and send updateData to each table cell. Buy, unlock,
 * compare and money popups are instantiated under CameraObject and handed this manager or its
 * GameObject, and updateUnlockItemSlotForce takes the slot index back after an unlock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class EquipManagerLogic : MonoBehaviour {
	public Transform CameraObject;
	public GameObject PopupWindowObject;
	public Transform buyConfirmObject;
	public Transform itemBuyConfirm;
	public Transform unlockItemSlotConfirm;
	public Transform characterBuyConfirm;
		
	public GameObject defaultForceGameObject; 
	/// <summary>
	/// The slot GameObject now drawn with the selected frame. SetForceSlot resets it to equip_frame
	/// before highlighting the next one; it stays null until the first accepted focus.
	/// </summary>
	GameObject forceGameObject;
	/// <summary>
	/// Name of the focused slot. It picks which list the table shows, where OnEquipWeapon and
	/// OnEquipItem write, and the left weapon in ShowCompare. It changes only when a slot is
	/// accepted, not when an unlock popup opens instead.
	/// </summary>
	public string lastForceSlotName;

	public GameObject weaponCell;
	public GameObject itemCell;
	public GameObject characterCell;

	/// <summary>
	/// Shop lists built once in Start from weaponConfiguration and reused each time the matching
	/// slot is focused.
	/// </summary>
	WeaponConfiguration.ShopItem[] bulletProofList;
	WeaponConfiguration.ShopItem[] gloveList;
	WeaponConfiguration.ShopItem[] itemList;
	WeaponConfiguration.ShopItem[] grenadeList;
	
	public UIGrid table;
	public UIScrollBar scrollBar;
	
	public UISprite mainWeaponSprite;
	public UISprite secondWeaponSprite;
	public UISprite[] items;
	
	public EuiqpItemNumController greneradeNumController;
	public EuiqpItemNumController[] itemsNumController;

	public UISprite grenadeSprite;
	public GameObject[] itemSlots;
	public GameObject secondWeaponSlot;
	
	public UISprite bulletProofSprite ;
	public UISprite gloveSprite ;
	public UISprite goldenBulletSprite ;
	public UISprite goldenClipSprite ;
	
	public UIPanel panel;
	public GameObject topBar;
	
	public GameObject compareGameObject;
	public GameObject luckOfMoneyGameObject;
	
	/// <summary>
	/// Weapons shown in the weapon table, filtered in Start.
	/// </summary>
	UserWeapon[] weapons;
	
	public GameObject giftPopup;
	/// <summary>
	/// Set by OnClickBigGiftBtn and read later in the purchase callback of OnClickGiftPopupSure.
	/// </summary>
	private  UserWeapon  currentSelectedWeapon;
	// Use this for initialization
	void Start () {
		// The copy is edited while the loop walks the original list, so removing entries does not
		// disturb the iteration.
		List<UserWeapon> all= new List<UserWeapon>(GameSetting.GetInstance().weapons);
		foreach(UserWeapon w in GameSetting.GetInstance().weapons){
			// The three "_2" weapons are listed only when isJalrano is set or the player already
			// owns them.
			if(!GameSetting.GetInstance().isJalrano){
				if(!w.hasWeapon()){
					if(w.name == "AK47_2" || w.name == "Shotgun_2" || w.name == "zuolun_2"){
						all.Remove(w);
					}
				}
			}
		}
		weapons=all.ToArray();
		
		// One ArrayList is cleared and reused for each list; ToArray with the element type turns
		// it into a typed array.
		ArrayList shopItems = new ArrayList();
		shopItems.AddRange(GameSetting.GetInstance().weaponConfiguration.bulletProofs);
		bulletProofList=(WeaponConfiguration.ShopItem[])shopItems.ToArray(typeof(WeaponConfiguration.ShopItem)) ;
		
		shopItems.Clear();
		shopItems.AddRange(GameSetting.GetInstance().weaponConfiguration.gloves);
		gloveList=(WeaponConfiguration.ShopItem[])shopItems.ToArray(typeof(WeaponConfiguration.ShopItem));
		
		shopItems.Clear();
		shopItems.Add(GameSetting.GetInstance().weaponConfiguration.normalGrenade);
		shopItems.Add(GameSetting.GetInstance().weaponConfiguration.highGrenade);
		shopItems.Add(GameSetting.GetInstance().weaponConfiguration.burnGrenade);
		grenadeList=(WeaponConfiguration.ShopItem[])shopItems.ToArray(typeof(WeaponConfiguration.ShopItem));
		
		shopItems.Clear();
		shopItems.Add(GameSetting.GetInstance().weaponConfiguration.healthRecover);
		shopItems.Add(GameSetting.GetInstance().weaponConfiguration.timeFreeze);
		shopItems.Add(GameSetting.GetInstance().weaponConfiguration.headLargen);
		shopItems.Add(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget);
		itemList=(WeaponConfiguration.ShopItem[])shopItems.ToArray(typeof(WeaponConfiguration.ShopItem));
		shopItems.Clear();
		
		// Focusing the default slot fills the table. SetForceSlot returns at once when
		// lastForceSlotName already equals the name, so this only works if that public field
		// starts with another value.
		SetForceSlot(defaultForceGameObject,defaultForceGameObject.name);
		
		// Draw the slot sprites once so the row matches GameSetting before any click.
		resetWeaponSlotSprite();
		updateItemSprites();
		updateCharacterSprites();
		updateGrenadeSprites();

		Screen.showCursor = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnShowDetialWeapon(){
		LevelController.GetInstance().loadLevel("WeaponDetial");
	}
	
	public void OnBack(){
		LevelController.GetInstance().backLastLevel();
	}
	
	/// <summary>
	/// Opens the weapon buy confirm. The three "_2" weapons, when not owned, go to the JalranoWeapon
	/// scene instead, with the weapon handed over through transmitObject.
	/// </summary>
	public void showBuyConfirm (UserWeapon w){
		// Owned "_2" weapons and all other weapons fall through to the normal buy confirm.
		if(!w.hasWeapon()){
			if(w.name == "AK47_2"){
				LevelController.GetInstance().transmitObject=w;
				LevelController.GetInstance().loadLevelAsync("JalranoWeapon");
				topBar.GetComponent<TopBarLogic>().showLoading(true);
				return;
			}
			if(w.name == "Shotgun_2"){
				LevelController.GetInstance().transmitObject=w;
				LevelController.GetInstance().loadLevelAsync("JalranoWeapon");
				topBar.GetComponent<TopBarLogic>().showLoading(true);
				return;
			}
			if(w.name == "zuolun_2"){
				LevelController.GetInstance().transmitObject=w;
				LevelController.GetInstance().loadLevelAsync("JalranoWeapon");
				topBar.GetComponent<TopBarLogic>().showLoading(true);
				return;
			}
		}
		// The confirm is parented to the camera at z -100, renamed with a "_C" suffix, and given
		// the weapon and this manager.
		Transform confirm = Instantiate(buyConfirmObject) as Transform;
		confirm.gameObject.name=buyConfirmObject.gameObject.name+"_C";
		confirm.parent = CameraObject;
		confirm.localPosition = new Vector3(0,0,-100);
		confirm.localScale = new Vector3(1,1,1);
		confirm.gameObject.GetComponent<BuyConfirmLogic>().setWeaponInfo(w);
		confirm.gameObject.GetComponent<BuyConfirmLogic>().equipManagerLogic=this;
	}
	
	void clearTable(){
		// Children are destroyed from last to first with DestroyImmediate, so indices stay valid
		// and the old cells are gone before new cells are added and Reposition runs.
		for(int i = table.transform.GetChildCount() -1 ; i >= 0 ; i--){
			DestroyImmediate(table.transform.GetChild(i).gameObject);
		}
	}
	
	public void SetForceSlot(GameObject gameObject, string slotName){
		// Clicking the focused slot again does nothing.
		if(lastForceSlotName == slotName ){
			return;	
		}
		bool rebuildTable = true;
		// Main and second weapon slots share one weapon list, so moving between them keeps the
		// existing cells and only refreshes them.
		if((slotName == "mainWeaponSlot" || slotName == "secondWeaponSlot")&&(lastForceSlotName == "mainWeaponSlot" ||lastForceSlotName == "secondWeaponSlot")){
			rebuildTable = false;
		}
		if(slotName == "mainWeaponSlot" ||slotName == "secondWeaponSlot"){

			// A locked second slot opens the unlock popup with index -1 instead of taking focus;
			// updateUnlockItemSlotForce later maps -1 back to this slot.
			if((GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState <= 0 && slotName=="secondWeaponSlot")){
				Transform confirm = Instantiate(unlockItemSlotConfirm,new Vector3(0,0,0),Quaternion.identity) as Transform;
				confirm.parent = CameraObject;
				confirm.localScale = new Vector3(1,1,1);
				confirm.localPosition=new Vector3(0,0,-5);
				confirm.gameObject.GetComponent<UnlockItemConfirm>().slot=GameSetting.GetInstance().playerConfiguration.rightWeapon;
				confirm.gameObject.GetComponent<UnlockItemConfirm>().index=-1;
				confirm.gameObject.GetComponent<UnlockItemConfirm>().updateObject = this.gameObject;
				confirm.gameObject.GetComponent<UnlockItemConfirm>().updateData();
				rebuildTable = false;
			}else{
				// The slot is recorded before the refresh, so the focus check at the end of this
				// method sees it as accepted.
				lastForceSlotName = slotName;
				UpdateDataInTable();
			}
		}
		Debug.Log("SetForceSlotName:" + slotName + " " + lastForceSlotName);
		if(slotName == "mainWeaponSlot" ||slotName == "secondWeaponSlot" ){
			
			if(rebuildTable){
				clearTable();
				// One cell per weapon in the filtered list; each cell gets this manager and its
				// weapon before updateData runs.
				foreach(UserWeapon w in weapons){
					GameObject cell = Instantiate(weaponCell) as GameObject;
 					cell.transform.parent = table.transform;
					cell.transform.localScale= new Vector3(1,1,1);
					cell.transform.position = new Vector3(cell.transform.position.x,cell.transform.position.y,0);
					EquipTableWeaponCell logic = cell.GetComponent<EquipTableWeaponCell>();
					logic.manager = this;
					logic.weapon=w;
					logic.updateData();
				}
			}
		}
		
		if(slotName.StartsWith("item")){
			// Slot names are "item", one digit, then "Slot", so the fifth character is a one-based
			// number: "item3Slot" gives index 2. Only one digit is read.
			int index = int.Parse(slotName.Substring(4,1)) -1;
			Debug.Log("OnForce:"+index);
			
			PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.itemSlots[index];
			// A locked slot whose previous slot is also locked sends focus backwards. With unlock
			// states [1,1,0,0] and a click on item4Slot, index walks 3, 2, 1 and stops on the
			// unlocked slot 1, so the call below targets item3Slot.
			if(slot.unlockState <= 0){
				if(index != 0 && GameSetting.GetInstance().playerConfiguration.itemSlots[index-1].unlockState <=0){
					index --;
					while(index >=0 && GameSetting.GetInstance().playerConfiguration.itemSlots[index].unlockState <= 0){
						index --;
					}
					// index+1 is the first locked slot after the last unlocked one, or slot 0 when
					// all earlier slots are locked. The recursive call reaches the confirm branch
					// for that slot, so slots are unlocked in order.
					SetForceSlot(itemSlots[index+1],itemSlots[index+1].name);
					return;
				}else{
					Debug.Log("Push confirm");
					Transform confirm = Instantiate(unlockItemSlotConfirm,new Vector3(0,0,0),Quaternion.identity) as Transform;
					confirm.parent = CameraObject;
					confirm.localScale = new Vector3(1,1,1);
					confirm.localPosition=new Vector3(0,0,-5);
					confirm.gameObject.GetComponent<UnlockItemConfirm>().slot=slot;
					confirm.gameObject.GetComponent<UnlockItemConfirm>().index=index;
					confirm.gameObject.GetComponent<UnlockItemConfirm>().updateObject = this.gameObject;
					confirm.gameObject.GetComponent<UnlockItemConfirm>().updateData();
					// No rebuild and no change to lastForceSlotName, so the old table and the old
					// highlight stay while the popup is open.
					rebuildTable = false;
				}
			}else{
				rebuildTable = true;
				lastForceSlotName = slotName;
			}
			if(rebuildTable){
				clearTable();
				for(int i = 0; i < itemList.Length ; i++){
						WeaponConfiguration.ShopItem item = itemList[i];
				
					GameObject cell = Instantiate(itemCell) as GameObject;
					cell.name=itemCell.name+"_"+i+"_"+item.name;
					
 					cell.transform.parent = table.transform;
					cell.transform.localScale= new Vector3(1,1,1);
					cell.transform.position = new Vector3(cell.transform.position.x,cell.transform.position.y,0);
					EquipTableItemCell logic = cell.GetComponent<EquipTableItemCell>();
					logic.manager = this;
					logic.item=item;
					logic.updateData();
					// equipAction decides what a tap on the cell equips; grenade cells below get
					// OnEquipGrenade instead.
					logic.equipAction = OnEquipItem;
				}
			}
		}
		
		// Grenade, bullet proof, glove and golden slots always rebuild, since rebuildTable is
		// still true on these paths.
		if(slotName == "grenadeSlot"){
			clearTable();
			lastForceSlotName = slotName;
			for(int i = 0; i < grenadeList.Length ; i++){
				WeaponConfiguration.ShopItem item = grenadeList[i];
				
					GameObject cell = Instantiate(itemCell) as GameObject;
					cell.name=itemCell.name+"_"+i+"_"+item.name;
					
 					cell.transform.parent = table.transform;
					cell.transform.localScale= new Vector3(1,1,1);
					cell.transform.position = new Vector3(cell.transform.position.x,cell.transform.position.y,0);
					EquipTableItemCell logic = cell.GetComponent<EquipTableItemCell>();
					logic.item=item;
					logic.equipAction = OnEquipGrenade;
					logic.manager = this;
					logic.updateData();
				}
		}
		
		if(slotName == "bulletProofSlot"){
			clearTable();
			for(int i = 0; i < bulletProofList.Length ; i++){
				WeaponConfiguration.ShopItem item = bulletProofList[i];
				
					// Bullet proof and glove lists both use the characterCell prefab, whose cells
					// route back to the character buy and equip methods.
					GameObject cell = Instantiate(characterCell) as GameObject;
 					cell.transform.parent = table.transform;
					cell.transform.localScale= new Vector3(1,1,1);
					cell.transform.position = new Vector3(cell.transform.position.x,cell.transform.position.y,0);
					EquipCharacterCell  logic = cell.GetComponent<EquipCharacterCell>();
					logic.characterItem=item;
					logic.manager = this;
					logic.updateData();
			}
			lastForceSlotName = slotName;
		}

		if(slotName == "gloveSlot"){
			clearTable();
			for(int i = 0; i < gloveList.Length ; i++){
				WeaponConfiguration.ShopItem item = gloveList[i];
				
					GameObject cell = Instantiate(characterCell) as GameObject;
 					cell.transform.parent = table.transform;
					cell.transform.localScale= new Vector3(1,1,1);
					cell.transform.position = new Vector3(cell.transform.position.x,cell.transform.position.y,0);
					EquipCharacterCell  logic = cell.GetComponent<EquipCharacterCell>();
					logic.characterItem=item;
					logic.manager = this;
					logic.updateData();
			}
			lastForceSlotName = slotName;
		}

		if(slotName == "goldenClipSlot"){
			clearTable();
			// Golden clip and golden bullet are single items, so the table holds just one cell.
			WeaponConfiguration.ShopItem item = GameSetting.GetInstance().weaponConfiguration.goldenClip;
					GameObject cell = Instantiate(characterCell) as GameObject;
 					cell.transform.parent = table.transform;
					cell.transform.localScale= new Vector3(1,1,1);
					cell.transform.position = new Vector3(cell.transform.position.x,cell.transform.position.y,0);
					EquipCharacterCell  logic = cell.GetComponent<EquipCharacterCell>();
					logic.characterItem=item;
					logic.manager = this;
					logic.updateData();
			lastForceSlotName = slotName;
		}
		if(slotName == "goldenBulletSlot"){
			clearTable();
			WeaponConfiguration.ShopItem item = GameSetting.GetInstance().weaponConfiguration.goldenBullet;
					GameObject cell = Instantiate(characterCell) as GameObject;
 					cell.transform.parent = table.transform;
					cell.transform.localScale= new Vector3(1,1,1);
					cell.transform.position = new Vector3(cell.transform.position.x,cell.transform.position.y,0);
					EquipCharacterCell  logic = cell.GetComponent<EquipCharacterCell>();
					logic.characterItem=item;
					logic.manager = this;
					logic.updateData();
			lastForceSlotName = slotName;
		}
		// After a rebuild the panel is refreshed, a running SpringPanel is disabled so it stops
		// moving the panel, and the clip range and panel position are set to fixed values so each
		// new list starts from the same scroll place. Reposition then lays out the cells and the
		// scrollbar is synced.
		if(rebuildTable){
			((UIPanel)table.transform.parent.gameObject.GetComponent(typeof(UIPanel))).Refresh();
			if(panel.gameObject.GetComponent<SpringPanel>() != null){
				panel.gameObject.GetComponent<SpringPanel>().enabled=false;
			}
			
			Vector4 clip = panel.clipRange;
			clip.y =-165.6237f;
			panel.clipRange=clip;

			Vector3 pos = panel.transform.localPosition;
			pos.y=135.3770f;
			panel.transform.localPosition=pos;

			table.repositionNow = true;
			table.Reposition();
			scrollBar.ForceUpdate();
		}
		
		Debug.Log("update force:"+lastForceSlotName +" "+slotName + " " +rebuildTable);
		// The highlight moves only when the slot was accepted: the old slot gets equip_frame and
		// the given object gets equip_frame_selected. The parameter named gameObject hides the
		// component's own gameObject here.
		if(lastForceSlotName == slotName){
			if(forceGameObject != null){
			UISprite sprite = forceGameObject.GetComponent<UISprite>();
			sprite.spriteName="equip_frame";
			}
			if(gameObject!=null){
				forceGameObject=gameObject;
				UISprite sprite = forceGameObject.GetComponent<UISprite>();
				sprite.spriteName="equip_frame_selected";
			}
		}
	}
	
	/// <summary>
	/// Sends updateData to each current table cell, then refreshes the top bar and the item and
	/// grenade sprites; weapon and character slot sprites are redrawn by their own methods.
	/// </summary>
	public void UpdateDataInTable(){
		foreach(Transform t in table.transform){
			t.gameObject.SendMessage("updateData");
		}
		topBar.SendMessage("updateUserInfo");
		updateItemSprites();
		updateGrenadeSprites();
	}	
	
	public void OnEquipWeapon(UserWeapon weapon){
		// The focused slot picks the target. With any other slot focused nothing is stored, yet
		// sprites and table are still refreshed.
		if(lastForceSlotName == "mainWeaponSlot"){
			GameSetting.GetInstance().mainWeapon=weapon;
		}else if(lastForceSlotName == "secondWeaponSlot"){
			GameSetting.GetInstance().secondWeapon=weapon;
		}
		resetWeaponSlotSprite();
		UpdateDataInTable();
	}
	
	/// <summary>
	/// Shows the equipped weapon's name as the sprite, or "empty" when none is set.
	/// </summary>
	void resetWeaponSlotSprite(){
		UserWeapon weaponMain = GameSetting.GetInstance().mainWeapon;
		UserWeapon weaponSecond = GameSetting.GetInstance().secondWeapon;
		if(weaponMain !=null){
			mainWeaponSprite.spriteName=weaponMain.name;
			mainWeaponSprite.gameObject.SetActive(true);
		}else{
			mainWeaponSprite.gameObject.SetActive(true);
			mainWeaponSprite.spriteName="empty";
		}
		if(weaponSecond !=null){
			secondWeaponSprite.spriteName=weaponSecond.name;
			secondWeaponSprite.gameObject.SetActive(true);
		}else{
			secondWeaponSprite.gameObject.SetActive(true);
			secondWeaponSprite.spriteName="empty";
			// An empty second slot shows "lock" while rightWeapon's unlockState is 0 or below;
			// after unlocking, the next call shows "empty".
			if(!(GameSetting.GetInstance().playerConfiguration.rightWeapon.unlockState >0)){
				if(secondWeaponSprite.spriteName != "lock"){
					secondWeaponSprite.spriteName="lock";
				}
			}
		}
	}
	
	public void OnBuyItems(WeaponConfiguration.ShopItem item){
		Debug.Log("OnBuyItems");
		// The item confirm gets the item and this GameObject, and updateData fills it before it is
		// shown.
		Transform confirm = Instantiate(itemBuyConfirm,new Vector3(0,0,0),Quaternion.identity) as Transform;
		confirm.gameObject.name=itemBuyConfirm.gameObject.name+"_C";
		confirm.parent = CameraObject;
		confirm.localScale = new Vector3(1,1,1);
		confirm.localPosition=new Vector3(0,0,-100);
		confirm.gameObject.GetComponent<ShopItemBuyConfirm>().item=item;
		confirm.gameObject.GetComponent<ShopItemBuyConfirm>().updateGameObject=this.gameObject;
		confirm.gameObject.GetComponent<ShopItemBuyConfirm>().updateData();
		
		// The table is refreshed right away, while the confirm is still open.
		UpdateDataInTable();
		
		Debug.LogWarning(item.name);
		Debug.LogWarning(item.altasName);
		Debug.LogWarning(item.id);
		Debug.LogWarning(item.description);
		
	}
	public void OnEquipItem(WeaponConfiguration.ShopItem item){
		// Equipping an item needs an item slot in focus; with any other slot it logs an error and
		// stores nothing.
		if(!lastForceSlotName.StartsWith("item")){
			Debug.LogError("force slot check eror");
			return;
		}
		Debug.Log("lastForceSlotName:"+lastForceSlotName);
		// Same parse as SetForceSlot: "item2Slot" gives index 1, passed to GameSetting.equipItem.
		int index = int.Parse(lastForceSlotName.Substring(4,1)) -1;
		Debug.Log("OnEquipItem:"+index);
		GameSetting.GetInstance().equipItem(item,index);
		UpdateDataInTable();
	}
	public WeaponConfiguration.ShopItem currentForceItemSlotShopItem(){
		// Returns the shop item now in the focused item or grenade slot, or null for other slots
		// or when the stored id matches no known item.
		WeaponConfiguration.ShopItem item = null;
		if( lastForceSlotName.StartsWith("item")){
			int index = int.Parse(lastForceSlotName.Substring(4,1)) -1;
			PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.itemSlots[index];
			// The id is compared against each of the four item types in turn; with no match item
			// stays null.
			if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id){
				item = GameSetting.GetInstance().weaponConfiguration.headLargen;
			}
			if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id){
				item = GameSetting.GetInstance().weaponConfiguration.healthRecover;
			} 
			if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id){
				item = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
			} 
			if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id){
				item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
			} 
		}
		
		// Grenade ids are checked in an else-if chain; an empty or unknown id leaves item null.
		if(lastForceSlotName == "grenadeSlot"){
			PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.grenade;
			if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id){
				item = GameSetting.GetInstance().weaponConfiguration.normalGrenade;
			}else if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id){
				item = GameSetting.GetInstance().weaponConfiguration.highGrenade;
			}else if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id){
				item = GameSetting.GetInstance().weaponConfiguration.burnGrenade;
			}
		}
		Debug.Log("lastForceSlotName:"+lastForceSlotName);
		return item;
	}
	
	public void updateItemSprites(){
		// items and itemsNumController are indexed by the same i as itemSlots, so both arrays need
		// at least as many entries as there are slots.
		for(int i = 0 ;  i < GameSetting.GetInstance().playerConfiguration.itemSlots.Length; i++){
			PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.itemSlots[i];
			if(slot != null){
				WeaponConfiguration.ShopItem item = null;
				if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.headLargen.id){
					item = GameSetting.GetInstance().weaponConfiguration.headLargen;
				}
				if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.healthRecover.id){
					item = GameSetting.GetInstance().weaponConfiguration.healthRecover;
				} 
				if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.timeFreeze.id){
					item = GameSetting.GetInstance().weaponConfiguration.timeFreeze;
				} 
				if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id){
					item = GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
				} 
				if(item !=null){
					items[i].gameObject.SetActive(true);
					if(items[i].spriteName != item.altasName ){
						items[i].spriteName = item.altasName;
					}
				}
				// The lock check runs after the item check, so a locked slot shows "lock" even if
				// it holds an item.
				if(slot.unlockState <= 0){
					items[i].gameObject.SetActive(true);
					if(items[i].spriteName != "lock" ){
						items[i].spriteName = "lock";
					}
				}else if(item == null){
					items[i].gameObject.SetActive(true);
					items[i].spriteName = "empty";
				}
				Debug.Log("slot.unlockState:"+slot.unlockState);
				// -1 is passed for an empty slot; otherwise the count comes from getPackItemNum
				// for that item's id.
				if(item ==null){
					itemsNumController[i].setNum(-1);
				}else{
					itemsNumController[i].setNum(GameSetting.GetInstance().getPackItemNum(item.id));
				}
			}
		}
		
		topBar.SendMessage("updateUserInfo");
	}
	public void updateGrenadeSprites(){
		PlayerConfiguration.EquipSlot slot = GameSetting.GetInstance().playerConfiguration.grenade;
		// The equipped grenade id chooses the sprite and the count; an unknown id shows "empty"
		// with -1.
		if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.normalGrenade.id){
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName= GameSetting.GetInstance().weaponConfiguration.normalGrenade.altasName;
		}else if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.highGrenade.id){
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName= GameSetting.GetInstance().weaponConfiguration.highGrenade.altasName;
		}else if(slot.itemId == GameSetting.GetInstance().weaponConfiguration.burnGrenade.id){
			greneradeNumController.setNum(GameSetting.GetInstance().getPackItemNum(slot.itemId));
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName= GameSetting.GetInstance().weaponConfiguration.burnGrenade.altasName;
		}else{
			greneradeNumController.setNum(-1);
			grenadeSprite.gameObject.SetActive(true);
			grenadeSprite.spriteName= "empty";
		}
		topBar.SendMessage("updateUserInfo");
	}
	public void OnEquipGrenade(WeaponConfiguration.ShopItem item){
		GameSetting.GetInstance().equipGrenade(item);
		updateGrenadeSprites();
		UpdateDataInTable();
	}
	
	public void updateCharacterSprites(){
		// Bullet proof and glove are looked up by id; a null result shows "empty".
		WeaponConfiguration.BulletProof bp = GameSetting.GetInstance().bulletProofWithId(GameSetting.GetInstance().playerConfiguration.bulletProof.itemId);
		if(bp != null){
			bulletProofSprite.gameObject.SetActive(true);
			bulletProofSprite.spriteName = bp.altasName;
		}else{
			bulletProofSprite.gameObject.SetActive(true);
			bulletProofSprite.spriteName = "empty";
		}
		WeaponConfiguration.Glove g = GameSetting.GetInstance().gloveWithId(GameSetting.GetInstance().playerConfiguration.glove.itemId);
		if(g != null){
			gloveSprite.gameObject.SetActive(true);
			gloveSprite.spriteName = g.altasName;
		}else{
			gloveSprite.gameObject.SetActive(true);
			gloveSprite.spriteName = "empty";
		}
		// Golden clip and bullet count as equipped when itemId is non-empty; itemId must not be
		// null because its Length is read.
		if(GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0){
			goldenClipSprite.gameObject.SetActive(true);
			goldenClipSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.goldenClip.altasName;
		}else{
			goldenClipSprite.gameObject.SetActive(true);
			goldenClipSprite.spriteName = "empty";
		}
		if(GameSetting.GetInstance().playerConfiguration.goldenBullet.itemId.Length > 0){
			goldenBulletSprite.gameObject.SetActive(true);
			goldenBulletSprite.spriteName = GameSetting.GetInstance().weaponConfiguration.goldenBullet.altasName;
		}else{
			goldenBulletSprite.gameObject.SetActive(true);
			goldenBulletSprite.spriteName = "empty";
		}
		topBar.SendMessage("updateUserInfo");
		
	}
	public void OnBuyCharacter(WeaponConfiguration.ShopItem item){
		Debug.Log("OnBuyCharacter");
		// The character confirm is placed at z -5, gets the item and this GameObject, and then the
		// top bar and table are refreshed at once.
		Transform confirm = Instantiate(characterBuyConfirm,new Vector3(0,0,0),Quaternion.identity) as Transform;
		confirm.parent = CameraObject;
		confirm.localScale = new Vector3(1,1,1);
		confirm.localPosition=new Vector3(0,0,-5);
		confirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().item=item;
		confirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateGameObject=this.gameObject;
		confirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateData();
		topBar.SendMessage("updateUserInfo");
		UpdateDataInTable();
	}
	
	public void OnEquipCharacter(WeaponConfiguration.ShopItem item){
		// GameSetting stores the choice, then character sprites, top bar and table are redrawn.
		GameSetting.GetInstance().equipCharacter(item);
		updateCharacterSprites();
		topBar.SendMessage("updateUserInfo");
		UpdateDataInTable();
	}
	
	public void ShowCompare(UserWeapon weapon){
		UserWeapon left = null;
		// The left side is the main weapon only when the main slot is focused; every other focus
		// compares against the second weapon.
		if(lastForceSlotName == "mainWeaponSlot"){
			left = GameSetting.GetInstance().mainWeapon;
		}else{
			left = GameSetting.GetInstance().secondWeapon;
		}
		GameObject compare = Instantiate(compareGameObject) as GameObject;
		compare.transform.parent=CameraObject;
		compare.transform.localScale = new Vector3(1,1,1);
		compare.transform.localPosition = new Vector3(0,0,-3);
		compare.GetComponent<EquipWeaponCompareManager>().leftWeapon=left;
		compare.GetComponent<EquipWeaponCompareManager>().rightWeapon=weapon;
		compare.GetComponent<EquipWeaponCompareManager>().UpdateData();
	}
	
	public void ShowLuckOfMoney(Resource r){
		// The popup gets this GameObject as pushNotificationObject along with the resource, then
		// fills itself in updateData.
		GameObject popup = Instantiate(luckOfMoneyGameObject) as GameObject;
		popup.transform.parent = CameraObject;
		popup.transform.localPosition = new Vector3(0,0,-10);
		popup.transform.localScale = new Vector3(1,1,1);
		
		popup.GetComponent<LuckOfMoneyController>().pushNotificationObject=gameObject;
		popup.GetComponent<LuckOfMoneyController>().resource=r;
		popup.GetComponent<LuckOfMoneyController>().updateData();
		
	}
	public void OnPushToBankLuckOfMoney(){
		// The shop scene is loaded with "bank" in transmitObject; this path loads asynchronously
		// while the cash path below loads with loadLevel.
		LevelController.GetInstance().transmitObject="bank";
		LevelController.GetInstance().loadLevelAsync("shop");
		topBar.GetComponent<TopBarLogic>().showLoading(true);
	}
	public void OnPushToBankLuckOfMoneyCash(){
		LevelController.GetInstance().transmitObject="bank_cash";
		LevelController.GetInstance().loadLevel("shop");
		topBar.GetComponent<TopBarLogic>().showLoading(true);
	}

	/// <summary>
	/// index comes from UnlockItemConfirm. Values from 0 up are item slots; the -1 from the weapon
	/// slot redraws the weapon sprites and focuses the second weapon slot.
	/// </summary>
	public void updateUnlockItemSlotForce(int index){
		// Builds the slot name in the "item<n>Slot" form that SetForceSlot parses: index 2 gives
		// "item3Slot". Since the name differs from lastForceSlotName after a refused focus, the
		// call is not skipped.
		if(index >= 0 ){
			SetForceSlot(itemSlots[index],"item"+(index+1) +"Slot");
		}else{
			// The weapon sprites are redrawn first so the second slot drops "lock" before it takes
			// focus.
			resetWeaponSlotSprite();
			SetForceSlot(secondWeaponSlot,"secondWeaponSlot");
		}
	}
	
	public void tryEquipAutomatic(WeaponConfiguration.ShopItem item){
		// GameSetting decides whether to equip; unlike OnEquipCharacter the table is not refreshed
		// here.
		GameSetting.GetInstance().tryEquipCharacter(item);
		updateCharacterSprites();
		topBar.SendMessage("updateUserInfo");
	}

	public void OnProfile(){
		LevelController.GetInstance().loadLevelAsync("profile");
		topBar.GetComponent<TopBarLogic>().showLoading(true);
	}
	
	public void OnShop(){
		LevelController.GetInstance().loadLevelAsync("shop");
		topBar.GetComponent<TopBarLogic>().showLoading(true);
	}
	
	public void OnEquipManager(){
		LevelController.GetInstance().loadLevelAsync("GamePanel");
		topBar.GetComponent<TopBarLogic>().showLoading(true);
	}
	public void OnWeaponManager(){
		LevelController.GetInstance().loadLevelAsync("weapon");
		topBar.GetComponent<TopBarLogic>().showLoading(true);
	}

	void ShowGiftPopup(){
		// The gift popup is only toggled active; OnClickBigGiftBtn opens it after storing the
		// chosen weapon.
		giftPopup.SetActive(true);
	}
	public void OnClickGiftPopupClose(){
		giftPopup.SetActive(false);
	}
	public void OnClickGiftPopupSure(){		
		TopBarLogic topBarLogic= topBar.GetComponent<TopBarLogic>();
		if(topBarLogic != null){
			topBarLogic.showLoading(true);
		}
		// The loading indicator stays up until one of the two callbacks runs.
		PaymentTool.PurchaseProduct(12,string.Empty,delegate(string str){
			// currentSelectedWeapon must have been set by OnClickBigGiftBtn before this callback
			// runs.
			currentSelectedWeapon.FreeBuy();
			GameSetting.GetInstance().addGold(50);
			GameSetting.GetInstance().addCash(10000);
			
			// Writes 5 under the "watchAdGetSinperGun" key in PlayerPrefs.
			PlayerPrefs.SetInt("watchAdGetSinperGun",5);
			UpdateDataInTable();
			OnClickGiftPopupClose();
			if(topBarLogic != null){
				topBarLogic.showLoading(false);
				// The names and counts shown must stay in step with the grants above: weapon 1,
				// gold 50, cash 10000.
				topBarLogic.ShowGetItem(new List<string> { currentSelectedWeapon.name,"gold","cash" } ,new List<int> { 1,50,10000 });
			}
			
		},delegate{
			// On failure only the loading indicator is hidden; the popup stays open and nothing is
			// granted.
			if(topBarLogic != null){
				topBarLogic.showLoading(false);
			}
		});
	}
	public void OnClickBigGiftBtn(UserWeapon weapon){
		// Stores the weapon first, since the purchase callback reads it once the popup is
		// confirmed.
		currentSelectedWeapon = weapon;
		ShowGiftPopup();
	}
	
}
