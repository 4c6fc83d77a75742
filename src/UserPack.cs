/*
 * Saved inventory: UserWeapon reads each PackItem's num as remaining ammo and its level as weapon
 * level.
 */
using UnityEngine;

public class UserPack {

	public PackItem[] pack;

	public class PackItem {
		public string id;
		public int num;
		public int level;

		public PackItem() {}
		public PackItem(string id, int num, int level) {
			this.id = id;
			this.num = num;
			this.level = level;
		}
	}

}
