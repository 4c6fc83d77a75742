using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Exposes whether the running story has finished, its story object, and the head shot and gold
/// rate that zombies report through, so callers need not depend on the concrete controller.
/// </summary>
public interface IStoryController
{
    bool isOver{ get;}
    GameObject currentStoryGameObject{ get;}
    void addHeadShot(int gold);
    float goldRate();
}

/// This class act as the Controller of the story
/// Its job is to receive the information from the story and update the UI.
public class StoryController : MonoBehaviour, IStoryController
{
	public SnipUIManager snipUIManager;


    private WeaponConfiguration.Glove glove;
	
	//The string of current story's name
	[HideInInspector]
	public string currentStoryName;
	
	//The game object of current story
    public GameObject currentStoryGameObject { get; set; }
	
	/// <summary>
	/// Test if the story is over.
	/// </summary>
	/// <value><c>true</c> if is over; otherwise, <c>false</c>.</value>
	public bool isOver
	{
		get
		{
			// Before any story is loaded there is nothing to finish, so this reports not over
			// rather than throwing.
			if(currentStoryGameObject == null) return false;
			// Assumes the story object carries an SFSM_Sniper_Zombie component; without one this
			// throws.
			return currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver;
		}
	}
	
	[HideInInspector]
	public bool isProtectMode;
	
	private float _protectTargetHpRate;
	public float protectTargetHpRate
	{
		get
		{
			return _protectTargetHpRate;
		}
	}
	
	private StaticMissionContent.Mission mission;
	// Use this for initialization
	void Start () 
	{
		Debug.Log("StoryController start");
		snipUIManager.storyController = this;
        glove = GameSetting.GetInstance().gloveWithId(GameSetting.GetInstance().playerConfiguration.glove.itemId);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	//event call fs stories/missions
	//after story has finished, TailOutro.Finished will call SendMessage("OnMissionSuccessfulStopGame")
	//after dieing, penalty.die() -> FPSPlayer.death will call StoryController.OnPlayerDie()
	//player die with TailOutro.isFinished as true will be ok
	void OnLevelWasLoaded()
	{
		// The mission is read from LevelController.nextMission on every level load, so it must be
		// set before the scene loads.
		mission         = LevelController.nextMission;
		Debug.Log("StoryController Get storyName:"+(mission != null ? mission.story : null));
		
		if(mission != null)
		{
			// Reuses a story object already in the scene under the mission's story name, and loads
			// the prefab from Resources/Story only when none is found.
			GameObject instantiatedStory = GameObject.Find(mission.story);
			if(instantiatedStory == null){
				instantiatedStory = GameObject.Instantiate(Resources.Load("Story/"+mission.story)) as GameObject;
			}
			// Renaming to the bare story name drops the "(Clone)" suffix, so later GameObject.Find
			// calls with mission.story locate this same object.
			instantiatedStory.name = mission.story;                
			SFSM_Sniper_Zombie sm = instantiatedStory.GetComponent<SFSM_Sniper_Zombie>();
			startStory(sm,mission);
            // The zombie check waits one second, so the story state machine can start and fill its
            // zombie types first.
            StartCoroutine(checkMeetZombiesDelay(sm));
            
		}
	}
    
    /// <summary>
    /// Restarts the current mission's story without the new-zombie check that a fresh level load
    /// runs.
    /// </summary>
    public void continueMission()
    {
        if(mission != null)
        {
            GameObject instantiatedStory = GameObject.Find(mission.story);
            if(instantiatedStory == null){
                instantiatedStory = GameObject.Instantiate(Resources.Load("Story/"+mission.story)) as GameObject;
            }
            instantiatedStory.name = mission.story;            
            SFSM_Sniper_Zombie sm = instantiatedStory.GetComponent<SFSM_Sniper_Zombie>();
            startStory(sm,mission);
        }
    }
	
	/// <summary>
	/// Called when Npc update hp rate.
	/// </summary>
	/// <param name="rate">Rate of the Npc's hp</param>
	public void OnNPCUpdateHp(float rate)
	{
		// The second argument -1 marks this as the protected NPC's health rather than the
		// player's.
		snipUIManager.OnUpdateHp(rate,-1);
		_protectTargetHpRate = rate;
	}
	

	/// <summary>
	/// Called when player die.
	/// </summary>
	public void OnPlayerDie()
	{
		if(currentStoryGameObject != null)
		{
			currentStoryGameObject.SendMessage("OnMissionFailed");
		}
	}
	
	public void OnNPCDie()
	{
		// Unlike OnPlayerDie this has no null check, so it assumes a story has already started.
		currentStoryGameObject.SendMessage("OnMissionFailed");
	}

    
    
	
	public void OnUpdateKillNum (int num,int sum)
	{
		if(snipUIManager != null)
		{
			snipUIManager.OnUpdateKillNum(num,sum);
		}
	}
	
	public void OnUpdateTime(float time)
	{
		if(snipUIManager != null)
		{
			snipUIManager.OnUpdateTime(time);
		}
	}

	/// <summary>
	/// The state machine is given its controller and mission before it is enabled, so its first
	/// update already sees them.
	/// </summary>
	private void startStory(SFSM_Sniper_Zombie sm,StaticMissionContent.Mission mission)
	{
		sm.storyController = this;
		sm.mission = mission;
		sm.enabled = true;
		
		// Protect mode is set again on every start, so a later story without a protect target
		// clears it.
		if(sm.storyEnemyType == SFSM_Sniper_Zombie.StoryEnemyType.Protect){
			isProtectMode = true;
		}else{
			isProtectMode = false;
		}
        
		snipUIManager.setStoryType(sm.storyType,sm.storyEnemyType);
        
        // The story name is kept here because the new-zombie check reads it later to skip the
        // notice in tutorials.
        currentStoryName = mission.story;
		currentStoryGameObject = sm.gameObject;
	}
    
    private IEnumerator checkMeetZombiesDelay(SFSM_Sniper_Zombie sm){
        yield return new WaitForSeconds(1f);
        checkMeetZombies(sm);
    }
	
	//pretest or tutorials
    //return meet all zombies
	private bool checkMeetZombies(SFSM_Sniper_Zombie sm){
		//what zombies we should meet
		string[] meetZombieTypes = GameSetting.GetInstance().playerConfiguration.meetZombieTypes;

        
        string[] zTypeInSFSM = sm.zombieTypes;
		for(int i=0; i<zTypeInSFSM.Length; i++){
			// Running variants count as their base type. For example "FatRun" becomes "Fat", and
			// the state machine's own array is changed in place.
			if(zTypeInSFSM[i].Contains("Run")){
				string str = zTypeInSFSM[i];
				zTypeInSFSM[i] = str.Remove(str.IndexOf("Run"),3);
			}
		}
		
		// Duplicates are removed so each type is compared and stored only once.
		List<string> zTypeList = new List<string>();
		
		for(int i=0; i<zTypeInSFSM.Length; i++){
			if(!zTypeList.Contains(zTypeInSFSM[i])){
				zTypeList.Add(zTypeInSFSM[i]);
			}
		}
		zTypeInSFSM = zTypeList.ToArray();

		//list of new zombie types
		//Check hasn't seen this zombie before
		List<string> newZombieTypes = new List<string>();
		// Used as a set: its keys become the union of the types in this story and those already
		// seen.
		Dictionary<string, bool> allTypes = new Dictionary<string, bool>();
		//get different types
		if(meetZombieTypes != null && meetZombieTypes.Length > 0){
			for(int i=0; i<zTypeInSFSM.Length; i++){
				bool meet = false;
				allTypes[ zTypeInSFSM[i] ] = true;
				for(int j=0; j<meetZombieTypes.Length; j++){
					if(zTypeInSFSM[i] == meetZombieTypes[j]){
						meet = true;
					}
				}
				if(!meet){
					newZombieTypes.Add(zTypeInSFSM[i]);
				}
			}
			for(int j=0; j<meetZombieTypes.Length; j++){
				allTypes[ meetZombieTypes[j] ] = true;
			}
			int count =0;
			string[] newMeetZombieTypes = new string[allTypes.Count];
			foreach(string key in allTypes.Keys){
				newMeetZombieTypes[count++] = key;
			}
			
			GameSetting.GetInstance().playerConfiguration.meetZombieTypes = newMeetZombieTypes;
			GameSetting.GetInstance().save();
			if(newZombieTypes.Count > 0){
                // Stories whose names start with "Tutorials" still record their types but never
                // open the new-zombie panel.
                if(!currentStoryName.StartsWith("Tutorials")){
                    Debug.Log("new Zombies:"+newZombieTypes);
                    snipUIManager.ShowNewZombieTypeController(newZombieTypes.ToArray());
                    return false;
                }else{
                    return true;
                }
			}
			else
				return true;
		}else{
			// With no record yet, every type in this first story counts as seen and nothing is
			// announced.
			meetZombieTypes = zTypeInSFSM;
			GameSetting.GetInstance().playerConfiguration.meetZombieTypes = meetZombieTypes;
			GameSetting.GetInstance().save();
			return true;
		}
	}

	/// <summary>
	/// Gold is scaled by the mission's cash rate only while a story is running. For example 10 gold
	/// at rate 1.5 gives 15, and the cast drops any fraction.
	/// </summary>
	public void addHeadShot(int gold){
		double zombieRate = 1;
		if(currentStoryGameObject != null){
			zombieRate = mission.zombieCashRate;
			gold = (int)(gold * zombieRate);
			currentStoryGameObject.SendMessage("addHeadShot",gold);
		}
		
		snipUIManager.ShowHeadShot(gold);
	}
    
    public void updateKillStreak(int num){
		snipUIManager.OnUpdateKillStreak(num);
    }
    
    //JSFSM has add to playerconfig direct
	public void addKillStreakGold(int gold){
    }
    
    /// <summary>
    /// A glove's increaseCash is a bonus on top of the base rate. For example 0.2 gives a rate of
    /// 1.2, and having no glove gives 1.
    /// </summary>
    public float goldRate(){
        if(glove == null)
            return 1f;
		return (float)glove.increaseCash+1f;
    }

    
    
	
	public void addShot(){
		if(currentStoryGameObject != null){
			currentStoryGameObject.SendMessage("addShot");
		}
	}
	
}
