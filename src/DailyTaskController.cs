/*
 * Keeps ten daily-task slots in the player configuration, where slot i matches enum value i. On
 * each new local calendar day, checkTime rebuilds all ten slots and flags exactly four as today's
 * tasks: one of slots 0–2, one of slots 3–5, slot 6 or 7 or else slot 8, and always slot 9.
 * Gameplay calls addTaskRecord to advance progress and notify taskListener subscribers. The views
 * read todayTask, and getReward pays out and saves.
 */
using UnityEngine;

public class DailyTaskController  {
	public enum Type{
		KILL_ZOMBIE,
		HEADSHOT,
		COMPLETEMISSION,
		GETS,
		COMPELETE_PROTECT_MISSION,
		KILL_ZOMBIE_WITH_GENERAD,
		UPGRADE_WEAPON,
		PLAY_SPINNER,
		OFFWALL,
		COMPELETEALL
	};

	public System.Action taskListener;

	private GameSetting gameSetting ;
	/// <summary>
	/// Replaces the list with ten fresh tasks when it is missing or shorter than ten, because
	/// checkTime and todayTask index slots 0 to 9.
	/// </summary>
	public DailyTaskController(GameSetting gameSetting){
		this.gameSetting = gameSetting;
		//init
		if(gameSetting.playerConfiguration.dailyTasks == null || gameSetting.playerConfiguration.dailyTasks.Length < 10){
			gameSetting.playerConfiguration.dailyTasks = new PlayerConfiguration.DailyTask[10];
			for(int i=0;i<10;i++){
				gameSetting.playerConfiguration.dailyTasks[i] = new PlayerConfiguration.DailyTask();
			}
		}
		checkTime();

	}

	public void addTaskRecord(Type type){
		// Progress counts only after the tutorials and more than one completed mission. It counts
		// only for a flagged slot still below its goal. The listener still fires when nothing was
		// added.
		if(gameSetting.isTutorialsOver &&gameSetting.playerConfiguration.completeMissionsCount>1){
		if(gameSetting.playerConfiguration.dailyTasks != null && gameSetting.playerConfiguration.dailyTasks.Length > 9){ 
			if(((int)type) <= 10 && gameSetting.playerConfiguration.dailyTasks[(int)type].process < gameSetting.playerConfiguration.dailyTasks[(int)type].goalProcess &&
			   gameSetting.playerConfiguration.dailyTasks[(int)type].isDailyTask){

				gameSetting.playerConfiguration.dailyTasks[(int)type].process ++;

			}		
			if(taskListener != null){
				taskListener();
			}	
		}
		}
	}

	public bool isTaskCompleted(PlayerConfiguration.DailyTask d){

		if(d.process >= d.goalProcess &&d.isDailyTask)
			return true;

		return false;
	}

	/// <summary>
	/// Pays cash and gold, either of which may be zero, then marks the task collected and saves.
	/// Later calls on the same task do nothing.
	/// </summary>
	public void getReward(PlayerConfiguration.DailyTask d){
		if(d.process >= d.goalProcess &&d.isDailyTask&& !d.isCollected){
			gameSetting.addCash(d.cashReward);
			gameSetting.addGold(d.goldReward);
			d.isCollected = true;
			gameSetting.save();
		}
	}
	public bool isAllCollect(){
		PlayerConfiguration.DailyTask[] tasks =todayTask();
		foreach(PlayerConfiguration.DailyTask t in tasks){
			if(!t.isCollected)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Copies the flagged slots, in slot order, into four places. With checkTime's four flags,
	/// index 3 is always slot 9, the final reward. The method expects at most four flagged slots;
	/// fewer leave null entries.
	/// </summary>
	public PlayerConfiguration.DailyTask[] todayTask(){
		PlayerConfiguration.DailyTask[] tasks = new PlayerConfiguration.DailyTask[4];
		int j= 0;
		for(int i=0;i<10;i++){
			if(gameSetting.playerConfiguration.dailyTasks[i].isDailyTask)
				tasks[j++] = gameSetting.playerConfiguration.dailyTasks[i];
		}
		return tasks;
	}

	/// <summary>
	/// Checks only the first three entries. The final reward at index 3 also counts as waiting once
	/// all three are done and it is still uncollected.
	/// </summary>
	public bool hasCompletedMissionButNotGetReward(){
		PlayerConfiguration.DailyTask[] tasks = todayTask();
		int num = 0;//the num of completed missions
		for(int i=0;i<3;i++){
			if(isTaskCompleted(tasks[i])){
				num++;
			}
			if(isTaskCompleted(tasks[i])&& !tasks[i].isCollected){
				return true;
			}
		}	
		//if complete the 3 'other mission', can show the daily reward
		if(num==3 && !tasks[3].isCollected)
			return true;
		return false;
	}

	public void checkTime(){
		// Dividing ticks by 10^7, 60, 60 and 24 gives whole days, so two times on the same local
		// date compare equal. For example, 23:59 and 00:01 the next day differ by one. The stored
		// string must parse as a long.
		long lastTime = long.Parse(gameSetting.playerConfiguration.lastChekDailyTaskTime)/10000000L/60L/60L/24L;
		long curTime = System.DateTime.Now.ToLocalTime().Ticks/10000000L/60L/60L/24L;
		// The stamp is rewritten on every call, before the comparison.
		gameSetting.playerConfiguration.lastChekDailyTaskTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();
		if(curTime > lastTime){
			//init
			for(int i=0;i<10;i++){
				gameSetting.playerConfiguration.dailyTasks[i] = new PlayerConfiguration.DailyTask();
			}
		
		
			gameSetting.playerConfiguration.dailyTasks[Random.Range(0,3)].isDailyTask = true;//0,1,2
			gameSetting.playerConfiguration.dailyTasks[Random.Range(3,6)].isDailyTask = true;//3,4,5
			if(gameSetting.playerConfiguration.isRMBPlayer){
				gameSetting.playerConfiguration.dailyTasks[Random.Range(6,8)].isDailyTask = true;//6,7
			}else{
				gameSetting.playerConfiguration.dailyTasks[8].isDailyTask = true;
			}
			gameSetting.playerConfiguration.dailyTasks[9].isDailyTask = true;

			//init cash ,gold ,name ,goalprocess

			for(int i=0 ;i<10;i++){
				PlayerConfiguration.DailyTask t = gameSetting.playerConfiguration.dailyTasks[i];
				switch(i){
				case 0:
					// Each randomized slot uses a coin flip to choose the smaller or larger goal
					// and reward. For example, slot 0 is 100 kills for 1000 cash or 200 kills for
					// 2000 cash.
					bool isTwo = UnityEngine.Random.Range(0,2) == 0 ? true:false;
					t.goalProcess = isTwo ?100:200;
					t.cashReward = isTwo ? 1000:2000;
					t.name = "Kill " + t.goalProcess.ToString()+" Zombies";
					break;
				case 1:
					bool isTwo2 = UnityEngine.Random.Range(0,2) == 0 ? true:false;
					t.goalProcess = isTwo2 ?50:100;
					t.cashReward = isTwo2 ? 1000:2000;
					t.name = "Get " + t.goalProcess.ToString()+" Headshots";
					break;
				case 2:
					bool isTwo3 = UnityEngine.Random.Range(0,2) == 0 ? true:false;
					t.goalProcess = isTwo3 ?3:5;
					t.cashReward = isTwo3 ? 500:1000;
					t.name = "Compelte " + t.goalProcess.ToString()+" Missions";
					break;
				case 3:
					t.goalProcess = 1;
					t.goldReward = 3;
					t.name = "Complete a mission with an S rating";
					break;
				case 4:
					t.goalProcess = 1;
					t.goldReward = 2;
					t.name = "Complete a Protection mission";
					break;
				case 5:
					bool isTwo5 = UnityEngine.Random.Range(0,2) == 0 ? true:false;
					t.goalProcess = isTwo5 ?25:50;
					t.goldReward = isTwo5 ? 2:5;
					t.name = "Kill " + t.goalProcess+" Zombies using Grenades";
					break;
				case 6:
					bool isTwo6 = UnityEngine.Random.Range(0,2) == 0 ? true:false;
					t.goalProcess = isTwo6 ?1:3;
					t.goldReward = isTwo6 ? 2:4;
					t.name = "Upgrade weapon" + t.goalProcess+" times";
					break;
				case 7:
					t.goalProcess = 3;
					t.goldReward = 5;
					t.name = "Try the Luck Spinner "+ t.goalProcess+" times";
					break;
				case 8:
					t.goalProcess = 1;
					t.goldReward = 8;
					t.name = "Complete an offer on the OfferWall";
					break;
				case 9:
					t.goalProcess = 1;
					t.cashReward = 2500;
					t.goldReward = 4;
					t.name = "Daily Task Rewards";
					break;
				}
			}


		}



	}

}
