/*
 * Runs endless mode as a small state machine plus a wave loop. States are found by reflection and
 * switched each frame on the game-over flag and the time scale. OnChangeNextState raises the wave,
 * grants best-wave milestones, then starts a shuffled subset of the State's generators, each
 * loaded with zombie types drawn by tier weights that grow with the wave. Generators report back
 * through OnEventDone, and the next wave starts once all active ones are done. Kills, head shots
 * and cash are tallied until failure or exit, which builds a MissionReward and loads the score
 * scene.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;

public class EndlessSniperSFSM : MonoBehaviour
{

	public bool test = false;
	/// <summary>
	/// 0 before play; OnChangeNextState increments it first, so the first wave is 1.
	/// </summary>
	int wave = 0;
	public EndlessZombieProfile endlessZombieProfile;
	[HideInInspector]
	public FPSPlayer userPlayer;
	public int zombieWave { get { return wave; } }
	private Dictionary<EndlessSniperSFSMState, FSMBaseState> fsmStates = new Dictionary<EndlessSniperSFSMState, FSMBaseState>();
	private FSMBaseState fsmState;

	/// <summary>
	/// Per-wave setup from the Inspector: the generators to draw from, the delay before they start,
	/// and whether the wave banner shows before or after that delay.
	/// </summary>
	[Serializable]
	public class State
	{
		public List<GameObject> eventList = new List<GameObject>();
		public double deltaTime = 0;
		public bool warningFrontWord = false;
		public bool warningAfterWord = false;
	}

	/// <summary>
	/// Generators to activate: wave 1 gives 1, wave 10 gives 6 and wave 11 gives 7, and from wave
	/// 60 it stays at 12; OnChangeNextState also caps it at the list size.
	/// </summary>
	public int activeZombieGeneratorNum
	{
		get
		{
			if(wave <= 10)
			{
				return wave / 2 + 1;
			}
			else
			{
				return Mathf.Min(wave / 10 + 6, 12);
			}

		}
	}
    public int zombieNum
    {
        get
        {
            return 1;
        }
    }

	/// <summary>
	/// Gap handed to each generator: 9.9 seconds at wave 1, 5 at wave 50, and a floor of 0.001 from
	/// wave 100 on.
	/// </summary>
	public float zombieDeltaTime
	{
		get
		{
			return Mathf.Max((100 - wave) / 10.0f, 0.001f);
		}
	}
    
	/// <summary>
	/// Zombie health multiplier: about 3.03 at wave 1 and 5.65 at wave 10.
	/// </summary>
	public float hp_rate
	{
		get
		{
			return Mathf.Pow(wave, 1.9f) / 30 + 3;
		}
	}
	/// <summary>
	/// Zombie attack multiplier: 0.52 at wave 1 and 1.0 at wave 25.
	/// </summary>
	public float attack_Rate
	{
		get
		{
			return wave/ 50.0f + 0.5f;
		}
	}

	/// <summary>
	/// Tier weights: tier 1 is fixed at 1 and the others grow with the wave. At wave 100 they are
	/// 1, 0.5, 0.2 and 0.1, so tier 1 is picked about 56% of the time.
	/// </summary>
	public float t1Rate
	{
		get
		{
			return 1;
		}
	}

	public float t2Rate
	{
		get
		{
			return wave / 200.0f;
		}
	}

	public float t3Rate
	{
		get
		{
			return wave / 500.0f;
		}
	}

	public float t4Rate
	{
		get
		{
			return wave / 1000.0f;
		}
	}

	public Resource waveResource
	{
		get
		{
			return GetResourceWithWave(wave);
		}
	}

	public int waveExp
	{
		get
		{
			return wave * 3;
		}
	}


	/// <summary>
	/// w / 5 is integer division and the cast truncates before the multiply: wave 10 gives 2 and
	/// (int)2.83 * 500 = 1000.
	/// </summary>
	public static Resource fWaveResource(int w)
	{
		return new Resource( w/ 5, (int)Mathf.Pow(w / 5, 1.5f) * 500);
	}

	public static int fWaveExp(int w)
	{
		return w;
	}


	/// <summary>
	/// Wave 10 gives 0 and (int)31.6 * 5 = 155.
	/// </summary>
	public static Resource GetResourceWithWave(int wave)
	{
		return new Resource(0, (int)Mathf.Pow(wave , 1.5f) * 5);
	}

	[HideInInspector]
	public int killZombieNum = 0;
	[HideInInspector]
	public int headShotsNum = 0;
	[HideInInspector]
	public int totalShotsNum = 0;
    [HideInInspector]
	public int cashRewards = 0;
    [HideInInspector]
    public int headshotCashRewards = 0;
	[HideInInspector]
	public int exp = 0;
	[HideInInspector]
	public int sumZombie = 0;
	[HideInInspector]
	private float lastCheckKillStreakTime = 0;
	/// <summary>
	/// A kill within 5 seconds of the last one extends the streak; otherwise the streak restarts at
	/// 1.
	/// </summary>
	private int killStreak = 0;

    private bool isWin = false;
	[HideInInspector]
	public float startTime = 0;

	private EndlessSniperController endlessSniperController;
	/// <summary>
	/// Milestone bonuses earned this run, added to the final reward.
	/// </summary>
	private Resource bestWaveResource;
	private int bestExp = 0;

	void Start()
	{
		bestWaveResource = new Resource (0, 0);
		endlessZombieProfile = new EndlessZombieProfile ();
		endlessZombieProfile.attack_Rate = this.attack_Rate;
		endlessZombieProfile.hp_rate = this.hp_rate;
		
		startTime = Time.time;
		endlessSniperController = GameObject.Find ("EndlessSniperController").GetComponent<EndlessSniperController> ();
		userPlayer = endlessSniperController.GetComponent<FPSPlayer>();
		// The states are the classes marked with FSMState; the isStart one is entered first.
		FSMBaseState startState = null;
		// A later type with the same state key replaces an earlier one, and every state gets this
		// machine as fsm before the start state is entered.
		foreach(Type t in GetType().Assembly.GetTypes())
		{
			foreach(FSMStateAttribute a in t.GetCustomAttributes(typeof(FSMStateAttribute), false))
			{
				fsmStates[a.state] = (FSMBaseState)Activator.CreateInstance(t);
				fsmStates[a.state].fsm = this;
				if(a.isStart)
				{
					startState = fsmStates[a.state];
				}
			}
		}
		changeFSMState(startState);
		// Begins wave 1.
		StartCoroutine (OnChangeNextState ());
	}
	public State state;

	void Update ()
	{
		if(test)
		{
			test = false;
		}
		// The game is paused while its time stands still, and failed once the run is over.
		if(isOver)
		{
			changeFSMState(fsmStates[EndlessSniperSFSMState.GAME_FAIL]);
		}else if(Time.timeScale == 0)
		{
			changeFSMState(fsmStates[EndlessSniperSFSMState.PAUSE]);
		}else if(fsmState == fsmStates[EndlessSniperSFSMState.PAUSE])
		{
			changeFSMState(fsmStates[EndlessSniperSFSMState.PLAY]);
		}
		// Runs after any forced switch, so the new state updates in the same frame; a non-null
		// result moves to that state.
		FSMBaseState next = fsmState.UpdateState();
		if(next != null)
		{
			changeFSMState(next);
		}
	}

	/// <summary>
	/// Asking for the current state again does nothing, so Update can request PAUSE or GAME_FAIL
	/// every frame without repeated Enter calls.
	/// </summary>
	void changeFSMState(FSMBaseState next)
	{
		if(next == fsmState)
		{
			return;
		}
		if(fsmState != null)
		{
			fsmState.Leave();
		}
		fsmState = next;
		fsmState.Enter();
	}

	/// <summary>
	/// Called as each generator finishes; the wave ends only when every active generator reports
	/// done, and inactive or destroyed ones are ignored.
	/// </summary>
	public void OnEventDone(SZEvent ev)
	{
		Debug.Log ("SFSM OnEvent Done :" + ev._fkInstanceID);
		bool isDone = true;
		foreach(GameObject go in state.eventList)
		{
			if(go != null && go.activeSelf)
			{
				SZEvent e = go.GetComponent<SZEvent>();
				Debug.Log("SFSM Checking isDone:" + e.gameObject.name + " isDone:" + e.isDone);
				if(! e.isDone)
				{
					isDone = false;
				}
			}
		}

		if(isDone)
		{
			Debug.Log("Change TO Next State");
			// Starts the die coroutine on every attract target left over before the next wave
			// begins.
			GameObject[] gos = GameObject.FindGameObjectsWithTag("npc_follow_target");
			if(gos != null && gos.Length > 0)
			{
				for(int i = gos.Length - 1; i >= 0; i--)
				{
					GameObject go = gos[i];
					if(go.GetComponent<ZombieAttractTarget>() != null)
					{
						StartCoroutine(go.GetComponent<ZombieAttractTarget>().die());
					}
				}
			}
			StartCoroutine (OnChangeNextState ());
		}
	}

	/// <summary>
	/// Kill display counters: remaining is currentWaveSum minus currentWaveKill.
	/// </summary>
	int currentWaveSum = 0;
	int currentWaveKill = 0;
	public IEnumerator OnChangeNextState()
	{


		wave ++;

		// A milestone comes every fifth wave above the saved best: with a best of 10, reaching 15
		// grants the bonus and raises the best to 15, so 20 grants it again.
		if(wave % 5 == 0 && wave > GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave)
		{
			yield return new WaitForSeconds(1);
			GameSetting.GetInstance().playerConfiguration.maxEndlessSniperWave = wave;
			Resource r = fWaveResource(wave);
			int exp = fWaveExp(wave);
			bestWaveResource += r;
			bestExp += exp;
			endlessSniperController.endlessSniperUIManager.ShowBestWave(wave, r, exp);
		}

		currentWaveSum = 0;
		currentWaveKill = 0;
		endlessSniperController.OnUpdateWave (wave);
		endlessZombieProfile.attack_Rate = this.attack_Rate;
		endlessZombieProfile.hp_rate = this.hp_rate;
		State currentState = this.state;
		if(currentState.warningFrontWord)
		{
			endlessSniperController.showWarningWord("wave " + wave);
		}

		yield return new WaitForSeconds((float)currentState.deltaTime);

		if(currentState.warningAfterWord)
		{
			endlessSniperController.showWarningWord("wave " + wave);
		}


		int eventNum = this.activeZombieGeneratorNum;
		if(eventNum > currentState.eventList.Count)
		{
			eventNum = currentState.eventList.Count;
		}

        this.currentWaveSum = eventNum * this.zombieNum;

        endlessSniperController.endlessSniperUIManager.OnUpdateKillNumWithNoAnim(currentWaveSum - currentWaveKill, currentWaveSum);
        // Swaps each slot with a random one, so a different set of generators comes first each
        // wave.
        for(int i = 0; i < currentState.eventList.Count; i++)
		{
			GameObject temp = currentState.eventList[i];
			int index = UnityEngine.Random.Range(0, currentState.eventList.Count);
			currentState.eventList[i] = currentState.eventList[index];
			currentState.eventList[index] = temp;
		}

        float rateSum = this.t1Rate + t2Rate + t3Rate + this.t4Rate;
		for(int i = 0; i < currentState.eventList.Count; i++)
		{
			GameObject go = currentState.eventList[i];
			// Only the first eventNum shuffled generators are set up and started; the rest are
			// left as they are.
			if(i < eventNum)
			{
				go.SetActive(true);
				EndlessSniperZombieGenerator ev = go.GetComponent<EndlessSniperZombieGenerator>();
				ev.endlessZombieProfile = this.endlessZombieProfile;
				ev.OnEventDone = OnEventDone;
				ev.num = this.zombieNum;
				string[] zombieType = new string[ev.num];
				for(int j = 0; j < ev.num; j++)
				{
					// A roll in [0, rateSum) picks tier 1, 2, 3 or 4 by cumulative weight, then a
					// random type from that tier.
					float rate = UnityEngine.Random.Range(0, rateSum);
					if(rate < t1Rate)
					{
                        zombieType[j] = Const.t1[UnityEngine.Random.Range(0, Const.t1.Length)];
                    }else if(rate < t1Rate + t2Rate)
                    {
						zombieType[j] = Const.t2[UnityEngine.Random.Range(0, Const.t2.Length)];
					}else if(rate < t1Rate + t2Rate + t3Rate)
					{
						zombieType[j] = Const.t3[UnityEngine.Random.Range(0, Const.t3.Length)];
					}else 
					{
						zombieType[j] = Const.t4[UnityEngine.Random.Range(0, Const.t4.Length)];
					}
				}
				ev.zombieList = zombieType;
				ev.deltaTime = this.zombieDeltaTime;
				ev.activeSZEvent();
			}
		}

		yield return null;
	}

	public void addKills(int exp)
    {
	    this.killZombieNum++;
		currentWaveKill ++;
        endlessSniperController.endlessSniperUIManager.OnUpdateKillNum(currentWaveSum - currentWaveKill, currentWaveSum);
        if(Time.time - lastCheckKillStreakTime < 5)
		{
			killStreak++;
		}else
		{
			killStreak = 1;
		}
		
		// Every tenth kill of a streak pays cash equal to the streak length: 10 at the 10th kill,
		// 20 at the 20th.
		if(killStreak % 10 == 0)
		{
			this.addCash(killStreak);
		}
		
		lastCheckKillStreakTime = Time.time;

		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
	}

    public void addHeadShot(int cash)
	{
		// A negative reward counts as zero, but the head shot still counts.
		if(cash <= 0)
		{
			cash = 0;
		}
		this.headShotsNum++;
		headshotCashRewards += cash;
		GameSetting.GetInstance().addCash(cash);

		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
	}

    public void addShot()
    {
	    this.totalShotsNum++;
	}

	public void addCash(int cash)
    {
	    this.cashRewards += cash;
	    GameSetting.GetInstance().addCash(cash);
    }

    public bool isOver = false;
    /// <summary>
    /// Runs once, because isOver blocks repeats and also makes Update switch to GAME_FAIL. Adds run
    /// totals to the profile, builds the reward from wave experience plus milestone bonuses, and
    /// loads the score scene after 3.5 seconds.
    /// </summary>
    public void OnMissionFailed()
    {
        if (endlessSniperController != null && (! isOver))
        {
            GameSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
            GameSetting.GetInstance().playerConfiguration.deaths++;
            GameSetting.GetInstance().playerConfiguration.shootHeadCount += headShotsNum;

            MissionReward mr = new MissionReward();
            mr.lostHP = endlessSniperController.getDamageReceiveRate();
            mr.isSuccess = false;
            mr.resource.gold = 0;
            mr.resource.cash = cashRewards;
            mr.headshots = headShotsNum;
            mr.kills = killZombieNum;
            mr.headshots = headShotsNum;
            mr.exp = waveExp + this.bestExp;
            mr.time = (int)(Time.time - startTime);
            mr.headshotCash = this.headshotCashRewards;
            mr.wave = wave;
            // This wave's resource plus every milestone bonus earned.
            mr.endlessResource = waveResource + bestWaveResource;
            isOver = true;
            endlessSniperController.ShowFailEffect();
            LevelController.GetInstance().transmitObject = mr;
            StartCoroutine(LoadScoreLevelDelay(3.5f));
        }
    }

	/// <summary>
	/// Same report as OnMissionFailed, also counted as a death, but loads the score scene at once.
	/// </summary>
	public void OnExit()
	{
		if (endlessSniperController != null && !isOver)
		{
			GameSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
			GameSetting.GetInstance().playerConfiguration.deaths++;
			GameSetting.GetInstance().playerConfiguration.shootHeadCount += headShotsNum;

			MissionReward mr = new MissionReward();
			mr.lostHP = endlessSniperController.getDamageReceiveRate();
			mr.isSuccess = false;
			mr.resource.gold = 0;
			mr.resource.cash = cashRewards;
			mr.headshots = headShotsNum;
			mr.kills = killZombieNum;
			mr.headshots = headShotsNum;
			mr.exp = waveExp + this.bestExp;
			mr.time = (int)(Time.time - startTime);
			mr.headshotCash = this.headshotCashRewards;
			mr.wave = wave;
			mr.endlessResource = waveResource + bestWaveResource;
			isOver = true;
			endlessSniperController.ShowFailEffect();
			LevelController.GetInstance().transmitObject = mr;
			StartCoroutine(LoadScoreLevelDelay(0));
		}
	}

	/// <summary>
	/// Saves weapon ammo through the controller before the score scene replaces this one.
	/// </summary>
	IEnumerator LoadScoreLevelDelay(float time)
    {
        yield return new WaitForSeconds(time);
        endlessSniperController.OnGameExit();
        LevelController.GetInstance().loadLevelWithClearStack("endlessSniperScore");
    }
    
	
}
