/*
 * Shows the reward popup for a best wave. updateData reads the public wave, resource and exp
 * fields, sets the title, and clones originalItem under itemParent for each positive cash, gold
 * and experience amount. It then has UIGridMid lay the clones out. Closing by button or Escape
 * tells the endless UI manager through OnBestWaveClose and then destroys the popup.
 */
using UnityEngine;

public class EndlessSniperBestWaveViewController : MonoBehaviour {

    public EndlessSniperUIManager endlessSniperUIManager;
    public UILabel titleLabel;
    public Resource resource;
    public int exp;
    public int wave = 0;
    public GameObject originalItem;
    public Transform itemParent;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    if( Input.GetKeyUp(KeyCode.Escape))
        {
            this.OnClose();
        }
	}

    public void updateData()
    {
        titleLabel.text = this.wave.ToString() + " wave reward";
        if (resource.cash > 0)
        {
            // Each clone is reparented first, then its scale and position are reset, so it starts
            // at unit scale at the parent's origin before the grid places it.
            GameObject it = Instantiate(originalItem) as GameObject;
            it.transform.parent = itemParent;
            it.transform.localScale = new Vector3(1, 1, 1);
            it.transform.localPosition = new Vector3(0, 0, 0);
            it.GetComponent<LevelupItemController>().itemSprite.spriteName = "cash5";
            it.GetComponent<LevelupItemController>().numLabel.text = "x" + resource.cash;
        }

        if (resource.gold > 0)
        {
            GameObject it = Instantiate(originalItem) as GameObject;
            it.transform.parent = itemParent;
            it.transform.localScale = new Vector3(1, 1, 1);
            it.transform.localPosition = new Vector3(0, 0, 0);
            it.GetComponent<LevelupItemController>().itemSprite.spriteName = "gold5";
            it.GetComponent<LevelupItemController>().numLabel.text = "x" + resource.gold;
        }
        if (exp > 0)
        {
            GameObject it = Instantiate(originalItem) as GameObject;
            it.transform.parent = itemParent;
            it.transform.localScale = new Vector3(1, 1, 1);
            it.transform.localPosition = new Vector3(0, 0, 0);
            it.GetComponent<LevelupItemController>().itemSprite.spriteName = "xp_big";
            it.GetComponent<LevelupItemController>().numLabel.text = "x" + exp;
            // The experience icon turns off ScaleToFitBound and takes the sprite's pixel size
            // instead of being fitted to the slot.
            it.GetComponent<LevelupItemController>().itemSprite.gameObject.GetComponent<ScaleToFitBound>().enabled = false;
            it.GetComponent<LevelupItemController>().itemSprite.MakePixelPerfect();
        }
        // Items are placed in the order cash, gold, experience; when all three are zero the grid
        // stays empty.
        itemParent.GetComponent<UIGridMid>().Reposition();
    }

    public void OnClose()
    {
        // The manager is notified before this popup is destroyed.
        endlessSniperUIManager.OnBestWaveClose();
        Destroy(gameObject);
    }
}
