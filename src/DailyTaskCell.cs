/*
 * One row of the daily-task panel. After the view sets index, task and the view reference,
 * updateData shows the numbered name, the reward icon and amount, and either progress text or a
 * COLLECT or GO button. Each cell subscribes to the controller's taskListener on Start and
 * unsubscribes on OnDestroy, so a progress change redraws the row and recounts the panel. Collect
 * pays out through the controller, flies a copy of the reward icon to the top bar for one second,
 * and then pulses the matching counter.
 */
using UnityEngine;
using System.Collections;

public class DailyTaskCell : MonoBehaviour {
	public UILabel name;
	public UISprite rewardSprite;
	public UILabel rewardLabel;
	public GameObject btn;
	public UILabel btnLabel;
	public UILabel process;
	public PlayerConfiguration.DailyTask task;
	public int index;
	public DailyTaskViewController dailyTaskViewController;
	public GameObject rewardObject;
	/// <summary>
	/// Set by updateData and read by Collect, so updateData must have run before a collect.
	/// </summary>
	private bool isGold;

	private GameObject fly;
	// Use this for initialization
	void Start () {
		DailyTaskController dailyTaskController = GameSetting.GetInstance().dailyTaskController;
		dailyTaskController.taskListener += updateListener;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void updateListener(){
		updateData();
		dailyTaskViewController.updateAllTask();
	}
	public void updateData(){
		name.text = string.Empty + (index+1) + "." +task.name;
		// A positive cash reward takes priority, so a task that pays both currencies shows only
		// cash.
		if(task.cashReward > 0){
			rewardSprite.spriteName = "cash";
			rewardSprite.MakePixelPerfect();
			rewardLabel.text = "*" + task.cashReward;
			isGold = false;
		}else{
			rewardSprite.spriteName = "gold";
			rewardSprite.MakePixelPerfect();
			rewardLabel.text = "*" + task.goldReward;
			isGold = true;
		}

		// There are three states: ready to collect, already collected, or still in progress.
		if(GameSetting.GetInstance().dailyTaskController.isTaskCompleted(task) && !task.isCollected){
			process.gameObject.SetActive(false);
			btn.SetActive(true);
			btnLabel.text ="COLLECT";
		}else if(task.isCollected){
			process.gameObject.SetActive(true);
			btn.SetActive(false);
			process.text = "Completed";
		}else{
			process.gameObject.SetActive(true);
			btn.SetActive(false);
			process.text = string.Empty + task.process + "/" + task.goalProcess; 
		
			// The task in slot 8 shows a GO button in place of its count until it is completed.
			if(task == GameSetting.GetInstance().playerConfiguration.dailyTasks[8]){

				process.gameObject.SetActive(false);
				btn.SetActive(true);
				btnLabel.text ="GO";
			}
		}


	}
	public void Collect(){
		if(GameSetting.GetInstance().dailyTaskController.isTaskCompleted(task) && !task.isCollected){

			GameSetting.GetInstance().dailyTaskController.getReward(task);
			// The clone takes the template's parent, scale and position, so it starts exactly on
			// the icon. The target keeps the clone's own z, so only x and y move in world space.
			fly = Instantiate(rewardObject) as GameObject ;
			fly.transform.parent = rewardObject.transform.parent;
			fly.transform.localScale = rewardObject.transform.localScale;
			fly.transform.localPosition = rewardObject.transform.localPosition;

			Vector3 pos = new Vector3();
			if(isGold == true)
				pos = new Vector3(dailyTaskViewController.gameEntry.topBarLogic.goldLabel.transform.position.x, dailyTaskViewController.gameEntry.topBarLogic.goldLabel.transform.position.y, fly.transform.position.z);
			else
				pos = new Vector3(dailyTaskViewController.gameEntry.topBarLogic.cashLabel.transform.position.x, dailyTaskViewController.gameEntry.topBarLogic.cashLabel.transform.position.y, fly.transform.position.z);
			
			iTween.MoveTo(fly,iTween.Hash("position",pos,"islocal", false
			                               ,"easetype",iTween.EaseType.easeInQuad
			                              ,"time",1f));
			
			// The coroutine's one-second wait matches the tween time, so the clone disappears as
			// it arrives.
			StartCoroutine(addResource(isGold));

		}else if(task == GameSetting.GetInstance().playerConfiguration.dailyTasks[8]){
		}
		updateData();
		dailyTaskViewController.updateAllTask();
	}
	
	public IEnumerator addResource(bool hasGold){
		
		yield return new WaitForSeconds(1f);
		Destroy(fly);
		
		if(hasGold)
		{
			dailyTaskViewController.gameEntry.topBarGoldObject.GetComponent<TweenScale>().enabled = true ;
			dailyTaskViewController.gameEntry.topBarGoldObject.GetComponent<TweenScale>().Reset();
		}
		else
		{
			dailyTaskViewController.gameEntry.topBarCashObject.GetComponent<TweenScale>().enabled = true ;
			dailyTaskViewController.gameEntry.topBarCashObject.GetComponent<TweenScale>().Reset();
		}
		
		dailyTaskViewController.gameEntry.updateTopBar();
	}
	void OnDestroy(){
		DailyTaskController dailyTaskController = GameSetting.GetInstance().dailyTaskController;
		// Keeps the controller's delegate from calling into a destroyed cell.
		dailyTaskController.taskListener -= updateListener;
	}
}
