/*
 * Popup offering five grenades or five health recovers for watching a video. Its owner points the
 * sure button at its own handler and sets CloseAction; closing destroys the popup and runs
 * CloseAction.
 */
using UnityEngine;

public class WatchAdGetGrenadesWindow : MonoBehaviour {
	public UIButtonMessage SureButtonMessage;
	public GameObject FreeCashAndCoinObj;
	public UISprite itemSprite;
	public System.Action CloseAction;

	public void SetGrenadeOrhealthRecover(bool isGrenade) {
		if(isGrenade) {
			itemSprite.spriteName = MyTool.NormalGrenadeSpriteName;
		} else {
			itemSprite.spriteName = MyTool.HealthRecoverSpriteName;
		}
	}

	public void OnClickCloseBtn() {
		Destroy(gameObject);
		if(CloseAction != null) {
			CloseAction();
		}
	}
}
