/*
 * Runs the timed online reward panel: Update watches CountdownTimer to enable collecting and show
 * the remaining time, updateData fills the reward amounts and the lock message, and OnCollect
 * grants the reward. Collecting flies copies of the cash and gold icons to the top bar counters,
 * adds the resource and restarts the timer. After one second a coroutine removes the copies,
 * pulses the counters and refreshes the top bar.
 */
using UnityEngine;
using System.Collections;
using System;

public class OnlineRewardsViewController : MonoBehaviour {

	public UILabel cashLabel;
	public UILabel goldLabel;
	public UILabel timeLabel;

	public GameObject goldObject;
	public GameEntry gameEntry;

	public UISprite collectBg;

	public GameObject cashObject;
	public TopBarLogic topBarLogic;

	/// <summary>
	/// canReward latches once the timer ends and is cleared only by a collect, so the button sprite
	/// flips just once per cycle.
	/// </summary>
	private bool canReward;
	private bool isAnimation;
	private GameObject goldCopy;
	private GameObject cashCopy;

	public GameObject unlockWord;
	public GameObject rewardParent;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!canReward && CountdownTimer.IsEnd()) {
			canReward = true;
			collectBg.spriteName = "b1";
		}

		// Players below the unlock level see a zeroed clock.
		if(GameSetting.GetInstance().playerConfiguration.GetLevel() < CountdownTimer.unlockLevel){
			timeLabel.text = "00:00:00";
		}else{
			// GetTime is read as seconds, so 3725 shows as 01:02:05.
			timeLabel.text = TimeSpan.FromSeconds(CountdownTimer.GetTime()).ToString();
		}
	}

	public void updateData(){
		Resource resource = CountdownTimer.GetResource();
		cashLabel.text = "*" + resource.cash;
		goldLabel.text = "*" + resource.gold;

		// The gold icon hides when there is no gold, which also decides whether a gold copy is
		// shown flying.
		if (resource.gold <= 0) {
			goldObject.SetActive(false);
		}else{
			goldObject.SetActive(true);
		}

		if(GameSetting.GetInstance().playerConfiguration.GetLevel() < CountdownTimer.unlockLevel){
			unlockWord.SetActive(true);
			rewardParent.SetActive(false);
		}else{
			unlockWord.SetActive(false);
			rewardParent.SetActive(true);
		}
	}

	public void OnCollect()
	{
		if (canReward){
			isAnimation = true;

			// Copies fly instead of the originals, which stay in place for the next reward.
			goldCopy = Instantiate(goldObject) as GameObject;
			cashCopy = Instantiate(cashObject) as GameObject;

			goldCopy.transform.parent = goldObject.transform.parent;
			goldCopy.transform.localScale = goldObject.transform.localScale;
			goldCopy.transform.localPosition = goldObject.transform.localPosition;

			cashCopy.transform.parent = cashObject.transform.parent;
			cashCopy.transform.localScale = cashObject.transform.localScale;
			cashCopy.transform.localPosition = cashObject.transform.localPosition;

			Vector3 position = cashCopy.transform.position;
			// The middle path point mirrors the target's x across the start and sits halfway up:
			// going from x 0 toward x 1, it lands at x -1, so the icon swings away before arcing
			// in.
			float x = 2 * position.x - topBarLogic.cashLabel.transform.position.x;
			float y = (cashCopy.transform.position.y + topBarLogic.cashLabel.transform.position.y)/2;
			Vector3 topPoint = new Vector3(x, y, cashCopy.transform.position.z);

			Vector3[] path1 = {
				cashCopy.transform.position, 
				topPoint,
				new Vector3(topBarLogic.cashLabel.transform.position.x,topBarLogic.cashLabel.transform.position.y,cashCopy.transform.position.z)
			};
			iTween.MoveTo(cashCopy, iTween.Hash("path", path1, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time",1.0f));


			Vector3 position1 = goldCopy.transform.position;
			float x1 = 2 * position1.x - topBarLogic.goldLabel.transform.position.x;
			float y1 = (goldCopy.transform.position.y + topBarLogic.goldLabel.transform.position.y)/2;
			Vector3 topPoint1 = new Vector3(x1, y1, goldCopy.transform.position.z);
			
			Vector3[] path2 = {
				goldCopy.transform.position, 
				topPoint1,
				new Vector3(topBarLogic.goldLabel.transform.position.x,topBarLogic.goldLabel.transform.position.y,goldCopy.transform.position.z)
			};			
			iTween.MoveTo(goldCopy, iTween.Hash("path", path2, "islocal", false, "easetype", iTween.EaseType.easeInQuad, "time",1.0f));

			// The reward is read before DoStart restarts the timer, and whether there is gold is
			// captured now for the coroutine.
			Resource  resource = CountdownTimer.GetResource();
			GameSetting.GetInstance().addResource(resource);
			canReward = false;
			collectBg.spriteName = "grayBtn";
			CountdownTimer.DoStart();
			updateData();

			StartCoroutine(addResource(resource.gold > 0));
		}
	}

	IEnumerator addResource(bool hasGold){
		// Waits for the one-second flight to end.
		yield return new WaitForSeconds(1f);

		isAnimation = false;
		Destroy(cashCopy);
		Destroy(goldCopy);
		if(hasGold){
			gameEntry.topBarGoldObject.GetComponent<TweenScale>().enabled = true;
			gameEntry.topBarGoldObject.GetComponent<TweenScale>().Reset();
		}
		gameEntry.topBarCashObject.GetComponent<TweenScale>().enabled = true;
		gameEntry.topBarCashObject.GetComponent<TweenScale>().Reset();

		topBarLogic.updateUserInfo();
		gameEntry.updateTopBar();
		gameEntry.updateData();
	}

	public void OnClose()
	{
		gameEntry.updateTopBar();
		gameEntry.updateData();
		Destroy(gameObject);
	}
}
