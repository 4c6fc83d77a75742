/*
 * The story missions, built in code when GameSetting starts (it must not ask for GameSetting
 * itself). Missions 0 and 1 are the two tutorials; from 2 on the four mission types take turns and
 * the difficulty climbs from 1 to 5. Each mission plays the story prefab Story/<story> in the level
 * scene <scen>.
 */
public class StaticMissionContent {
	public class Mission {
		public string missionName;
		public string missionDescription;
		public string type;
		public string story;
		public string scen;
		public string scenShortcut;
		public string recommendWeapon;
		public string reward_item_id;
		public int cash;
		public int gold;
		public int exp;
		public int reward_item_num;
		public int difficulty;
		public float hp_rate;
		public float attack_Rate;
		public float zombieCashRate;
	}

	/// <summary>
	/// The map draws extra missions from indices 100 to 144, so there are 145.
	/// </summary>
	private const int MissionCount = 145;

	private static readonly string[] types = { "killAll", "protect", "timeLimit", "boss" };
	private static readonly string[] descriptions = {
		"Clear the area.\\nKill every zombie you see.",
		"Survivors are hiding nearby.\\nKeep the zombies away from them.",
		"The clock is running.\\nKill the zombies before time runs out.",
		"A giant zombie leads the horde.\\nTake it down."
	};
	private static readonly string[] scens = { "street", "harbor" };

	public Mission[] missions;

	public StaticMissionContent(GameSetting gameSetting) {
		missions = new Mission[MissionCount];
		missions[0] = tutorial("Training 1", "Tutorials_Story_1", "Look through the scope and shoot the zombies.\\nAim for the head.");
		missions[1] = tutorial("Training 2", "Tutorials_Story_2", "Use a grenade when they come in a crowd.");
		for (int i = 2; i < MissionCount; i++) {
			Mission m = new Mission();
			int kind = (i - 2) % types.Length;
			m.missionName = "Mission " + (i - 1);
			m.missionDescription = descriptions[kind];
			m.type = types[kind];
			m.story = "Story_" + m.type;
			m.scen = scens[i % scens.Length];
			m.scenShortcut = m.scen;
			m.difficulty = 1 + (i - 2) * 5 / (MissionCount - 2);
			m.recommendWeapon = m.type == "boss" ? "20004" : "";
			m.reward_item_id = i % 5 == 0 ? "700001" : "";
			m.reward_item_num = i % 5 == 0 ? 2 : 0;
			m.cash = 200 + 20 * i;
			m.gold = m.type == "boss" ? 2 : 0;
			m.exp = 40 + 5 * i;
			m.hp_rate = 1f + 0.25f * (m.difficulty - 1);
			m.attack_Rate = 1f + 0.2f * (m.difficulty - 1);
			m.zombieCashRate = 1f + 0.1f * (m.difficulty - 1);
			missions[i] = m;
		}
	}

	private static Mission tutorial(string name, string story, string description) {
		Mission m = new Mission();
		m.missionName = name;
		m.missionDescription = description;
		m.type = "killAll";
		m.story = story;
		m.scen = scens[0];
		m.scenShortcut = m.scen;
		m.recommendWeapon = "";
		m.reward_item_id = "";
		m.cash = 100;
		m.exp = 50;
		m.difficulty = 1;
		m.hp_rate = 1f;
		m.attack_Rate = 1f;
		m.zombieCashRate = 1f;
		return m;
	}
}
