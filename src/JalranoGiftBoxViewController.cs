/*
 * The opened gift box of the holiday event shop. showGift shows the rolled tokens, credits them to
 * the player's event resources (the shop only rolls them), saves, and has the shop refresh its
 * balances.
 */
using UnityEngine;

public class JalranoGiftBoxViewController : MonoBehaviour {
	public JalranoShopViewController jalranoShopViewController;

	public UILabel snowLabel;
	public UILabel treeLabel;
	public UILabel gingerbreadLabel;
	public UILabel hatLabel;

	public void showGift(JalranoResource r){
		showNum(snowLabel, r.snow);
		showNum(treeLabel, r.tree);
		showNum(gingerbreadLabel, r.gingerbread);
		showNum(hatLabel, r.hat);

		GameSetting.GetInstance().playerConfiguration.jalranoResource += r;
		GameSetting.GetInstance().save();
		jalranoShopViewController.showBoxResourceAnim();
	}

	// A kind the box does not hold is hidden.
	void showNum(UILabel label, int num){
		label.gameObject.SetActive(num > 0);
		label.text = "x" + num;
	}

	public void OnClose(){
		Destroy(gameObject);
	}
}
