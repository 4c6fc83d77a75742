/*
 * Added to the HUD slot holding the health recover item. While the player is alive at 30 hp or
 * less (the level where the hurt fade starts to pulse) the item's sprite turns red, telling the
 * player to heal; otherwise it is white.
 */
using UnityEngine;

public class CheckHealthRecoverBtn : MonoBehaviour {
	public IPlayerState iPlayerState;
	private SnipUIItemSlot itemSlot;

	void Start() {
		itemSlot = GetComponent<SnipUIItemSlot>();
	}

	void Update() {
		int hp = iPlayerState.getHp();
		if(hp > 0 && hp <= 30) {
			itemSlot.sprite.color = Color.red;
		} else {
			itemSlot.sprite.color = Color.white;
		}
	}
}
