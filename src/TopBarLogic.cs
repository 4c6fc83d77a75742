/*
 * Runs the top bar. It shows level, gold and cash from the player configuration and refreshes the
 * experience bar. It leaves the scene through the back button or Escape, opens the bank, the
 * settings panel, a per-scene free gold popup and prize popups. Escape calls OnBack only when
 * goBack is set, tutorials are over, and a ray cast at the back button's screen position reaches
 * the button first, so a popup covering the button blocks the key.
 */
using System.Collections.Generic;
using UnityEngine;

public class TopBarLogic : MonoBehaviour {
    public UILabel levelLabel;
    public UILabel goldLabel;
    public UILabel cashLabel;
	public TopBarExperienceBar topBarExperienceBar;
    
    public GameObject panelLoading;

    public GameObject panelSetting;
    
    public bool goBack = true;
    
    public bool isTop;
    
    public Transform backBtn;
	// Use this for initialization
	void Start () {
        updateUserInfo();
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyUp(KeyCode.Escape) && canGoBack() && GameSetting.GetInstance().isTutorialsOver && goBack)
        {
            OnBack();
        }
	}
    
    public bool canGoBack()
    {
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        
        // Takes the button's local position offset by its box collider center, with the center's y
        // negated.
        Vector3 backCenter = backBtn.localPosition + new Vector3(backBtn.GetComponent<BoxCollider>().center.x,-backBtn.GetComponent<BoxCollider>().center.y,0);
        
		// Maps UI units to pixels with x 0 at the screen center; with a fixed width of 960, x 240
		// gives (0.25 + 0.5) times the screen width.
		float x = (backCenter.x / NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().GetFixedWidth() + 0.5f) * Screen.width;
		// Here y 0 maps to the full screen height; with manualHeight 640, y 160 gives (1 - 0.25),
		// or three quarters of the screen height.
		float y = (1 - backCenter.y / NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().manualHeight) * Screen.height;

		Ray ray = cam.ScreenPointToRay(new Vector3(x,  y, 0));
        
        RaycastHit hit = new RaycastHit();
        // The ray is 5 units long and hits only this object's layer and the NGUIPopup layer, so a
        // popup collider can be hit before the button.
        RaycastHit[] hitArr = Physics.RaycastAll(ray,5,(1<<gameObject.layer | 1<<LayerMask.NameToLayer("NGUIPopup")));
        // With several hits, they are sorted nearest first and the first one UICamera reports
        // visible is kept; if none is visible, hit keeps no collider and the method returns false.
        if (hitArr.Length > 1)
        {
            System.Array.Sort(hitArr, (RaycastHit r1, RaycastHit r2) => { return r1.distance.CompareTo(r2.distance); });
            for (int i = 0, imax = hitArr.Length; i < imax; ++i)
            {
                if (!UICamera.IsVisible(ref hitArr[i])) continue;
                hit = hitArr[i];
                break;
            }
        }
        else if (hitArr.Length == 1)
        {
            // A single hit is used without the visibility check.
            hit = hitArr[0];
        }

        if (hit.collider != null && hit.collider.transform.gameObject == backBtn.gameObject)
        {
            return true;
        }else{
            return false;
        }
    }
    
    /// <summary>
    /// Shows the loading panel, then asks LevelController to go back a level.
    /// </summary>
    public void OnBack(){
        panelLoading.SetActive(true);
        LevelController.GetInstance().backLastLevel();
    }
	
	public float GetExperienceRate(){
		return GameSetting.GetInstance().playerConfiguration.GetLevelRate();
	}
    
    public void updateUserInfo(){
        levelLabel.text = "Lv." + GameSetting.GetInstance().playerConfiguration.GetLevel().ToString();
        goldLabel.text = GameSetting.GetInstance().playerConfiguration.resource.gold.ToString();
        cashLabel.text = GameSetting.GetInstance().playerConfiguration.resource.cash.ToString();
		
		topBarExperienceBar.updateData();
    }
    
    /// <summary>
    /// Records the top bar as the bank source and sets LevelController's transmitObject to "bank".
    /// It then loads the shop scene asynchronously and shows the loading panel.
    /// </summary>
    public void OnPushToBank(){
        GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.TOPBAR;
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevelAsync("shop");
        showLoading();
    }
    
    public void showLoading(bool isActive = true){
        panelLoading.SetActive(isActive);
    }

    public void ShowPanelSetting()
    {
        // Each call creates a new settings panel as a child of the top bar, at unit scale and z
        // -150.
        GameObject settingPanel = GameObject.Instantiate(panelSetting) as GameObject;
        settingPanel.transform.parent = this.transform;
        settingPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        settingPanel.transform.localPosition = new Vector3(0, 0, -150);
    }
    
    public void OnFreeGold()
    {
        // Chooses the popup and its parent by the loaded scene name; any scene not listed opens
        // nothing.
        switch (Application.loadedLevelName)
        {
            case "GamePanel":
                GameEntry gamePanelUI = FindObjectOfType(typeof(GameEntry)) as GameEntry;
                MyTool.ShowPopupWindow(gamePanelUI.PopupWindowObject, gamePanelUI.specialOffParent);
                break;
            case "Equip":
                EquipManagerLogic gearPanelUI = FindObjectOfType(typeof(EquipManagerLogic)) as EquipManagerLogic;
                MyTool.ShowPopupWindow(gearPanelUI.PopupWindowObject, gearPanelUI.CameraObject);
                break;
            case "profile":
                ProfileManager profilePanelUI = FindObjectOfType(typeof(ProfileManager)) as ProfileManager;
                MyTool.ShowPopupWindow(profilePanelUI.PopupWindowObject, profilePanelUI.CameraObject);
                break;
            case "shop":
                ShopManagerLogic shopPanelUI = FindObjectOfType(typeof(ShopManagerLogic)) as ShopManagerLogic;
                MyTool.ShowPopupWindow(shopPanelUI.PopupWindowObject, shopPanelUI.CameraObject);
                break;
            case "weapon":
                WeaponManagerLogic weaponPanelUI = FindObjectOfType(typeof(WeaponManagerLogic)) as WeaponManagerLogic;
                MyTool.ShowPopupWindow(weaponPanelUI.PopupWindowObject, weaponPanelUI.popupParent);
                break;
            case "spinner":
                SpinnerManager spinnerPanelUI = FindObjectOfType(typeof(SpinnerManager)) as SpinnerManager;
                MyTool.ShowPopupWindow(spinnerPanelUI.PopupWindowObject, spinnerPanelUI.topBar.transform);
                break;
        }
    }

    public void OpenGiftDialog()
    {
    }

    /// <summary>
    /// The Prize2 prefab is loaded from Resources on first use and then reused by both ShowGetItem
    /// overloads.
    /// </summary>
    private GameObject _getItem;

    public void ShowGetItem(string spriteName, int num)
    {
        if (_getItem == null)
        {
            _getItem = Resources.Load<GameObject>("Prize2");
        }
        GameObject prize = GameObject.Instantiate(_getItem) as GameObject;
        // The prize goes under the top bar's parent, not the top bar itself, at z -10 and unit
        // scale.
        prize.transform.parent = this.transform.parent;
        prize.transform.localPosition = new Vector3(0, 0, -10);
        prize.transform.localScale = new Vector3(1f, 1f, 1f);
        prize.GetComponent<ShowItem>().UpdateData(spriteName, num);
    }

    public void ShowGetItem(List<string> spriteNameList, List<int> numList)
    {
        if (_getItem == null)
        {
            _getItem = Resources.Load<GameObject>("Prize2");
        }
        GameObject prize = GameObject.Instantiate(_getItem) as GameObject;
        prize.transform.parent = this.transform.parent;
        prize.transform.localPosition = new Vector3(0, 0, -10);
        prize.transform.localScale = new Vector3(1f, 1f, 1f);
        prize.GetComponent<ShowItem>().UpdateData(spriteNameList, numList);
    }
}
