using UnityEngine;

public class SpinnerSlot : MonoBehaviour {
	
	//声明一个贴图
	public UISprite sprite;
	//声明一个文本对象
	public UILabel label;

	public string debugName;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//设置填充块
	public void setSlotContent(int count, string spriteName) {
		debugName = spriteName;
		//内容设置为填充块的索引
		sprite.spriteName = spriteName;

		if(count>0) {
			label.gameObject.SetActive(true);
			if(spriteName=="gold" || spriteName=="cash")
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
	}
	
}
