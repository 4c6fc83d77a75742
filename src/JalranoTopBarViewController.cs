/*
 * Shows the event balances in the top bar and handles leaving the screen through the back button,
 * the Escape key and the jump to the shop's bank. Escape goes back only when a hit test shows the
 * back button is the topmost visible control at its own screen spot, so a popup covering it blocks
 * Escape. Both exits show the loading panel before the scene load starts.
 */
using UnityEngine;

public class JalranoTopBarViewController : MonoBehaviour {
    public bool goBack = true;

    public UILabel goldLabel;
    public UILabel hatLabel;
    public UILabel gingerbreadLabel;
    public UILabel snowLabel;
    public UILabel treeLabel;
    public bool isTop;

    public Transform backBtn;

    public GameObject panelLoading;

    void Start () {
            
    }

	void Update () {
        if(Input.GetKeyUp(KeyCode.Escape)){
            if(canGoBack() && GameSetting.GetInstance().isTutorialsOver && goBack){
                OnBack();
            }
        }
    }

    /// <summary>
    /// Converts the button's local position, plus its collider center with y flipped, to screen
    /// pixels using the UIRoot fixed width and manual height. For example, with a fixed width of
    /// 1136, x = -284 lands at a quarter of the screen width. It then raycasts 5 units on this
    /// layer and NGUIPopup, takes the nearest visible hit, and succeeds only if that hit is the
    /// button. A single hit is taken without the visibility check.
    /// </summary>
    public bool canGoBack(){
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        Vector3 backPos = backBtn.localPosition;
        Vector3 colliderCenter = backBtn.GetComponent<BoxCollider>().center;
        backPos = backPos + new Vector3(colliderCenter.x, 0f - colliderCenter.y, 0.0f);
        float posX = (backPos.x / (NGUITools.GetRoot(this.gameObject).GetComponent<UIRoot>().GetFixedWidth()) + 0.5f) * Screen.width;
        float posY = (1.0f - backPos.y / (NGUITools.GetRoot(this.gameObject).GetComponent<UIRoot>().manualHeight)) * Screen.height;

        Ray ray = cam.ScreenPointToRay(new Vector3(posX, posY, 0.0f));
        RaycastHit hit = new RaycastHit();
        RaycastHit[] hits = Physics.RaycastAll(ray, 5.0f, 1 << gameObject.layer | (1 << LayerMask.NameToLayer("NGUIPopup")));
        if (hits.Length > 1) {
            System.Array.Sort(hits, delegate (RaycastHit r1, RaycastHit r2) {
                return r1.distance.CompareTo(r2.distance);
            });
            for (int i = 0, imax = hits.Length; i < imax; i++) {
                if (UICamera.IsVisible(ref hits[i])) {
                    hit = hits[i];
                    break;
                }
            }
        }
        else if (hits.Length == 1) {
            hit = hits[0];
        }

        if (hit.collider != null && hit.collider.transform.gameObject == backBtn.gameObject) {
            return true;
        }
        return false;
    }

	public void OnBack(){
        panelLoading.SetActive(true);
        LevelController.GetInstance().backLastLevel();
	}

    public void updateUserInfo() {
        this.goldLabel.text = "" + GameSetting.GetInstance().playerConfiguration.resource.gold;
        this.hatLabel.text = "" + GameSetting.GetInstance().playerConfiguration.jalranoResource.hat;
        this.gingerbreadLabel.text = "" + GameSetting.GetInstance().playerConfiguration.jalranoResource.gingerbread;
        this.snowLabel.text = "" + GameSetting.GetInstance().playerConfiguration.jalranoResource.snow;
        this.treeLabel.text = "" + GameSetting.GetInstance().playerConfiguration.jalranoResource.tree;
    }

    /// <summary>
    /// bankSource records that the bank was opened from the top bar before the shop scene loads.
    /// </summary>
    public void OnPushToBank() {
        GameSetting.GetInstance().bankSource = GameSetting.BANK_SOURCE.TOPBAR;
        LevelController.GetInstance().transmitObject = "bank";
        LevelController.GetInstance().loadLevelAsync("shop");
        showLoading();
    }

    public void showLoading() {
        panelLoading.SetActive(true);
    }

}
