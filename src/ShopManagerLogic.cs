/*
 * Builds the shop screen's scrolling grid from the weapon configuration and switches it between
 * three tabs: character upgrades, consumable items and available payment packs. Start gathers the
 * lists once. Every tab change goes through updateTable, which destroys the current cells, creates
 * one cell per entry, gives each cell its data and a reference back to this object, then resets
 * the panel's scroll. Cells call back into the OnBuy* methods, which spawn confirmation dialogs
 * under the camera; UpdateDataInTable then refreshes the cells in place along with the top bar.
 * OnLevelWasLoaded and the luck-of-money callbacks can preselect the bank tab and ask it to open
 * five rows down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopManagerLogic:MonoBehaviour
{
	public	TopBarLogic	topBar;
	public	UIGrid		grid;
	public	Transform	characterCell;
	public	Transform	itemCell;
	public	Transform	bankCell;
	public	UIPanel		panel;
	/// <summary>
	/// Tab whose cells are currently in the grid. updateTable and UpdateDataInTable both branch on
	/// it, so set it before calling updateTable.
	/// </summary>
	public	Force		currentForce=Force.CHARACTOR;
	
	private	WeaponConfiguration.ShopItem[]	characterList;
	//武器之外的角色属性
	private	WeaponConfiguration.ShopItem[]	itemList;
	//其余物品
	private WeaponConfiguration.Payment[]	payments;
	
	public	Transform	shopCharacterBuyConfirm;
	public	Transform	shopItemBuyConfirm;
	public	Transform	shopBankBuyConfirm;
	
	public	Transform	camera;
	
	public	UISprite	characterBtnSprite;
	public	UISprite	itemsBtnSprite;
	public	UISprite	bankBtnSprite;
	
	public	GameObject	luckOfMoneyGameObject;
	public	GameObject	firstPurchaseBonusObject;
	
	/// <summary>
	/// Set by a "bank_cash" transfer or by OnPushToBankLuckOfMoneyCash, and cleared by the next
	/// updateTable that builds the bank tab.
	/// </summary>
	private	bool		needToJumpCash=false;

    public Transform CameraObject;
	
	void Start ()
	{
		// One ArrayList is reused for both lists. ToArray copies its contents into a new array, so
		// clearing the list afterwards leaves characterList intact.
		ArrayList	list=new ArrayList();

        list.AddRange(GameSetting.GetInstance().weaponConfiguration.bulletProofs);
        list.AddRange(GameSetting.GetInstance().weaponConfiguration.gloves);
        list.Add(GameSetting.GetInstance().weaponConfiguration.goldenClip);
        list.Add(GameSetting.GetInstance().weaponConfiguration.goldenBullet);

        // The character tab lists all bullet proofs, then all gloves, then the golden clip and the
        // golden bullet, in that order.
        characterList = (WeaponConfiguration.ShopItem[])list.ToArray(typeof(WeaponConfiguration.ShopItem));
		
		list.Clear();
        list.Add(GameSetting.GetInstance().weaponConfiguration.normalGrenade);
        list.Add(GameSetting.GetInstance().weaponConfiguration.highGrenade);
        list.Add(GameSetting.GetInstance().weaponConfiguration.burnGrenade);
        list.Add(GameSetting.GetInstance().weaponConfiguration.healthRecover);
        list.Add(GameSetting.GetInstance().weaponConfiguration.timeFreeze);
        list.Add(GameSetting.GetInstance().weaponConfiguration.headLargen);
        list.Add(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget);
        itemList=(WeaponConfiguration.ShopItem[])list.ToArray(typeof(WeaponConfiguration.ShopItem));
		
		list.Clear();
        payments=GameSetting.GetInstance().weaponConfiguration.payments;
		
		updateTable();

        Screen.showCursor = true;


        // A player whose isRMBPlayer flag is false sees the first-purchase bonus on the first
        // visit while the session flag is set. Clearing the flag sends later visits to the random
        // branch.
        if (GameSetting.GetInstance().notShowFirstPurchaseBonusThisSession && !GameSetting.GetInstance().playerConfiguration.isRMBPlayer)
        {
            firstPurchaseBonusObject.SetActive(true);
            GameSetting.GetInstance().notShowFirstPurchaseBonusThisSession = false;
        }
        else if (!GameSetting.GetInstance().playerConfiguration.isRMBPlayer)
        {
            // Integer Random.Range excludes its upper bound, so this picks 1, 2 or 3 and shows the
            // bonus on about one visit in three.
            if (Random.Range(1, 4) == 1)
            {
                firstPurchaseBonusObject.SetActive(true);
            }
        }

    }
	
	void Update ()
	{
		
	}
	
	public enum Force
	{
		CHARACTOR,
		ITEMS,
		BAMK
	}
	
	/// <summary>
	/// Refreshes the existing cells without rebuilding them, so the grid must have been built for
	/// the current currentForce; each child must carry that tab's cell component. The top bar is
	/// refreshed as well.
	/// </summary>
	public void UpdateDataInTable()
	{
		foreach (Transform t in grid.transform)
		{
			if (currentForce==Force.CHARACTOR)
			{
				ShopCharacterCell cell=t.gameObject.GetComponent<ShopCharacterCell>();
				cell.updateData();
			}
			else if (currentForce==Force.ITEMS)
			{
				ShopItemCell cell=t.gameObject.GetComponent<ShopItemCell>();
				cell.updateData();
			}
			else if (currentForce==Force.BAMK)
			{
				ShopBankItemCell cell=t.gameObject.GetComponent<ShopBankItemCell>();
				cell.updateData();
			}
		}
		
		topBar.SendMessage("updateUserInfo");
	}
	
	private void updateTable()
	{
		Debug.Log("updateTable:"+currentForce);
		// Walking backwards keeps child indices valid during removal. DestroyImmediate removes the
		// children at once, so grid.Reposition below lays out only the new cells, not old ones
		// still waiting to be destroyed.
		for(int i=grid.transform.GetChildCount()-1;i>=0;i--)
		{
			Transform child=grid.transform.GetChild(i);
			GameObject.DestroyImmediate(child.gameObject);
		}
		
		
		if (currentForce==Force.CHARACTOR)
		{
			for (int i=0;i<characterList.Length;i++)
			{
				WeaponConfiguration.ShopItem item=characterList[i];
				
				Transform cell=GameObject.Instantiate(characterCell,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity) as Transform;
				cell.parent=grid.transform;
				cell.localScale=new Vector3(1.0f,1.0f,1.0f);
				cell.gameObject.GetComponent<ShopCharacterCell>().item=item;
				cell.gameObject.GetComponent<ShopCharacterCell>().shopManagerLogic=this;
				cell.gameObject.GetComponent<ShopCharacterCell>().updateData();
			}
			// A sprite ending in "Force" marks the active tab button. Each branch sets all three
			// buttons so the previous tab's highlight is cleared.
			characterBtnSprite.spriteName="characterForce";
			itemsBtnSprite.spriteName="items";
			bankBtnSprite.spriteName="bank";
		}
		else if (currentForce==Force.ITEMS)
		{
			for (int i=0;i<itemList.Length;i++)
			{
				WeaponConfiguration.ShopItem item=itemList[i];
				
				Transform cell=GameObject.Instantiate(itemCell,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity) as Transform;
				cell.parent=grid.transform;
				cell.localScale=new Vector3(1.0f,1.0f,1.0f);
				cell.gameObject.GetComponent<ShopItemCell>().item=item;
				cell.gameObject.GetComponent<ShopItemCell>().shopManagerLogic=this;
				cell.gameObject.GetComponent<ShopItemCell>().updateData();
			}
			characterBtnSprite.spriteName="character";
			itemsBtnSprite.spriteName="itemsForce";
			bankBtnSprite.spriteName="bank";
		}
		else if (currentForce==Force.BAMK)
		{
			for (int i=0;i<payments.Length;i++)
			{
				// Payments with isAvailable false get no cell, so the bank tab can show fewer rows
				// than payments.Length.
				if (payments[i].isAvailable==false)
					continue;
				
				Transform cell=GameObject.Instantiate(bankCell,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity) as Transform;
				cell.parent=grid.transform;
				cell.localScale=new Vector3(1.0f,1.0f,1.0f);
				cell.gameObject.GetComponent<ShopBankItemCell>().payment=payments[i];
				cell.gameObject.GetComponent<ShopBankItemCell>().shopManagerLogic=this;
				cell.gameObject.GetComponent<ShopBankItemCell>().updateData();
			}
			characterBtnSprite.spriteName="character";
			itemsBtnSprite.spriteName="items";
			bankBtnSprite.spriteName="bankForce";
		}
		
		
		grid.Reposition();
		
		// Disabling SpringPanel stops any scroll spring still heading for the previous tab's
		// offset before the position is reset below.
		if (panel.gameObject.GetComponent<SpringPanel>()!=null)
			panel.gameObject.GetComponent<SpringPanel>().enabled=false;
		
		// The scroll is reset by moving the clip offset and the panel position in opposite
		// directions: clip y -30 with panel y 0 shows the top row. For a cash jump with cellHeight
		// 100, clip y becomes -30-500+5 = -525 and panel y becomes 495. Both shift by the same
		// 495, so the content scrolls about five rows down.
		Vector4 clipRange=panel.clipRange;
		clipRange.y=-30;
		Vector3 localPos=panel.transform.localPosition;
		localPos.y=0;
		if (needToJumpCash && currentForce==Force.BAMK)
		{
			clipRange.y=-30-5*grid.cellHeight+5;
			localPos.y+=5*grid.cellHeight-5;
			needToJumpCash=false;
		}
		panel.clipRange=clipRange;
		panel.transform.localPosition=localPos;
	}
	
	/// <summary>
	/// A tab button rebuilds the grid only when the tab actually changes, so repeated clicks keep
	/// the current scroll position.
	/// </summary>
	public void OnCharacter()
	{
		if (currentForce!=Force.CHARACTOR)
		{
			currentForce=Force.CHARACTOR;
			this.updateTable();
		}
	}
	
	public void OnItems()
	{
		if (currentForce!=Force.ITEMS)
		{
			currentForce=Force.ITEMS;
			this.updateTable();
		}
	}
	
	public void OnBank()
	{
		if (currentForce!=Force.BAMK)
		{
			currentForce=Force.BAMK;
			this.updateTable();
		}
	}
	
	
	public void OnBuyCharacter(WeaponConfiguration.ShopItem item)
	{
		Debug.Log("OnBuyCharacter");
		// The dialog is parented to the camera at z -15 so it draws in front of the shop.
		// updateGameObject gives the dialog this object to report back to after a purchase.
		Transform confirm=GameObject.Instantiate(shopCharacterBuyConfirm,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity) as Transform;
		confirm.parent=camera;
		confirm.localScale=new Vector3(1.0f,1.0f,1.0f);
		confirm.localPosition=new Vector3(0.0f,0.0f,-15.0f);
		confirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().item=item;
		confirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateData();
		confirm.gameObject.GetComponent<ShopCharacterBuyConfirm>().updateGameObject=this.gameObject;
	}
	
	public void OnBuyItems(WeaponConfiguration.ShopItem item)
	{
		Debug.Log("OnBuyItems");
		Transform confirm=GameObject.Instantiate(shopItemBuyConfirm,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity) as Transform;
		confirm.parent=camera;
		confirm.localScale=new Vector3(1.0f,1.0f,1.0f);
		confirm.localPosition=new Vector3(0.0f,0.0f,-15.0f);
		confirm.gameObject.GetComponent<ShopItemBuyConfirm>().item=item;
		confirm.gameObject.GetComponent<ShopItemBuyConfirm>().updateGameObject=this.gameObject;
		confirm.gameObject.GetComponent<ShopItemBuyConfirm>().updateData();
	}
	
	void OnLevelWasLoaded()
	{
		// Reads the value passed from the previous scene. Any string starting with "bank" opens
		// the bank tab, and "bank_cash" also requests the five-row jump. Clearing transmitObject
		// makes the request apply only once.
		object transmitted=LevelController.GetInstance().transmitObject;
		if (transmitted!=null)
		{
			string request=transmitted as string;
			if (request.StartsWith("bank"))
			{
				currentForce=Force.BAMK;
			}
			
			if (request=="bank_cash")
			{
				needToJumpCash=true;
				Debug.Log("BANK_CASH");
			}
			
			LevelController.GetInstance().transmitObject=null;
		}
	}
	
	public void ShowLuckOfMoney(Resource r)
	{
		// The popup sits at z -13 and receives this object as pushNotificationObject, so it can
		// notify the shop. The resource r is passed to it before updateData runs.
		GameObject popup=GameObject.Instantiate(luckOfMoneyGameObject) as GameObject;
		popup.transform.parent=camera;
		popup.transform.localPosition=new Vector3(0.0f,0.0f,-13.0f);
		popup.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		popup.GetComponent<LuckOfMoneyController>().pushNotificationObject=this.gameObject;
		popup.GetComponent<LuckOfMoneyController>().resource=r;
		popup.GetComponent<LuckOfMoneyController>().updateData();
	}
	
	public void OnPushToBankLuckOfMoney()
	{
		OnBank();
	}
	
	public void OnPushToBankLuckOfMoneyCash()
	{
		// Setting the flag before OnBank lets the rebuild use it. If the bank tab is already
		// shown, OnBank does not rebuild, and the flag stays set until the next bank build.
		needToJumpCash=true;
		OnBank();
	}

    /// <summary>
    /// Equips the item through GameSetting and refreshes only the top bar; the grid cells are left
    /// as they are.
    /// </summary>
    public void tryEquipAutomatic(WeaponConfiguration.ShopItem item)
    {
        GameSetting.GetInstance().tryEquipCharacter(item);
        topBar.SendMessage("updateUserInfo");
    }

	public void OnBuyBank(WeaponConfiguration.Payment payment)
	{
		Transform confirm=GameObject.Instantiate(shopBankBuyConfirm,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity) as Transform;
		confirm.parent=camera;
		confirm.localScale=new Vector3(1.0f,1.0f,1.0f);
		confirm.localPosition=new Vector3(0.0f,0.0f,-15.0f);
		confirm.gameObject.GetComponent<ShopBankBuyConfirm>().payment=payment;
		confirm.gameObject.GetComponent<ShopBankBuyConfirm>().updateData();
		confirm.gameObject.GetComponent<ShopBankBuyConfirm>().updateGameObject=this.gameObject;
	}
	
	public void OnPaySuccess()
	{
		this.topBar.updateUserInfo();
	}

    public GameObject PopupWindowObject;

    /// <summary>
    /// Starts restoring earlier store purchases and registers a callback that receives each
    /// restored product id as a string. The id is compared with MyTool.PayId entries and the
    /// matching content is granted again; ids that match none are ignored.
    /// </summary>
    public void RestoreCompletedTransactions()
    {
        Debug.Log("RestoreCompletedTransactions");
        SwiftSDK.doRestore();

        AdPayCallback.Instance.SetCallback((string str) =>
        {
            string[] PayID = MyTool.PayId;

            if (str.Equals(PayID[12]))
            {
                //恢复购物
                GameSetting.GetInstance().weapons[3].FreeBuy();
                PlayerPrefs.SetInt("watchAdGetSinperGun", 5);
            }
            else if (str.Equals(PayID[13]))
            {
                //恢复冒险家礼包

                GameSetting.GetInstance().rewardItems(
                    new WeaponConfiguration.ShopItem
                    {
                        altasName = "normalGrenade",
                        name = "Grenade",
                        id = "700001",
                        description = "id700001",
                    }, 10);

                GameSetting.GetInstance().rewardItems(
                    new WeaponConfiguration.ShopItem
                    {
                        altasName = "healthRecover",
                        name = "Med Kit",
                        id = "800001",
                        description = "id800001"
                    }, 10);

                // Refreshes the cells so the restored grenade and med kit counts show at once; the
                // other branches do not refresh the grid.
                UpdateDataInTable();
            }
            else if (str.Equals(PayID[14]))
            {
                //恢复终极礼包
                GameSetting.GetInstance().weapons[5].FreeBuy();
            }
        }, null);
    }
}
