/*
 * Builds and refreshes the daily-task panel. updateData destroys the old rows, creates cells for
 * the first two of today's tasks and counts how many are complete. updateAllTask repeats only the
 * count, and the cells call it after they change. When both shown tasks are complete and the final
 * reward is uncollected, the reward button turns active. OnReward then pays that reward and flies
 * gold and cash icons to the top bar before refreshing it.
 */
using UnityEngine;
using System.Collections;

public class DailyTaskViewController : MonoBehaviour {
	public GameEntry gameEntry;

	public GameObject cell;
	public Transform cellParent;

	public UILabel finishAllTaskLabel;
	public UISprite rewardBtnBg;
	/// <summary>
	/// Set only by the two counting methods; OnReward acts only when it is true.
	/// </summary>
	private bool canCollectAll;

	public GameObject goldObject;
	public GameObject cashObject;

	private GameObject goldCopy,cashCopy;
	private bool isAnimation = false;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void updateData(){
		
		PlayerConfiguration.DailyTask[] tasks = GameSetting.GetInstance().dailyTaskController.todayTask();
		if(tasks.Length != 4){
			Destroy(this.gameObject);
			return;
		} 
		int completedMissonCount = 0;
		foreach (Transform t in cellParent) {
			Destroy(t.gameObject);
		}
		// Only entries 0 and 1 get cells, and the label and button count against those two.
		for(int i=0;i<2;i++){
			GameObject go = Instantiate(cell) as GameObject;
			go.transform.parent = cellParent;
			go.transform.localPosition = new Vector3(0,0,0);
			go.transform.localScale = new Vector3(1,1,1);
			go.GetComponent<DailyTaskCell>().index = i;
			go.GetComponent<DailyTaskCell>().task = tasks[i];
			go.GetComponent<DailyTaskCell>().dailyTaskViewController = this;
			go.GetComponent<DailyTaskCell>().updateData();
			if(GameSetting.GetInstance().dailyTaskController.isTaskCompleted(tasks[i]))
				completedMissonCount ++;
		}
		cellParent.GetComponent<UIGrid>().Reposition();
		finishAllTaskLabel.text = "Finish all tasks "+completedMissonCount+"/2";

		// Index 3 holds the final reward. Once it is collected, the button stays gray even with
		// both tasks done.
		if(completedMissonCount == 2 && !tasks[3].isCollected){
			rewardBtnBg.spriteName ="b1";
			canCollectAll = true;
		}else{
			rewardBtnBg.spriteName = "grayBtn";
			canCollectAll = false;
		}
	}

	public void updateAllTask(){
		PlayerConfiguration.DailyTask[] tasks = GameSetting.GetInstance().dailyTaskController.todayTask();

		int completedMissonCount = 0;
		for(int i=0;i<2;i++){
			if(GameSetting.GetInstance().dailyTaskController.isTaskCompleted(tasks[i]))
				completedMissonCount ++;
		}
		finishAllTaskLabel.text = "Finish all tasks "+completedMissonCount+"/2";
		
		if(completedMissonCount == 2 && !tasks[3].isCollected){
			rewardBtnBg.spriteName ="b1";
			canCollectAll = true;
		}else{
			rewardBtnBg.spriteName = "grayBtn";
			canCollectAll = false;
		}
	}
	public void OnReward(){
		if(canCollectAll){
			//cash = 2500gold =4 set process = goalprocess for the daily reward
			PlayerConfiguration.DailyTask[] tasks = GameSetting.GetInstance().dailyTaskController.todayTask();
			// Forcing progress to the goal lets getReward's completion check pass. getReward still
			// refuses a task that is already collected.
			tasks[3].process= tasks[3].goalProcess;
			GameSetting.GetInstance().dailyTaskController.getReward(tasks[3]);

			goldCopy = Instantiate(goldObject) as GameObject ;
			cashCopy = Instantiate(cashObject) as GameObject ;
			goldCopy.transform.parent = goldObject.transform.parent;
			goldCopy.transform.localScale = goldObject.transform.localScale;
			goldCopy.transform.localPosition = goldObject.transform.localPosition;
			cashCopy.transform.parent = cashObject.transform.parent;
			cashCopy.transform.localScale = cashObject.transform.localScale;
			cashCopy.transform.localPosition = cashObject.transform.localPosition;
			// For the control point, x mirrors the label's x about the start (start 0 and label 1
			// give -1) and y is halfway. The icon therefore swings away before curving in to the
			// label.
			Vector3 pos1 = new Vector3(2*cashCopy.transform.position.x - gameEntry.topBarLogic.cashLabel.transform.position.x, (cashCopy.transform.position.y+gameEntry.topBarLogic.cashLabel.transform.position.y)/2 , cashCopy.transform.position.z);
			Vector3[] path1 = new Vector3[]{cashCopy.transform.position,pos1,new Vector3(gameEntry.topBarLogic.cashLabel.transform.position.x, gameEntry.topBarLogic.cashLabel.transform.position.y, cashCopy.transform.position.z)};
			iTween.MoveTo(cashCopy,iTween.Hash("path",path1,"islocal", false
			                              ,"easetype",iTween.EaseType.easeInQuad
			                               ,"time",1f));
			Vector3 pos2 = new Vector3(2*goldCopy.transform.position.x - gameEntry.topBarLogic.goldLabel.transform.position.x, (goldCopy.transform.position.y+gameEntry.topBarLogic.goldLabel.transform.position.y)/2 , goldCopy.transform.position.z);
			Vector3[] path2 = new Vector3[]{goldCopy.transform.position,pos2,new Vector3(gameEntry.topBarLogic.goldLabel.transform.position.x, gameEntry.topBarLogic.goldLabel.transform.position.y, cashCopy.transform.position.z)};
			iTween.MoveTo(goldCopy,iTween.Hash("path",path2,"islocal", false
			                             ,"easetype",iTween.EaseType.easeInQuad
			                             ,"time",1f));

			// Passing true pulses the gold counter. The cash pulse sits outside the if and runs on
			// every call.
			StartCoroutine(addResource(true));
			// After collection tasks[3].isCollected is true, so this grays the button and blocks a
			// second payout.
			updateAllTask();
		}
	}
	public IEnumerator addResource(bool hasGold){
		
		// Waits for the one-second tweens to finish before removing both clones.
		yield return new WaitForSeconds(1f);
		Destroy(cashCopy);
		Destroy(goldCopy);
		if(hasGold)
		{
			gameEntry.topBarGoldObject.GetComponent<TweenScale>().enabled = true ;
			gameEntry.topBarGoldObject.GetComponent<TweenScale>().Reset();
		}
		{
		gameEntry.topBarCashObject.GetComponent<TweenScale>().enabled = true ;
		gameEntry.topBarCashObject.GetComponent<TweenScale>().Reset();
		}
		gameEntry.updateTopBar();
		gameEntry.updateData();
	}
	/// <summary>
	/// Refreshes the entry screen and top bar before the panel destroys itself.
	/// </summary>
	public void OnClose(){
		gameEntry.updateData();
		gameEntry.updateTopBar();
		Destroy(this.gameObject);
	}

}
