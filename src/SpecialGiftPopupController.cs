/*
 * The special-gift popup of the map: it offers the map's gift pack, which the GameEntry buys.
 */
using UnityEngine;

public class SpecialGiftPopupController : MonoBehaviour {
	public GameEntry gameEntry;

	public void OnBuy(){
		gameEntry.OnClickGiftBuy();
		Destroy(gameObject);
	}

	public void OnClose(){
		Destroy(gameObject);
	}
}
