/*
 * Pairs a configured weapon with the player's ownership state, which lives in GameSetting pack
 * items keyed by weapon id. level is read from that pack item and is -1 when the weapon is not
 * owned. Stat getters index weapon.property by level clamped to 0, and the NextLevel getters use
 * nextLevel, which is clamped to the last entry. buy and FreeBuy create the pack item at level 0
 * or raise its level, re-read level and save. restAmmo reads and writes the pack item's num.
 */
using UnityEngine;

public class UserWeapon {

	private GameSetting setting;
	public WeaponConfiguration.Weapon weapon;
	/// <summary>
	/// -1 means not owned; otherwise an index into weapon.property.
	/// </summary>
	public int level;
	public UserWeapon(GameSetting setting) {
		this.setting = setting;
		level = -1;//no weapon yet, so nothing is owned
	}

	public UserWeapon(WeaponConfiguration.Weapon weapon, GameSetting setting) {
		this.weapon = weapon;
		this.setting = setting;
		level = getWeaponLevel (weapon.id);
	}


	public string description {
		get {
			return weapon.description;
		}
	}

	/// <summary>
	/// Last property index; four entries give 3.
	/// </summary>
	public int maxLevel {
		get {
			return weapon.property.Length - 1;
		}
	}


	public string id {
		get {
			return weapon.id;
		}
	}



	public string name {
		get {
			return weapon.name;
		}
	}

	public string showName {
		get {
			return weapon.showName;
		}
	}


	public int damage {
		get {
			return weapon.property [fixedLevelToIndex ()].damage;
		}
	}

	public double fireRate {
		get {
			return weapon.property [fixedLevelToIndex ()].fireRate;
		}
	}

	public double reloadRate {
		get {
			return weapon.property [fixedLevelToIndex ()].reloadRate;
		}
	}

	public int ammo {
		get {
			return weapon.property [fixedLevelToIndex ()].ammo;
		}
	}

	public double acc {
		get {
			return weapon.property [fixedLevelToIndex ()].acc;
		}
	}


	/// <summary>
	/// The cast truncates the fraction.
	/// </summary>
	public int Rdamage {
		get {
			return (int)weapon.property [fixedLevelToIndex ()].Rdamage;
		}
	}


	public double Racc {
		get {
			return weapon.property [fixedLevelToIndex ()].Racc;
		}
	}

	public double RfireRate {
		get {
			return weapon.property [fixedLevelToIndex ()].RfireRate;
		}
	}

	public double RreloadRate {
		get {
			return weapon.property [fixedLevelToIndex ()].RreloadRate;
		}
	}

	public double Rammo {
		get {
			return weapon.property [fixedLevelToIndex ()].Rammo;
		}
	}

	public int NextLevelRdamage {
		get {
			return (int)weapon.property [nextLevel ()].Rdamage;
		}
	}

	public int NextLevelDamage {
		get {
			return weapon.property [nextLevel ()].damage;
		}
	}

	public double NextLevelRacc {
		get {
			return weapon.property [nextLevel ()].Racc;
		}
	}

	public double NextLevelRfireRate {
		get {
			return weapon.property [nextLevel ()].RfireRate;
		}
	}

	public double NextLevelRreloadRate {
		get {
			return weapon.property [nextLevel ()].RreloadRate;
		}
	}

	public double NextLevelRammo {
		get {
			return weapon.property [nextLevel ()].Rammo;
		}
	}


	/// <summary>
	/// These max getters return 1 when the top-level value is zero or negative.
	/// </summary>
	public double maxRdamage {
		get {
			double Rdam = weapon.property [maxLevel].Rdamage;
			return Rdam > 0 ? Rdam : 1;
		}
	}

	public double maxRacc {
		get {
			double acc = weapon.property [maxLevel].Racc;
			return acc > 0 ? acc : 1;
		}
	}

	public double maxRfireRate {
		get {
			double rate = weapon.property [maxLevel].RfireRate;
			return rate > 0 ? rate : 1;
		}
	}

	/// <summary>
	/// Level-0 fire rate.
	/// </summary>
	public double minfireRate {
		get {
			return weapon.property [0].fireRate;
		}
	}


	public double maxRreloadRate {
		get {
			double rate = weapon.property [maxLevel].RreloadRate;
			return rate > 0 ? rate : 1;
		}
	}

	public double maxRammo {
		get {
			double ammo = weapon.property [maxLevel].Rammo;
			return ammo > 0 ? ammo : 1;
		}
	}

	/// <summary>
	/// An owned weapon below top level pays for entry level+1. Otherwise the level-0 price applies,
	/// or the level-0 unlock price while locked. An owned top-level weapon also falls through to
	/// the level-0 price; buy checks isTopLevel first.
	/// </summary>
	public Resource nextLevelResource {
		get {
			if (level >= 0 && level + 1 < weapon.property.Length && hasWeapon ()) {
				return weapon.property [level + 1].resource;
			} else {
				if (!isLocked) {
					return weapon.property [0].resource;
				} else {
					return weapon.property [0].unLockResource;
				}
			}
		}
	}

	/// <summary>
	/// True only when the weapon is not owned and the player's level is below the level-0
	/// unlockLevel.
	/// </summary>
	public bool isLocked {
		get {
			//无此武器 并且 玩家等级小于解锁等级
			if (!hasWeapon() && setting.playerConfiguration.GetLevel() < weapon.property[0].unlockLevel) {
				return true;
			} else if (!hasWeapon() && weapon.name.Equals("Sniper")) { 
				return false;
			}
			return false;
		}
	}

	public int unlockLevel {
		get {
			return weapon.property [0].unlockLevel;
		}
	}

	/// <summary>
	/// An unowned weapon (-1) is never top level.
	/// </summary>
	public bool isTopLevel {
		get {
			if (level < (weapon.property.Length - 1)) {
				return false;
			} else {
				return true;
			}
		}
	}

	public string feature {
		get {
			// null unless the text is longer than 4 characters.
			if (weapon.feature != null && weapon.feature.Length > 4) {
				return weapon.feature;
			} else {
				return null;
			}

		}
	}

	/// <summary>
	/// A negative price per clip marks a melee weapon.
	/// </summary>
	public bool isMelee {
		get {
			if (weapon.pricePerClip < 0) {
				return true;
			} else {
				return false;
			}
		}
	}


	/// <summary>
	/// Reads 0 when there is no pack item. Writes need an existing pack item and are ignored when
	/// completeMissionsCount is exactly 10.
	/// </summary>
	public int restAmmo {
		get {
			UserPack.PackItem packItem = setting.GetPackItem (id);
			if (packItem != null) {
				return packItem.num;
			} else {
				return 0;
			}
		}

		set {
			if(GameSetting.GetInstance().playerConfiguration.completeMissionsCount == 10)
			{
				return;
			}

			UserPack.PackItem packItem = setting.GetPackItem (id);
			packItem.num = value;
		}
	}





	/// <summary>
	/// Clips times ammo per clip, so 3 clips of 30 give 90; electricSaw counts clips alone.
	/// </summary>
	public int buyAmmoCount { 
		get {
			if (name != "electricSaw") {
                return weapon.buyClipCount * ammo;
			} else {
				return weapon.buyClipCount;
			}
		}
	}


	/// <summary>
	/// -1 maps to 0, and the last level stays at the last index. With four entries, level 3 gives
	/// 3.
	/// </summary>
	private int nextLevel() {
		if (level < 0) {
			return 0;
		} else {
			if (level + 1 >= weapon.property.Length) {
				return weapon.property.Length - 1;
			} else {
				return level + 1;
			}
		}
	}


	public bool hasWeapon() {
		if (level < 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Uses Resource's comparison and subtraction operators. A first purchase sets level 0, and
	/// only upgrades count toward the UPGRADE_WEAPON daily task. level is re-read so the cached
	/// value matches the pack.
	/// </summary>
	public bool buy() {
		if (isTopLevel == false && (GameSetting.GetInstance().playerConfiguration.resource >= nextLevelResource)) {

			//buy ok
			GameSetting.GetInstance().playerConfiguration.resource -= nextLevelResource;

			if(level>=0)
			{
				GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.UPGRADE_WEAPON);
				setWeaponLevel (id, level + 1);
			}
			else
			{
				setWeaponLevel(id,0);
			}
			level = getWeaponLevel (weapon.id);
			GameSetting.GetInstance ().save ();

			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Same level change as buy, with no cost check or deduction.
	/// </summary>
	public void FreeBuy()
	{
		if (isTopLevel == false) {
			if(level>=0)
			{	
				GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.UPGRADE_WEAPON);
				setWeaponLevel (id, level + 1);	
			}
			else
			{
				setWeaponLevel(id,0);
			}
			level = getWeaponLevel (weapon.id);
			GameSetting.GetInstance ().save ();
		}
	}

	/// <summary>
	/// Creates a missing pack item with five clips of current-level ammo; its level argument of 1
	/// is overwritten immediately. Does not save.
	/// </summary>
	public void TrySetWeaponLevel(string id, int level) {

		if (level >=  0 && level <= weapon.property.Length) {
			UserPack.PackItem packItem = setting.GetPackItem (id);
			if (packItem == null) {
				packItem = new UserPack.PackItem (weapon.id, 5 * ammo, 1);
				setting.addPackItem (packItem);
			}
			packItem.level = level;
		} else {
			Debug.Log ("save level check failed");
		}
	}

	/// <summary>
	/// A new pack item starts with 5 * ammo rounds, where ammo is level-0 ammo while unowned; 30
	/// per clip gives 150. Creating electricSaw also sets oil to buyAmmoCount. Saves after every
	/// change.
	/// </summary>
	private void setWeaponLevel(string id, int level) {

		if (level >=  0 && level <= weapon.property.Length) {
			UserPack.PackItem packItem = setting.GetPackItem (id);
			if (packItem == null) {
				packItem = new UserPack.PackItem (weapon.id, 5 * ammo, 1);
				setting.addPackItem (packItem);

				if (this.name == "electricSaw") {
				    setting.playerConfiguration.oil = this.buyAmmoCount;
				}
			}
			packItem.level = level;
			GameSetting.GetInstance ().save ();
		} else {
			Debug.Log ("save level check failed");
		}
	}

	/// <summary>
	/// Returns -1 for a null id or a missing pack item.
	/// </summary>
	private int getWeaponLevel(string id) {
		if (id != null) {
			UserPack.PackItem packItem = setting.GetPackItem (id);
			if (packItem == null) {
				return -1;
			} else {
				return packItem.level;
			}
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Clamps -1 to 0, so unowned weapons report level-0 stats.
	/// </summary>
	private int fixedLevelToIndex() {
		if (level > 0) {
			return level;
		} else {
			return 0;
		}
	}


	/// <summary>
	/// Goes through the restAmmo setter, so the mission-count rule applies here too.
	/// </summary>
	public void addAmmo() {
		restAmmo += (weapon.buyClipCount * ammo);
	}

	/// <summary>
	/// The price is buyClipCount times pricePerClip, passed as Resource's second argument.
	/// </summary>
	public Resource buyAmmoResource() {
		return new Resource (0, weapon.buyClipCount * weapon.pricePerClip);
	}


}
