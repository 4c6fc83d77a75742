/*
 * The free-gold popup opened through MyTool.ShowPopupWindow, which switches on its free cash and
 * coin offer.
 */
using UnityEngine;

public class PopupWindow : MonoBehaviour {
	public GameObject FreeCashAndCoinObj;

	public void OnClickCloseBtn(){
		Destroy(gameObject);
	}
}
