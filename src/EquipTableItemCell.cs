/*
 * One item or grenade row of the loadout table. The same cell serves both tables: equipping goes
 * through equipAction, which the manager points at its item-slot or grenade-slot handler. Buying
 * opens the manager's item buy confirm.
 */
using UnityEngine;
using System;

public class EquipTableItemCell : MonoBehaviour {
	const int defaultBuyNum = 5;

	public EquipManagerLogic manager;
	public WeaponConfiguration.ShopItem item;
	public Action<WeaponConfiguration.ShopItem> equipAction;

	public UISprite itemSprite;
	public UILabel nameLabel;
	public UILabel numLabel;
	public UISprite priceSprite;
	public UILabel priceLabel;
	public GameObject equipBtn;
	public GameObject equipedSign;

	public void updateData(){
		itemSprite.spriteName = item.altasName;
		nameLabel.text = item.name;
		int num = GameSetting.GetInstance().getPackItemNum(item.id);
		numLabel.text = num.ToString();

		// The price is for one buy of defaultBuyNum items, as in the shop.
		if(item.resource.cash > 0){
			priceSprite.spriteName = "cash";
			priceLabel.text = (item.resource*defaultBuyNum).cash.ToString();
		}else{
			priceSprite.spriteName = "gold";
			priceLabel.text = (item.resource*defaultBuyNum).gold.ToString();
		}

		bool equiped = manager.currentForceItemSlotShopItem() == item;
		equipBtn.SetActive(num > 0 && !equiped);
		equipedSign.SetActive(equiped);
	}

	public void OnBuy(){
		manager.OnBuyItems(item);
	}

	public void OnEquip(){
		equipAction(item);
	}
}
