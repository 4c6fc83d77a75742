/*
 * Runs an eight-slot prize wheel. It builds a random set of prizes and saves it in the player
 * configuration, so the same wheel comes back on the next Start. It charges gold for reshuffles
 * and spins, and picks the winning slot by weight. OnSpin chooses the slot and hands a target
 * angle to SpinnerRotationItem, which calls OnSpinOver when it stops. SpinOver then opens the
 * prize popup, and closing that popup calls OnClosePrize, which marks the slot received, grants
 * the reward and rebuilds the wheel once all eight are taken. The "videospin" PlayerPrefs flag
 * records an ad-paid spin, hides the video buttons and lowers the next price tier by one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SpinnerManager : MonoBehaviour {
	/// <summary>
	/// Set when a spin starts and cleared only when a spin is refused for lack of gold or at the
	/// end of OnClosePrize, so shuffling and a second spin are blocked while a prize is still
	/// pending.
	/// </summary>
	private bool isInSpin = false;
	public UISprite f1;
	public UISprite f2;
	public UILabel l1;
	public UILabel l2;
	public AudioClip giftClip;
	public UICamera uicamera;
	
	/// <summary>
	/// Gold charged by OnShuffle, also shown in l1 by updateSpinInfo.
	/// </summary>
	public int shuffleCost = 10;
	/// <summary>
	/// Spin price per tier, indexed by how many slots have already been received (0 to 7), so it
	/// needs at least eight entries; a zero entry is shown as free.
	/// </summary>
	public int[] spinCost;
	private float minTotalRate = 30000f;
	
	/// <summary>
	/// Prize held in one slot: name picks both the sprite and the reward branch in OnClosePrize,
	/// and count is the amount granted (0 for single equipment items).
	/// </summary>
	private class SpinnerItem {
		public string name;
		public int count;
		private float _rate;
		public bool hasReceived;
		
		public SpinnerItem(string name, int count, float rate, bool hasReceived) {
			this.name = name;
			this.count = count;
			this.rate = rate;
			this.hasReceived = hasReceived;
		}
		
		public SpinnerItem(string name, float rate, bool hasReceived) {
			this.name = name;
			this.count = 0;
			this.rate = rate;
			this.hasReceived = hasReceived;
		}
		
		/// <summary>
		/// A received slot reports weight 0, which gives it an empty interval in OnSpin's weighted
		/// pick; saveSlots also stores this 0 for received slots.
		/// </summary>
		public float rate {
			get {
				if (hasReceived) {
					return 0f;
				}
				return _rate;
			}
			set {
				_rate = value;
			}
		}
	}
	
	/// <summary>
	/// Prize pools rebuilt by buildItemList; randomSlots draws 1 or 2 prizes from item1List, 3 from
	/// item3List and fills the rest from item4List.
	/// </summary>
	private List<SpinnerItem> item1List;
	private List<SpinnerItem> item3List;
	private List<SpinnerItem> item4List;
	
	/// <summary>
	/// Slot chosen by the last spin; SpinOver, ShowPrize and OnClosePrize all read it, so it must
	/// not change until the prize popup is closed.
	/// </summary>
	public int currentIndex = -1;
	/// <summary>
	/// The eight slots in wheel order, matching slotList by index and mirrored into
	/// playerConfiguration.spinnerItemList by saveSlots.
	/// </summary>
	private SpinnerItem[] slotItemList;
	public SpinnerSlot[] slotList;
	
	public UISprite maskBg;
	public SpinnerRotationItem rotationItem;
	public GameObject luckOfMoneyGameObject;
	public GameObject prizeGameObject;
	public Transform popupParent;
	public TopBarLogic topBar;
	public GameObject PopupWindowObject;
	public GameObject[] videoBtn;
	/// <summary>
	/// True only during the OnSpin call made inside the ad callback, letting that one spin skip the
	/// gold check and charge.
	/// </summary>
	private bool isFree = false;
	// Use this for initialization
	void Start () {
		GameSetting.GetInstance().checkSpinnerTime();
		int count = 0;
		if(GameSetting.GetInstance().playerConfiguration.spinnerItemList!=null) {
			for(int i=0;i<GameSetting.GetInstance().playerConfiguration.spinnerItemList.Length;i++) {
				if(GameSetting.GetInstance().playerConfiguration.spinnerItemList[i].hasReceived) {
					count ++;
				}
			}
		}
		// A saved wheel is reused only if it has exactly eight entries and at least one of them is
		// not yet received; otherwise a fresh wheel is built and saved.
		if(GameSetting.GetInstance().playerConfiguration.spinnerItemList!=null && GameSetting.GetInstance().playerConfiguration.spinnerItemList.Length==8 && count<8) {
			readSlots();
		} else {
			buildItemList();
			randomSlots();
		}
		updateData();
		updateSpinInfo();
		isInSpin = false;

		UpdateVideoBtn();
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so the video buttons show until an ad spin
	/// sets the flag to 1; shuffling or finishing the wheel sets it back to 0.
	/// </summary>
	private void UpdateVideoBtn() {
		for(int i=0;i<videoBtn.Length;i++) {
			videoBtn[i].SetActive(PlayerPrefs.GetInt("videospin")!=1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Creates new item objects on every call, so nothing from the previous wheel carries over;
	/// rates are relative weights compared only among the eight chosen slots.
	/// </summary>
	private void buildItemList() {
		item1List = new List<SpinnerItem>();
		item3List = new List<SpinnerItem>();
		item4List = new List<SpinnerItem>();
		int rand = 0;
		
		SpinnerItem cash1 = new SpinnerItem("cash1", 1500, 10000f, false);
		item4List.Add(cash1);
		SpinnerItem cash2 = new SpinnerItem("cash2", 3000, 5000f, false);
		item4List.Add(cash2);
		SpinnerItem cash3 = new SpinnerItem("cash3", 5000, 1000f, false);
		item4List.Add(cash3);
		SpinnerItem gold1 = new SpinnerItem("gold1", 5, 10000f, false);
		item4List.Add(gold1);
		SpinnerItem gold2 = new SpinnerItem("gold2", 15, 5000f, false);
		item4List.Add(gold2);
		SpinnerItem gold3 = new SpinnerItem("gold3", 30, 500f, false);
		item4List.Add(gold3);
		
		// The int overload of Random.Range excludes its upper bound, so Range(1,4) gives a count
		// of 1 to 3 and Range(1,3) gives 1 or 2.
		rand = UnityEngine.Random.Range(1,4);
		SpinnerItem normalGrenade = new SpinnerItem("normalGrenade", rand, 5000f, false);
		item3List.Add(normalGrenade);
		rand = UnityEngine.Random.Range(1,4);
		SpinnerItem highGrenade = new SpinnerItem("highGrenade", rand, 2000f, false);
		item3List.Add(highGrenade);
		rand = UnityEngine.Random.Range(1,4);
		SpinnerItem burnGrenade = new SpinnerItem("burnGrenade", rand, 2000f, false);
		item3List.Add(burnGrenade);
		rand = UnityEngine.Random.Range(1,4);
		SpinnerItem healthRecover = new SpinnerItem("healthRecover", rand, 5000f, false);
		item3List.Add(healthRecover);
		rand = UnityEngine.Random.Range(1,3);
		SpinnerItem timeFreeze = new SpinnerItem("timeFreeze", rand, 2000f, false);
		item3List.Add(timeFreeze);
		rand = UnityEngine.Random.Range(1,3);
		SpinnerItem headLargen = new SpinnerItem("headLargen", rand, 3000f, false);
		item3List.Add(headLargen);
		rand = UnityEngine.Random.Range(1,3);
		SpinnerItem zombieAttractTarget = new SpinnerItem("zombieAttractTarget", rand, 1000f, false);
		item3List.Add(zombieAttractTarget);
		
		// Equipment uses the count-less constructor, so count is 0, which hides the slot label and
		// makes OnClosePrize grant exactly one item or its compensation.
		SpinnerItem bulletProof1 = new SpinnerItem("bulletProof1", 50f, false);
		item1List.Add(bulletProof1);
		SpinnerItem bulletProof2 = new SpinnerItem("bulletProof2", 10f, false);
		item1List.Add(bulletProof2);
		SpinnerItem bulletProof3 = new SpinnerItem("bulletProof3", 5f, false);
		item1List.Add(bulletProof3);
		
		SpinnerItem glove1 = new SpinnerItem("glove1", 50f, false);
		item1List.Add(glove1);
		SpinnerItem glove2 = new SpinnerItem("glove2", 10f, false);
		item1List.Add(glove2);
		SpinnerItem glove3 = new SpinnerItem("glove3", 5f, false);
		item1List.Add(glove3);
		
		SpinnerItem goldenClip = new SpinnerItem("goldenClip", 1f, false);
		item1List.Add(goldenClip);
		SpinnerItem goldenBullet = new SpinnerItem("goldenBullet", 3f, false);
		item1List.Add(goldenBullet);
	}
	
	/// <summary>
	/// Slots are filled in pool order (item1List picks first, item4List picks last) and saved right
	/// away.
	/// </summary>
	private void randomSlots() {
		slotItemList = new SpinnerItem[8];
		List<SpinnerItem> resultList = new List<SpinnerItem>();
		
		// Range(1,3) yields 1 or 2 and Range(3,4) always 3, so item4List fills the remaining 3 or
		// 4 slots from its six items; e.g. 2 + 3 picks leave 3.
		resultList.AddRange(GetRandomItem(UnityEngine.Random.Range(1, 3), item1List));
		resultList.AddRange(GetRandomItem(UnityEngine.Random.Range(3, 4), item3List));
		resultList.AddRange(GetRandomItem(8-resultList.Count, item4List));
		
		slotItemList = resultList.ToArray();
		saveSlots();
	}
		
	
	/// <summary>
	/// Replaces the saved array with new entries copied from slotItemList and writes the settings;
	/// rate is read through the getter, so received slots are stored with weight 0.
	/// </summary>
	private void saveSlots() {
		GameSetting.GetInstance().playerConfiguration.spinnerItemList = new PlayerConfiguration.SpinnerItem[8];
		for(int i=0;i<8;i++) {
			PlayerConfiguration.SpinnerItem item = new PlayerConfiguration.SpinnerItem();
			item.name = slotItemList[i].name;
			item.count = slotItemList[i].count;
			item.rate = slotItemList[i].rate;
			item.hasReceived = slotItemList[i].hasReceived;
			GameSetting.GetInstance().playerConfiguration.spinnerItemList[i] = item;
		}
		GameSetting.GetInstance().save();
	}
	
	/// <summary>
	/// Rebuilds slotItemList from the saved entries; if the length check fails, slotItemList is
	/// left unchanged.
	/// </summary>
	private void readSlots() {
		if(GameSetting.GetInstance().playerConfiguration.spinnerItemList!=null && GameSetting.GetInstance().playerConfiguration.spinnerItemList.Length==8) {
			slotItemList = new SpinnerItem[8];
			for(int i=0;i<GameSetting.GetInstance().playerConfiguration.spinnerItemList.Length;i++) {
				PlayerConfiguration.SpinnerItem item = GameSetting.GetInstance().playerConfiguration.spinnerItemList[i];
				slotItemList[i] = new SpinnerItem(item.name, item.count, item.rate, item.hasReceived);
			}
		}
	}
	
	/// <summary>
	/// Partial shuffle of an index array: each of the first num positions is swapped with a random
	/// position anywhere in the list, then those num indices are returned, so the picks are
	/// distinct and num must not exceed itemList.Count. E.g. six items, num 3: [0,1,2,3,4,5], swap
	/// 0↔4 gives [4,1,2,3,0,5], swap 1↔4 gives [4,0,2,3,1,5], swap 2↔2 changes nothing, so items 4,
	/// 0 and 2 are returned.
	/// </summary>
	private List<SpinnerItem> GetRandomItem(int num, List<SpinnerItem> itemList) {
		List<SpinnerItem> resultList = new List<SpinnerItem>();
		int[] randomArray = new int[itemList.Count];
		for (int i = 0; i < itemList.Count; i++) {
			randomArray[i] = i;
		}
		for (int i = 0; i < num; i++) {
			int randomIndex = UnityEngine.Random.Range(0, itemList.Count);
			int temp = randomArray[i];
			randomArray[i] = randomArray[randomIndex];
			randomArray[randomIndex] = temp;
		}
		for (int i = 0; i < num; i++) {
			resultList.Add(itemList[randomArray[i]]);
		}
		return resultList;
	}
	
	/// <summary>
	/// Pushes each slot's count and name into the SpinnerSlot at the same index and hides received
	/// slots; slotList needs at least eight entries.
	/// </summary>
	private void updateData() {
		for(int i=0;i<8;i++) {
			slotList[i].setSlotContent(slotItemList[i].count, slotItemList[i].name);
			if(slotItemList[i].hasReceived) {
				slotList[i].gameObject.SetActive(false);
			} else {
				slotList[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Only allowed while the wheel is at rest and no prize is pending; a player short of gold gets
	/// the top-up popup and the wheel is left as it was.
	/// </summary>
	public void OnShuffle() {
		if(rotationItem.state==SpinnerRotationItem.State.Static && !isInSpin) {
			maskBg.gameObject.SetActive(false);
			if(GameSetting.GetInstance().playerConfiguration.resource.gold < shuffleCost) {
				ShowLuckOfMoney(new Resource(shuffleCost, 0));
				return;
			}
			if(GameSetting.GetInstance().playerConfiguration.resource.gold >= shuffleCost) {
				GameSetting.GetInstance().playerConfiguration.resource -= new Resource(shuffleCost, 0);
			}
			
			// Rebuild, save and redraw the wheel, then refresh the price labels and the top bar so
			// the deducted gold shows.
			buildItemList();
			randomSlots();
			updateData();
			updateSpinInfo();
			topBar.updateUserInfo();

			// A fresh wheel has no received slots, so the ad-spin flag is cleared and the video
			// buttons come back.
			PlayerPrefs.SetInt("videospin", 0);
			UpdateVideoBtn();
		}
	}
	/// <summary>
	/// Remembers whether music was on before the ad; both callbacks turn it back on if it was. The
	/// first callback runs OnSpin with isFree set only around that call, then sets the flag to 1,
	/// which hides the video buttons and keeps this spin from raising the next price.
	/// </summary>
	public void OnVideoSpin() {
		bool oldFlag = GameSetting.GetInstance().playerConfiguration.isMusicOn;
		
		AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd08,
		                      () => {
			isFree = true;
			OnSpin();
			isFree = false;

			topBar.showLoading(false);
			PlayerPrefs.SetInt("videospin", 1);
			UpdateVideoBtn();

			if (oldFlag)
			{
				GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
			}
		},
		                      () => {
			topBar.showLoading(false);
			
			if (oldFlag)
			{
				GameSetting.GetInstance().playerConfiguration.isMusicOn = true;
			}
		});
	}
	/// <summary>
	/// Locks input and the back button, charges the current tier price unless isFree, picks a
	/// weighted slot and sets the wheel moving; SpinOver releases the input lock and OnClosePrize
	/// clears isInSpin.
	/// </summary>
	public void OnSpin() {
		Debug.Log("OnSpin");
		if(!isInSpin) {
			isInSpin = true;
			uicamera.disableMouseOrTouch();
			topBar.goBack = false;
			if(rotationItem.state==SpinnerRotationItem.State.Static) {
				int cost = 0;
				int count = 0;
				//count spin item
				for(int i=0;i<slotItemList.Length;i++) {
					if(slotItemList[i].hasReceived) {
						count ++;
					}
				}
				// The slot won by the ad spin does not raise the price: e.g. three received slots
				// with the flag set gives spinCost[2].
				if(PlayerPrefs.GetInt("videospin")==1 && count>0) {
					count--;
				}
				cost = spinCost[count];

				// A refused spin undoes the locks taken above before returning, so the player can
				// try again after topping up.
				if(GameSetting.GetInstance().playerConfiguration.resource.gold < cost && !isFree) {
					ShowLuckOfMoney(new Resource(cost ,0));
					isInSpin = false;
					uicamera.enableMouseOrTouch();
					topBar.goBack = true;
					return;
				}
				if(GameSetting.GetInstance().playerConfiguration.resource.gold >= cost && !isFree) {
					GameSetting.GetInstance().playerConfiguration.resource -= new Resource(cost ,0);
				}
				
				maskBg.gameObject.SetActive(false);
				// rate[i] holds the running total before slot i, so slot i owns [rate[i], rate[i]
				// + its weight). E.g. weights 50, 5000, 2000, 5000, 10000, 5000, 1000, 500 give
				// starts 0, 50, 5050, 7050, 12050, 22050, 27050, 28050 and a total of 28550.
				float totalRate = 0f;
				float[] rate = new float[8];
				for(int i=0;i<8;i++) {
					rate[i] = totalRate;
					totalRate += slotItemList[i].rate;
				}

				
				// The first start above the random value belongs to the slot after the winner,
				// hence i-1, and a value past every start leaves index 7. E.g. 6000 is first below
				// 7050 at i=3, giving slot 2. Because rate[0] is 0 and the value is at least 0,
				// the test never passes at i=0.
				float randRate = UnityEngine.Random.Range(0f, totalRate);
				int index = 7;
				for(int i=0;i<8;i++) {
					Debug.Log("i:"+i+" "+rate[i]+" "+randRate);
					if(randRate<rate[i]) {
						index = i-1;
						break;
					}
				}
				currentIndex = index;
				
				//10-38
				float degree = (float)index * 45 + UnityEngine.Random.Range(10f, 38f);
				// The wheel plans its braking from this remaining angle plus its whole turns, so
				// deltaDegree must be set before calDownAccelerated, and switching the state to Up
				// starts the motion.
				rotationItem.deltaDegree = degree-rotationItem.transform.localRotation.eulerAngles.z;
				rotationItem.calDownAccelerated();
				rotationItem.state = SpinnerRotationItem.State.Up;
				
				updateSpinInfo();
				topBar.updateUserInfo();
			}
		}
		
	}
	public void OnSpinOver() {
		StartCoroutine(SpinOver());
	}
	/// <summary>
	/// Called when the wheel stops. The highlight fades in and out in a ping-pong loop, then after
	/// 1.5 seconds the prize popup opens and input and the back button are unlocked; isInSpin stays
	/// true until the popup closes.
	/// </summary>
	public IEnumerator SpinOver() {
		NGUITools.PlaySound(giftClip);
		maskBg.gameObject.SetActive(true);
		// Turns the highlight with the wheel, offset by (currentIndex-1) sectors; e.g. a stop at
		// 150 degrees with index 3 gives 60 degrees.
		maskBg.transform.localRotation = Quaternion.Euler(0, 0, rotationItem.transform.localRotation.eulerAngles.z-(currentIndex-1)*45);
		TweenAlpha fade = maskBg.gameObject.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.5f;
		fade.style = UITweener.Style.PingPong;
		yield return new WaitForSeconds(1.5f);
		ShowPrize();
		uicamera.enableMouseOrTouch();
		topBar.goBack = true;
		GameSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.PLAY_SPINNER);
		yield break;
	}
	
	public void OnClosePrize() {
		if(isInSpin) {
			Debug.Log("OnClosePrize");
			// Removes the TweenAlpha added in SpinOver, so the next spin does not add a second one
			// to the mask.
			Destroy(maskBg.GetComponent<TweenAlpha>());
			maskBg.gameObject.SetActive(false);
			
			SpinnerItem item = slotItemList[currentIndex];
			// The slot is marked and saved before the reward is granted; item is the same object
			// held in slotItemList, so its weight drops to 0 for later spins.
			item.hasReceived = true;
			saveSlots();
			// The prize type is read from the name: names starting with gold add count as the
			// first Resource value, the one OnShuffle charges against gold, and names starting
			// with cash add it as the second.
			if(item.name.StartsWith("gold")) {
				GameSetting.GetInstance().addResource(new Resource(item.count, 0));
			}
			if(item.name.StartsWith("cash")) {
				GameSetting.GetInstance().addResource(new Resource(0, item.count));
			}
			if(item.name=="normalGrenade") {
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.normalGrenade, item.count);
			}
			if(item.name=="highGrenade") {
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.highGrenade, item.count);
			}
			if(item.name=="burnGrenade") {
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.burnGrenade, item.count);
			}
			if(item.name=="healthRecover") {
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.healthRecover, item.count);
			}
			if(item.name=="timeFreeze") {
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.timeFreeze, item.count);
			}
			if(item.name=="headLargen") {
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.headLargen, item.count);
			}
			if(item.name=="zombieAttractTarget") {
				GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget, item.count);
			}
			// A player who already owns this equipment gets its resource value instead of a
			// duplicate; the prize popup makes the same ownership check before this grant, so what
			// it shows matches what is given.
			if(item.name=="glove1") {
				if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[0].id)>0) {
					GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.gloves[0].resource);
				} else {
					GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.gloves[0], 1);
				}
			}
			if(item.name=="glove2") {
				if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[1].id)>0) {
					GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.gloves[1].resource);
				} else {
					GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.gloves[1], 1);
				}
			}
			if(item.name=="glove3") {
				if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.gloves[2].id)>0) {
					GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.gloves[2].resource);
				} else {
					GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.gloves[2], 1);
				}
			}
			if(item.name=="bulletProof1") {
				if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[0].id)>0) {
					GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.bulletProofs[0].resource);
				} else {
					GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.bulletProofs[0], 1);
				}
			}
			if(item.name=="bulletProof2") {
				if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[1].id)>0) {
					GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.bulletProofs[1].resource);
				} else {
					GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.bulletProofs[1], 1);
				}
			}
			if(item.name=="bulletProof3") {
				if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].id)>0) {
					GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2].resource);
				} else {
					GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.bulletProofs[2], 1);
				}
			}
			if(item.name=="goldenClip") {
				if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenClip.id)>0) {
					GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.goldenClip.resource);
				} else {
					GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.goldenClip, 1);
				}
			}
			if(item.name=="goldenBullet") {
				if(GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.goldenBullet.id)>0) {
					GameSetting.GetInstance().addResource(GameSetting.GetInstance().weaponConfiguration.goldenBullet.resource);
				} else {
					GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.goldenBullet, 1);
				}
			}
			// Free spins are added and capped at 99.
			if(item.name=="freeSpin") {
				GameSetting.GetInstance().playerConfiguration.freeSpinCount += item.count;
				if(GameSetting.GetInstance().playerConfiguration.freeSpinCount>99) {
					GameSetting.GetInstance().playerConfiguration.freeSpinCount = 99;
				}
			}
			int count = 0;
			for(int i=0;i<slotItemList.Length;i++) {
				if(slotItemList[i].hasReceived) {
					count ++;
				}
			}
			// After the last slot is taken, a new wheel is built and saved and the ad spin is
			// offered again.
			if(count>=8) {
				buildItemList();
				randomSlots();

				PlayerPrefs.SetInt("videospin", 0);
				UpdateVideoBtn();
			}
			updateData();
			updateSpinInfo();
			topBar.updateUserInfo();
			// Saves the configuration after the rewards have been applied.
			GameSetting.GetInstance().save();
			isInSpin = false;
		}
	}
	
	/// <summary>
	/// Opens the top-up popup with the given amount (the full price, not the shortfall).
	/// </summary>
	public void ShowLuckOfMoney(Resource r) {
		GameObject popup = Instantiate(luckOfMoneyGameObject) as GameObject;
		// Position and scale are set after reparenting, so the popup sits centred under
		// popupParent at z -10 at scale 1.
		popup.transform.parent = popupParent;
		popup.transform.localPosition = new Vector3(0f, 0f, -10f);
		popup.transform.localScale = new Vector3(1f, 1f, 1f);
		popup.GetComponent<LuckOfMoneyController>().pushNotificationObject = gameObject;
		popup.GetComponent<LuckOfMoneyController>().resource = r;
		popup.GetComponent<LuckOfMoneyController>().updateData();
	}
	
	public void ShowPrize() {
		GameObject popup = Instantiate(prizeGameObject) as GameObject;
		popup.transform.parent = popupParent;
		popup.transform.localPosition = new Vector3(0f, 0f, -10f);
		popup.transform.localScale = new Vector3(1f, 1f, 1f);
		// currentIndex must still point at the won slot here, since OnClosePrize reads it again
		// when the popup closes.
		SpinnerItem item = slotItemList[currentIndex];
		popup.GetComponent<SpinnerPriceController>().spinnerManager = this;
		popup.GetComponent<SpinnerPriceController>().setSlotContent(item.count, item.name);
	}
	
	/// <summary>
	/// Leaves the spinner for the shop scene, with transmitObject set to bank.
	/// </summary>
	public void OnPushToBankLuckOfMoney() {
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
	}

	public void OnPushToBankLuckOfMoneyCash() {
		OnPushToBankLuckOfMoney();
	}
	
	/// <summary>
	/// Shows the shuffle price in l1 and the next spin price in l2, using the same tier count as
	/// OnSpin, so the two computations must stay in step.
	/// </summary>
	public void updateSpinInfo() {
		{
			f1.spriteName = "gold";
			l1.text = shuffleCost.ToString();

			int cost = 0;
			int count = 0;
			//count spin item
			for(int i=0;i<slotItemList.Length;i++) {
				if(slotItemList[i].hasReceived) {
					count ++;
				}
			}
			if(PlayerPrefs.GetInt("videospin")==1 && count>0) {
				count--;
			}
			cost = spinCost[count];

			// A zero price shows the free sprite with the text 1 instead of a gold amount.
			if(cost>0) {
				f2.spriteName = "gold";
				l2.text = cost.ToString();
			} else {
				f2.spriteName = "free";
				l2.text = "1";
			}
			f1.MakePixelPerfect();
			f2.MakePixelPerfect();
		}
	}
}
