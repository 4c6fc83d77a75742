/*
 * One armour, glove or golden-item row of the loadout table. Not owned: buy through the manager's
 * character buy confirm. Owned: equip, or the equipped sign when it is already worn.
 */
using UnityEngine;

public class EquipCharacterCell : MonoBehaviour {
	public EquipManagerLogic manager;
	public WeaponConfiguration.ShopItem characterItem;

	public UISprite characterSprite;
	public UILabel nameLabel;
	public UISprite priceSprite;
	public UILabel priceLabel;
	public GameObject buyBtn;
	public GameObject equipBtn;
	public GameObject equipedSign;

	public void updateData(){
		characterSprite.spriteName = characterItem.altasName;
		nameLabel.text = characterItem.name;
		if(characterItem.resource.cash > 0){
			priceSprite.spriteName = "cash";
			priceLabel.text = characterItem.resource.cash.ToString();
		}else{
			priceSprite.spriteName = "gold";
			priceLabel.text = characterItem.resource.gold.ToString();
		}

		PlayerConfiguration p = GameSetting.GetInstance().playerConfiguration;
		bool has = GameSetting.GetInstance().GetPackItem(characterItem.id) != null;
		bool equiped = characterItem.id == p.bulletProof.itemId || characterItem.id == p.glove.itemId
			|| characterItem.id == p.goldenClip.itemId || characterItem.id == p.goldenBullet.itemId;
		buyBtn.SetActive(!has);
		equipBtn.SetActive(has && !equiped);
		equipedSign.SetActive(has && equiped);
	}

	public void OnBuy(){
		manager.OnBuyCharacter(characterItem);
	}

	public void OnEquip(){
		manager.OnEquipCharacter(characterItem);
	}
}
