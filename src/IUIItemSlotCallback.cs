/*
 * The owner of the HUD item slots: the story's enemy type and the use of a tapped item.
 */
public interface IUIItemSlotCallback {
	SFSM_Sniper_Zombie.StoryEnemyType enemyType { get; }
	void OnUserItem(WeaponConfiguration.ShopItem item);
}
