/*
 * Popup shown when the player lacks gold or game cash. The caller sets resource and calls
 * updateData, where a positive gold amount selects the gold message and otherwise cash. Confirm
 * hands off to the bank through pushNotificationObject, and the free-gold button opens the offer
 * popup of whichever scene is loaded before closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuckOfMoneyController : MonoBehaviour {
	public Resource resource;
	public GameObject pushNotificationObject;

	public AudioClip clip;
	
	
	public UISprite cashSign;

	public UILabel word;
	public UILabel numLabel;
	
	static Dictionary<string,int>tb = null;

	void Start () {
		// The sound plays once as the popup appears.
		NGUITools.PlaySound(clip,1f, 1.0f);
	}
	
	
	public void updateData()
	{	
		// Gold wins when both are set: gold 5 with cash 100 shows 5 and the gold icon.
		if(resource.gold>0)
		{
			numLabel.text = resource.gold.ToString();
			cashSign.spriteName = "gold";
			word.text = "You don't have enough gold!";	
			
		}else{
			
			numLabel.text = resource.cash.ToString();
			cashSign.spriteName ="cash";
			word.text = "You don't have enough game cash!";	
		}
		
		
	}
	

	
	void Update () {
			if(Input.GetKeyUp(KeyCode.Escape)&&GameSetting.GetInstance().isTutorialsOver)
		{
			OnClose();
		}
	}

	public void OnConfirm()
	{
		// Records LUCKOFMONEY as the bank source before sending, and the gold-versus-cash choice
		// matches the one in updateData.
		GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.LUCKOFMONEY;
		
		if(resource.gold>0)
		{
			pushNotificationObject.SendMessage("OnPushToBankLuckOfMoney");
		}else{
			pushNotificationObject.SendMessage("OnPushToBankLuckOfMoneyCash");
		}
		
		
	
		
		Destroy(gameObject);
	}

	public void OnClose()
	{
		Destroy(gameObject);
	}

	public void OnFreeGold(){
		try{
			Debug.Log("saveMoment");
		}catch(System.Exception e)
		{
			Debug.Log(e);
		}
		// Each known scene has its own manager holding the popup and its parent, found with
		// FindObjectOfType; any other scene name shows nothing, and the popup closes either way.
		switch(Application.loadedLevelName)
		{
		case "GamePanel":			
			GameEntry main = FindObjectOfType<GameEntry>();
			MyTool.ShowPopupWindow(main.PopupWindowObject,main.specialOffParent);
			break;
		case "Equip":
			EquipManagerLogic equipMgr = FindObjectOfType<EquipManagerLogic>();
			MyTool.ShowPopupWindow(equipMgr.PopupWindowObject,equipMgr.CameraObject);
			break;
		case "profile":
			ProfileManager profile = FindObjectOfType<ProfileManager>();
			MyTool.ShowPopupWindow(profile.PopupWindowObject,profile.CameraObject);

			break;
		case "shop":
			ShopManagerLogic shopMgr = FindObjectOfType<ShopManagerLogic>();
			MyTool.ShowPopupWindow(shopMgr.PopupWindowObject,shopMgr.CameraObject);

			break;
		
		case "weapon":
			WeaponManagerLogic weaponMgr = FindObjectOfType<WeaponManagerLogic>();
			MyTool.ShowPopupWindow(weaponMgr.PopupWindowObject,weaponMgr.popupParent);

			break;
		case "spinner":
			SpinnerManager spinner = FindObjectOfType<SpinnerManager>();
			MyTool.ShowPopupWindow(spinner.PopupWindowObject,spinner.topBar.transform);

			break;
		}
		OnClose();
	}
	
}
