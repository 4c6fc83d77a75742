/*
 * The story mission's state machine, on the root of each Story/<name> prefab. StoryController hands
 * it the mission and itself and enables it. It activates each SZEvent below it at the event's
 * startTime and ends it at its endTime, both counted in game seconds from its own start, so a pause
 * stops the story clock. The mission is won once every event is done, and lost when
 * OnMissionFailed arrives (the player or the protected target died) or, in a time limit story,
 * when the last event's end time passes first. Either way it sets isOver,
 * plays the player's success or fail effect, hands a MissionReward to the score scene through
 * LevelController.transmitObject and loads that scene scoreDelay seconds later.
 * Zombies report kills, cash and head shots here. Kill, kill streak and head shot cash go straight
 * into the profile; the mission's own reward is paid by the score scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SFSM_Sniper_Zombie : AbstractMonoStory {

	/// <summary>
	/// KILL_ALL shows the kill counter; any other type shows the time left instead.
	/// </summary>
	public enum StoryType {
		KILL_ALL,
		TIME_LIMIT
	}

	/// <summary>
	/// Protect puts the story controller in protect mode, where the protected target takes damage.
	/// </summary>
	public enum StoryEnemyType {
		NORMAL,
		Protect,
		PROTECTED_BOSS
	}

	public const string SCORE_SCENE = "score";

	public StoryType storyType;
	public StoryEnemyType storyEnemyType;
	public float scoreDelay = 3.5f;

	[HideInInspector]
	public StoryController storyController;
	[HideInInspector]
	public StaticMissionContent.Mission mission;
	[HideInInspector]
	public bool isOver = false;
	/// <summary>
	/// The zombie types this story's generators spawn, with repeats; set in Start.
	/// </summary>
	[HideInInspector]
	public string[] zombieTypes;
	[HideInInspector]
	public int killZombieNum = 0;
	[HideInInspector]
	public int totalShotsNum = 0;
	[HideInInspector]
	public int headShotsNum = 0;
	[HideInInspector]
	public int cashRewards = 0;
	[HideInInspector]
	public int headshotCashRewards = 0;
	[HideInInspector]
	public int exp = 0;
	[HideInInspector]
	public int sumZombie = 0;

	private SZEvent[] events;
	private bool[] eventStarted;
	private bool[] eventEnded;
	private float startTime;
	private float missionTime = 0;
	private int shownTime = -1;
	private float lastCheckKillStreakTime = 0;
	private int killStreak = 0;
	private PlayerPropsManager playerPropsManager;

	void Start() {
		startTime = Time.time;
		playerPropsManager = GameObject.Find("!!!FPS Player Main").GetComponent<PlayerPropsManager>();
		events = GetComponentsInChildren<SZEvent>();
		eventStarted = new bool[events.Length];
		eventEnded = new bool[events.Length];
		List<string> types = new List<string>();
		foreach(SZEvent e in events) {
			sumZombie += zombieNum(e, types);
			// The time shown counts down to the last event's end.
			if(e.endTime > missionTime) {
				missionTime = e.endTime;
			}
		}
		zombieTypes = types.ToArray();
		// Zombies go for the protected target in a protect story, else for the player.
		playerPropsManager.enemyTag = storyEnemyType == StoryEnemyType.Protect ? GetComponentInChildren<ProtectTarget>().tag : "Player";
		storyController.OnUpdateKillNum(0, sumZombie);
	}

	void Update() {
		if(isOver) {
			return;
		}
		float time = Time.time - startTime;
		bool allDone = true;
		for(int i = 0; i < events.Length; i++) {
			SZEvent e = events[i];
			if(!eventStarted[i] && time >= e.startTime) {
				eventStarted[i] = true;
				e.mission = mission;
				e.activeSZEvent();
			}
			if(eventStarted[i] && !eventEnded[i] && time >= e.endTime) {
				eventEnded[i] = true;
				e.endSZEvent();
			}
			if(!e.isDone) {
				allDone = false;
			}
		}
		// The HUD is told once per whole second, as each update under 11 s adds an animation.
		if(storyType != StoryType.KILL_ALL && (int)(missionTime - time) != shownTime) {
			shownTime = (int)(missionTime - time);
			storyController.OnUpdateTime(missionTime - time);
		}
		if(allDone) {
			endMission(true);
		} else if(storyType == StoryType.TIME_LIMIT && time >= missionTime) {
			// The time ran out with zombies left: lost, as by a death.
			OnMissionFailed();
		}
	}

	/// <summary>
	/// Adds the types an event spawns to types and returns how many zombies it spawns.
	/// </summary>
	private int zombieNum(SZEvent e, List<string> types) {
		int num = 0;
		ZombieGeneratorV2 generator = e as ZombieGeneratorV2;
		ZombieGroupGenerator groupGenerator = e as ZombieGroupGenerator;
		ZombieBossGenerator bossGenerator = e as ZombieBossGenerator;
		ZombieFlyGenerator flyGenerator = e as ZombieFlyGenerator;
		ZombieGeneratorCurve curveGenerator = e as ZombieGeneratorCurve;
		ZombieFlyGeneratorCurve flyCurveGenerator = e as ZombieFlyGeneratorCurve;
		if(generator != null) {
			foreach(Const.ZombieType type in generator.zombieList) {
				types.Add(type.ToString());
			}
			num = generator.num;
		} else if(groupGenerator != null) {
			foreach(ZombieGroupGenerator.ZombieInfo info in groupGenerator.zombieInfos) {
				types.Add(info.type.ToString());
				num += info.num;
			}
		} else if(bossGenerator != null) {
			types.Add(bossGenerator.boss.name);
			num = 1;
		} else if(flyGenerator != null) {
			foreach(Transform zombie in flyGenerator.zombieList) {
				types.Add(zombie.name);
			}
			num = flyGenerator.num;
		} else if(curveGenerator != null) {
			foreach(ZombieGeneratorCurve.Zombie zombie in curveGenerator.zombieList) {
				types.Add(zombie.zombie.name);
			}
			num = curveNum(curveGenerator.generateCurve, curveGenerator.endTime);
		} else if(flyCurveGenerator != null) {
			foreach(Transform zombie in flyCurveGenerator.zombieList) {
				types.Add(zombie.name);
			}
			num = curveNum(flyCurveGenerator.generateCurve, flyCurveGenerator.endTime);
		}
		return num;
	}

	/// <summary>
	/// The curve generators spawn the curve's whole value at each whole second from their start,
	/// up to the first second past endTime.
	/// </summary>
	private int curveNum(AnimationCurve curve, float endTime) {
		int num = 0;
		for(int t = 0; ; t++) {
			num += (int)curve.Evaluate(t);
			if(t > endTime) {
				break;
			}
		}
		return num;
	}

	/// <summary>
	/// Kills less than 5 s apart make a streak, shown from the second kill on; every tenth kill of
	/// a streak pays cash equal to the streak.
	/// </summary>
	public void addKills(int exp) {
		this.killZombieNum++;
		this.exp += exp;
		storyController.OnUpdateKillNum(killZombieNum, sumZombie);
		if(Time.time - lastCheckKillStreakTime < 5) {
			killStreak++;
		} else {
			killStreak = 1;
		}
		lastCheckKillStreakTime = Time.time;
		if(killStreak > 1) {
			storyController.updateKillStreak(killStreak);
		}
		if(killStreak % 10 == 0) {
			addCash(killStreak);
		}
		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
	}

	/// <summary>
	/// Every head hit counts; only the killing one carries cash.
	/// </summary>
	public void addHeadShot(int cash) {
		this.headShotsNum++;
		headshotCashRewards += cash;
		GameSetting.GetInstance().addCash(cash);
		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
	}

	public void addShot() {
		this.totalShotsNum++;
	}

	public void addCash(int cash) {
		this.cashRewards += cash;
		GameSetting.GetInstance().addCash(cash);
	}

	public void OnMissionFailed() {
		if(!isOver) {
			endMission(false);
		}
	}

	private void endMission(bool isSuccess) {
		isOver = true;
		PlayerConfiguration playerConf = GameSetting.GetInstance().playerConfiguration;
		playerConf.killZombieCount += killZombieNum;
		playerConf.shootHeadCount += headShotsNum;
		if(isSuccess) {
			playerPropsManager.ShowSuccessEffect();
		} else {
			playerConf.deaths++;
			playerPropsManager.ShowFailEffect();
		}

		MissionReward mr = new MissionReward();
		mr.isSuccess = isSuccess;
		mr.exp = exp;
		mr.resource = new Resource(0, cashRewards);
		mr.time = (int)(Time.time - startTime);
		mr.kills = killZombieNum;
		mr.headshots = headShotsNum;
		mr.lostHP = playerPropsManager.getDamageReceiveRate();
		mr.headshotCash = headshotCashRewards;
		mr.mission = mission;
		LevelController.GetInstance().transmitObject = mr;
		// The level's own result panel reads the counts from this machine when it starts.
		ScoreViewController scoreView = playerPropsManager.scoreViewController;
		scoreView.mSFSM_Sniper_Zombie = this;
		scoreView.gameObject.SetActive(true);
		StartCoroutine(loadScoreLevelDelay(scoreDelay));
	}

	IEnumerator loadScoreLevelDelay(float time) {
		yield return new WaitForSeconds(time);
		playerPropsManager.OnGameExit();
		LevelController.GetInstance().loadLevelWithClearStack(SCORE_SCENE);
	}
}
