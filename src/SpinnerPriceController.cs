/*
 * Fills and closes the prize popup opened by SpinnerManager.ShowPrize. setSlotContent shows the
 * won item or, for equipment the player already owns, the gold or cash compensation. Closing it by
 * button or Escape lets SpinnerManager grant the prize, then the popup destroys itself.
 */
using UnityEngine;

public class SpinnerPriceController : MonoBehaviour {
	
	
	public SpinnerManager spinnerManager;
	//音效
	public AudioClip clip;
	//声明一个贴图
	public UISprite sprite;
	//声明一个文本对象
	public UILabel label;
	public string debugName;
	public UILabel hadWord;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Escape closes the popup only once tutorials are over.
		if(Input.GetKeyUp(KeyCode.Escape) && GameSetting.GetInstance().isTutorialsOver) {
			OnClose();
		}
	}
	//关闭 游戏的提示
	public void OnClose() {
		// OnClosePrize grants the reward and clears the pending spin; without this call, OnSpin
		// and OnShuffle would stay blocked.
		spinnerManager.OnClosePrize();
		Destroy(gameObject);
	}
	
	
	//设置填充块
	public void setSlotContent(int count, string name) {
		debugName = name;
		//内容设置为填充块的索引
		sprite.spriteName = name;
		Resource compensation = new Resource(0, 0);
		bool hadItem = false;
		// These checks run before OnClosePrize grants the item, so they see what the player owned
		// before this win.
		if(name=="glove1" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[0].id)>0) {
			compensation = GameSetting.GetInstance().weaponConfiguration.gloves[0].resource;
			hadItem = true;
		}
		if(name=="glove2" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[1].id)>0) {
			compensation = GameSetting.GetInstance().weaponConfiguration.gloves[1].resource;
			hadItem = true;
		}
		if(name=="glove3" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[2].id)>0) {
			compensation = GameSetting.GetInstance().weaponConfiguration.gloves[2].resource;
			hadItem = true;
		}
		if(name=="bulletProof1" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[0].id)>0) {
			compensation = GameSetting.GetInstance().weaponConfiguration.bulletProofs[0].resource;
			hadItem = true;
		}
		if(name=="bulletProof2" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[1].id)>0) {
			compensation = GameSetting.GetInstance().weaponConfiguration.bulletProofs[1].resource;
			hadItem = true;
		}
		if(name=="bulletProof3" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].id)>0) {
			compensation = GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].resource;
			hadItem = true;
		}
		if(name=="goldenClip" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenClip.id)>0) {
			compensation = GameSetting.GetInstance().weaponConfiguration.goldenClip.resource;
			hadItem = true;
		}
		if(name=="goldenBullet" && GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenBullet.id)>0) {
			compensation = GameSetting.GetInstance().weaponConfiguration.goldenBullet.resource;
			hadItem = true;
		}
		// A count of 0, as for equipment, hides the label; only the exact names gold and cash show
		// a bare number, and any other name gets a * prefix, e.g. *3.
		if(!hadItem) {
			if(count>0) {
				if(name=="gold" || name=="cash")
				{
					label.text = count.ToString();
				}
				else
				{
					label.text = "*" + count.ToString();
				}
			} else {
				label.gameObject.SetActive(false);
			}
			hadWord.gameObject.SetActive(false);
		} else {
			hadWord.gameObject.SetActive(true);
			// Compensation is shown as cash when it holds any cash, otherwise as gold, with the
			// cash5 or gold5 sprite replacing the item's.
			if(compensation.cash>0) {
				hadWord.text = "You already have this item. You get compensation of cash";
				sprite.spriteName = "cash5";
				label.text = compensation.cash.ToString();
			} else {
				hadWord.text = "You already have this item. You get compensation of gold";
				sprite.spriteName = "gold5";
				label.text = compensation.gold.ToString();
			}
		}

	}
	
}
