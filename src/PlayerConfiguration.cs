/*
 * The player's saved profile. LitJson reads it from PlayerPrefs or the bundled "player" asset and
 * GameSetting.save writes it back, so every saved value is a public field or a get/set property.
 * Time stamps are DateTime ticks kept as strings.
 */
public class PlayerConfiguration {
	public class DailyTask {
		public string name;
		public int cashReward;
		public int goldReward;
		public int process;
		public int goalProcess;
		public bool isCollected;
		public bool isDailyTask;
	}

	/// <summary>
	/// An equip slot: the item in it ("" when empty), its lock state (0 or less is locked) and the
	/// price to unlock it.
	/// </summary>
	public class EquipSlot {
		public string itemId;
		public int unlockState;
		public Resource resource;
	}

	public class SpinnerItem {
		public string name;
		public int count;
		public float rate;
		public bool hasReceived;
	}

	/// <summary>
	/// Where a mission's button sits on the map.
	/// </summary>
	public class MissionInfo {
		public int index;
		public double x;
		public double y;
	}

	/// <summary>
	/// Experience that leads from level n to n+1 is n times this.
	/// </summary>
	private const int ExperiencePerLevel = 100;

	public int versionCode;
	public int tutorialsState;
	public int jalranoTutorialsState;
	public int experience;
	public int killZombieCount;
	public int deaths;
	public int shootHeadCount;
	public int additionCompleteMissionCount;
	public int endlessSniperWeaponIndex;
	public int maxEndlessSniperWave;
	public int hasPlayedInJalrano;
	public int luckOfAmmoNotifyShowedTimes;
	public int freeSpinCount;
	public int freeShuffleCount;
	public int lastBigAdLevel;
	public int rateShowIndex;
	public int videoTimes;
	public int vungleTimes;
	public int specialOffIndex;
	public int specialOffDurationMin;
	public int oil;
	public double sensitivity;

	public bool isSoundOn;
	public bool isMusicOn;
	public bool isNotFirstOpen;
	public bool isJalrano;
	public bool isNotNewToScopeMode;
	public bool shouldShowSwitchBtnHelper;
	public bool isRMBPlayer;
	public bool isLeftHandAim;
	public bool hasRated;
	public bool hasBuyJalranoGift;

	public string lastChekDailyTaskTime;
	public string lastUpdateSpinTime;
	public string specialOffStartTime;
	public string lastSpecialOffBuyTime;
	public string lastVungleTime;

	public Resource resource;
	public JalranoResource jalranoResource;

	public DailyTask[] dailyTasks;
	public bool[] missionPrecess;
	public MissionInfo[] missionInfoList;
	public string[] newWeapons;
	public string[] meetZombieTypes;
	public SpinnerItem[] spinnerItemList;

	public EquipSlot leftWeapon;
	public EquipSlot rightWeapon;
	public EquipSlot grenade;
	public EquipSlot bulletProof;
	public EquipSlot glove;
	public EquipSlot goldenClip;
	public EquipSlot goldenBullet;
	public EquipSlot[] itemSlots;

	/// <summary>
	/// Cash and gold are the balance in resource, read and written through.
	/// </summary>
	public int cash {
		get { return resource.cash; }
		set { resource.cash = value; }
	}

	public int gold {
		get { return resource.gold; }
		set { resource.gold = value; }
	}

	/// <summary>
	/// The number of missions done at least once; 0 while there is no progress yet.
	/// </summary>
	public int completeMissionsCount {
		get {
			int count = 0;
			foreach (bool done in missionPrecess) {
				if (done) {
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Levels start at 1. For example 0-99 experience is level 1, 100-299 level 2, 300-599 level 3.
	/// </summary>
	public int GetLevel() {
		int level = 1;
		int rest = experience;
		while (rest >= level * ExperiencePerLevel) {
			rest -= level * ExperiencePerLevel;
			level++;
		}
		return level;
	}

	/// <summary>
	/// Progress from 0 to 1 within the current level; 150 experience is half way through level 2.
	/// </summary>
	public float GetLevelRate() {
		int level = GetLevel();
		// Reaching level n takes (1 + 2 + ... + n-1) times ExperiencePerLevel.
		int rest = experience - ExperiencePerLevel * level * (level - 1) / 2;
		return rest / (float)(level * ExperiencePerLevel);
	}
}
