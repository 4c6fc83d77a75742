/*
 * Confirmation dialog for unlocking an equipment slot, either by paying or by watching a video ad.
 * A caller sets index and slot, then calls updateData to show the price and pick the buttons; an
 * index of -1 selects the free video path. Every path ends by destroying the dialog. A successful
 * unlock tells updateObject through SendMessage to refresh its item sprites and force-update the
 * slot at index. A failed payment instead sends the slot's price so updateObject can report the
 * shortfall.
 */
using UnityEngine;
using System;

public class UnlockItemConfirm : MonoBehaviour {
	public int index;
	public PlayerConfiguration.EquipSlot slot;
	public UILabel descriptionLabel;
	public UISprite priceSprite;
	public UILabel priceLabel;

	public GameObject updateObject;
	public GameObject sureBtn;
	public GameObject freeBtn;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// Escape closes the dialog only once the tutorial is finished.
		if (Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver)
        {
            OnClose();
        }
	}

	public void updateData() {

		// Cash is shown whenever the slot costs any cash; otherwise the gold price is shown, even
		// when it is zero. Example: cash 0 and gold 500 show the gold sprite with "500".
		if (slot.resource.cash > 0) {
			priceSprite.spriteName = "cash";
			priceLabel.text = slot.resource.cash.ToString ();
		} else {
			priceSprite.spriteName = "gold";
			priceLabel.text = slot.resource.gold.ToString ();
		}
		// With index -1 only the free button shows and the price is hidden; any other index shows
		// the paid button and the price.
		sureBtn.SetActive (index != -1);
		freeBtn.SetActive (index == -1);
		priceLabel.gameObject.SetActive (index != -1);
		priceSprite.gameObject.SetActive (index != -1);
		priceSprite.MakePixelPerfect ();
	}

	public void OnConfirm()
	{
		if (!GameSetting.GetInstance ().unlockSlot (slot)) {
			updateObject.SendMessage ("ShowLuckOfMoney", slot.resource);
		} else {
			// RequireReceiver makes Unity log an error if updateObject has no matching method.
			updateObject.SendMessage ("updateItemSprites", SendMessageOptions.RequireReceiver);
			updateObject.SendMessage ("updateUnlockItemSlotForce", index, SendMessageOptions.RequireReceiver);
			GameObject.Destroy (this.gameObject);
		}
	}
	
	public void OnClickVideoBtn()
	{

		TopBarLogic logic = UnityEngine.Object.FindObjectOfType<TopBarLogic> ();
		// In both ad callbacks, music is switched back on only if it was on when the button was
		// pressed.
		bool oldFlag = GameSetting.GetInstance ().playerConfiguration.isMusicOn;


		// The first callback grants the slot for free and refreshes; the second only hides the
		// loading indicator and restores music.
		AdTool.ShowAdAndVideo (AdTool.AdShowType.VideoAd04, () => {
			GameSetting.GetInstance ().unlockSlotFree (slot);
			updateObject.SendMessage ("updateItemSprites", SendMessageOptions.RequireReceiver);
			updateObject.SendMessage ("updateUnlockItemSlotForce", index, SendMessageOptions.RequireReceiver);
			logic.showLoading (false);
			if (oldFlag) {
				GameSetting.GetInstance ().playerConfiguration.isMusicOn = true;

			}
		}, () => {
			logic.showLoading (false);
			if (oldFlag) {
				GameSetting.GetInstance ().playerConfiguration.isMusicOn = true;

			}
		});
		// The dialog is destroyed right after the ad is requested, before either callback runs.
		GameObject.Destroy (this.gameObject);
	}
	
	public void OnClose() {
		GameObject.Destroy(this.gameObject);
	}

}
