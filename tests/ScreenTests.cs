using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// The menu screens' jobs, each driven through its own script as its buttons drive it.
public class ScreenTests : GameTest {
	static GameSetting Game => GameSetting.GetInstance();
	static PlayerConfiguration Player => Game.playerConfiguration;

	/// Nothing handed over from another test's scenes.
	public ScreenTests() => LevelController.GetInstance().transmitObject = null;

	/// A player past the tutorial with this much money; boots as the phone does, then opens scene.
	static void Open(string scene, int gold = 0, int cash = 0, int tutorial = 49) {
		Player.tutorialsState = tutorial;
		Player.resource = new Resource(gold, cash);
		Game.save();
		Scenes.Register();
		Application.LoadLevel("FirstLoad");
		Engine.Step();
		Application.LoadLevel(scene);
		Engine.Run(0.5f);
	}

	/// What a tapped button does: its function sent to its target, then a frame.
	static void Tap(Component target, string function) {
		target.SendMessage(function);
		Engine.Step();
	}

	static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

	/// The screen ran without an exception (the game's own error logs aside).
	static void Clean() {
		string e = Engine.Errors.FirstOrDefault(x => x.StartsWith("Exception"));
		Assert.True(e == null, e);
	}

	/// A tap on a loadout slot: the slot button (its script is not in src) focuses itself by name.
	static void Focus(EquipManagerLogic equip, string slot) {
		equip.SetForceSlot(GameObject.Find(slot), slot);
		Engine.Step();
	}

	static T Cell<T>(EquipManagerLogic equip, Func<T, bool> which) where T : Component =>
		equip.table.GetComponentsInChildren<T>().First(which);

	[Fact]
	public void MapShowsNextMissionsAndStartsOneThroughLoading() {
		for(int i = 0; i < 6; i++) Player.missionPrecess[i] = true;
		Open("GamePanel");
		GameEntry map = Find<GameEntry>();
		int[] shown = map.mapButtonPanel.GetComponentsInChildren<MapButton>().Select(b => b.missionIndex).OrderBy(i => i).ToArray();
		Assert.Equal(new[] { 6, 7, 8 }, shown);

		Tap(map.mapButtonPanel.GetComponentsInChildren<MapButton>().First(b => b.missionIndex == 6), "OnClick");
		MissionInfoController info = Find<MissionInfoController>();
		Assert.Same(Game.staticMissionContent.missions[6], info.mission);
		// Cash is its only reward: the other slots are hidden.
		Assert.Equal(new[] { true, false, false }, info.rewardSlotObjects.Select(o => o.activeSelf));
		Tap(info, "OnStart");
		Assert.True(map.grenadePopup.activeSelf);
		Tap(map, "CloseGrenadePopup");
		Assert.Equal("loading", Application.loadedLevelName);
		Engine.Run(3);
		Assert.Equal(Game.staticMissionContent.missions[6].scen, Application.loadedLevelName);
		Clean();
	}

	[Fact]
	public void LoadoutFillsSlotsAndUnlocksOrRefuses() {
		WeaponConfiguration c = Game.weaponConfiguration;
		Game.rewardItems(c.gloves[0], 1);
		Game.weapons[1].FreeBuy();
		Open("Equip", 100, 4000);
		EquipManagerLogic equip = Find<EquipManagerLogic>();

		Focus(equip, "item1Slot");
		Tap(Cell<EquipTableItemCell>(equip, x => x.item == c.timeFreeze), "OnEquip");
		Focus(equip, "grenadeSlot");
		Tap(Cell<EquipTableItemCell>(equip, x => x.item == c.highGrenade), "OnEquip");
		Focus(equip, "gloveSlot");
		Tap(Cell<EquipCharacterCell>(equip, x => x.characterItem == c.gloves[0]), "OnEquip");
		Focus(equip, "bulletProofSlot");
		Tap(Cell<EquipCharacterCell>(equip, x => x.characterItem == c.bulletProofs[0]), "OnBuy");
		Tap(Find<ShopCharacterBuyConfirm>(), "OnConfirm");
		Assert.Equal(new[] { c.timeFreeze.id, c.highGrenade.id, c.gloves[0].id, c.bulletProofs[0].id },
			new[] { Player.itemSlots[0].itemId, Player.grenade.itemId, Player.glove.itemId, Player.bulletProof.itemId });
		Assert.Equal(1000, Player.resource.cash);

		// The next item slot costs 5000 cash: refused, the luck-of-money popup offers the bank.
		Focus(equip, "item2Slot");
		Tap(Find<UnlockItemConfirm>(), "OnConfirm");
		Assert.Equal(0, Player.itemSlots[1].unlockState);
		Assert.Equal(5000, Find<LuckOfMoneyController>().resource.cash);
		Tap(Find<LuckOfMoneyController>(), "OnClose");
		Tap(Find<UnlockItemConfirm>(), "OnClose");
		// The second weapon slot is unlocked by a video, focused, and takes a weapon.
		Focus(equip, "secondWeaponSlot");
		Tap(Find<UnlockItemConfirm>(), "OnClickVideoBtn");
		Engine.Step();
		Assert.Equal(1, Player.rightWeapon.unlockState);
		Assert.Equal("secondWeaponSlot", equip.lastForceSlotName);
		Tap(Cell<EquipTableWeaponCell>(equip, x => x.weapon == Game.weapons[1]), "OnEquip");
		Assert.Same(Game.weapons[1], Game.secondWeapon);
		Assert.Equal(new[] { Game.weapons[1].name, c.highGrenade.altasName }, new[] { equip.secondWeaponSprite.spriteName, equip.grenadeSprite.spriteName });
		// Another gun is compared with the one in the focused slot.
		Tap(Cell<EquipTableWeaponCell>(equip, x => x.weapon == Game.weapons[0]), "OnCompare");
		Assert.Same(Game.weapons[1], Find<EquipWeaponCompareManager>().leftWeapon);
		Clean();
	}

	[Fact]
	public void WeaponScreenBuysUnlocksUpgradesAndEquips() {
		Open("weapon", 30, 2000);
		WeaponManagerLogic shop = Find<WeaponManagerLogic>();
		UserWeapon rifle = Game.weapons[0], shotgun = Game.weapons[1], revolver = Game.weapons[2], sniper = Game.weapons[3];
		Action<UserWeapon> select = w => Tap(shop.tableCellParent.GetComponentsInChildren<WeaponScenTableCell>().First(c => c.weapon == w), "OnClick");

		// The shotgun is above the player's level: unlocked for 10 gold, then equipped as 2, which
		// first unlocks the right slot (20 gold) and reopens the choice.
		select(shotgun);
		Assert.True(shotgun.isLocked);
		Tap(shop, "OnUpgradeBuy");
		Tap(Find<WeaponBuyConfirmLogic>(), "OnConfirm");
		Tap(Find<ChooseEquipIndexController>(), "OnEquipSecond");
		Tap(Find<UnlockItemConfirm>(), "OnConfirm");
		Tap(Find<ChooseEquipIndexController>(), "OnEquipSecond");
		Assert.Same(shotgun, Game.secondWeapon);
		Assert.Equal(new Resource(0, 2000), Player.resource);

		// The revolver is bought for cash and equipped as 1; the rifle is upgraded and gets ammo.
		select(revolver);
		Tap(shop, "OnUpgradeBuy");
		Tap(Find<WeaponBuyConfirmLogic>(), "OnConfirm");
		Tap(Find<ChooseEquipIndexController>(), "OnEquipMain");
		Assert.Same(revolver, Game.mainWeapon);
		select(rifle);
		Tap(shop, "OnUpgradeBuy");
		Tap(Find<WeaponBuyConfirmLogic>(), "OnConfirm");
		Assert.Equal(1, rifle.level);
		int ammo = Game.getPackItemNum(rifle.id);
		Tap(shop, "OnBuyAmmo");
		Assert.Equal(ammo + rifle.buyAmmoCount, Game.getPackItemNum(rifle.id));
		Assert.Equal(2000 - 1000 - 800 - rifle.buyAmmoResource().cash, Player.resource.cash);

		// Five videos give the Sniper's gift pack.
		select(sniper);
		Tap(shop, "OnClickBigGiftBtn");
		for(int i = 0; i < 5; i++) {
			Assert.False(sniper.hasWeapon());
			Tap(shop, "OnClickWatchAdBuyBtn");
			Engine.Step();
		}
		Assert.True(sniper.hasWeapon());
		Clean();
	}

	[Fact]
	public void ShopSellsGoodsAndListsTheBank() {
		WeaponConfiguration c = Game.weaponConfiguration;
		Open("shop", 0, 5000);
		ShopManagerLogic shop = Find<ShopManagerLogic>();
		Tap(shop.grid.GetComponentsInChildren<ShopCharacterCell>().First(x => x.item == c.bulletProofs[0]), "OnBuy");
		Tap(Find<ShopCharacterBuyConfirm>(), "OnConfirm");
		Assert.Equal(c.bulletProofs[0].id, Player.bulletProof.itemId);
		Tap(shop, "OnItems");
		int grenades = Game.getPackItemNum(c.normalGrenade.id);
		Tap(shop.grid.GetComponentsInChildren<ShopItemCell>().First(x => x.item == c.normalGrenade), "OnBuy");
		Tap(Find<ShopItemBuyConfirm>(), "OnConfirm");
		Assert.Equal(grenades + 5, Game.getPackItemNum(c.normalGrenade.id));

		Tap(shop, "OnBank");
		Assert.NotEmpty(shop.grid.GetComponentsInChildren<ShopBankItemCell>());
		Clean();
	}

	/// The result of a finished mission, handed to the score scene as the level does.
	static StaticMissionContent.Mission Finish(bool success, int mission = 4) {
		StaticMissionContent.Mission m = Game.staticMissionContent.missions[mission];
		LevelController.GetInstance().transmitObject = new MissionReward { isSuccess = success, mission = m, kills = 12 };
		return m;
	}

	[Fact]
	public void MissionResultPaysLevelsUpDoublesAndFlipsACard() {
		Player.experience = 60;
		StaticMissionContent.Mission m = Finish(true);
		Open("score", 0, 1000);
		ScoreController score = Find<ScoreController>();
		// Rank S (no HP lost) pays 1.5 times the mission's cash; level 2's award adds 500 cash, 2 gold.
		int pay = (int)(m.cash * 1.5f);
		Assert.Equal("score_S", score.rankSprite.spriteName);
		Assert.Equal(new[] { 2, 60 + m.exp }, new[] { Player.GetLevel(), Player.experience });
		Engine.Run(6);
		Assert.Equal(new Resource(m.gold + 2, 1000 + pay + 500), Player.resource);
		Assert.Equal(new[] { "12", pay.ToString() }, new[] { score.kills.text, score.cashSlot.label.text });
		Tap(score, "OnClickDoubleRewardBtn");
		Engine.Step();
		Assert.Equal(1000 + 2 * pay + 500, Player.resource.cash);

		// Closing (after the level-up popup) opens the flip round; a card is turned and paid.
		Tap(Find<LevelupController>(), "OnClose");
		Tap(score, "OnClose");
		Assert.True(score.PaiObj.activeSelf);
		GameObject card = GameObject.Find("Btn02");
		Tap(card.transform, "OnClick");
		Assert.False(card.activeSelf);
		Assert.Equal("2", score.residueNumLabel.text);
		Assert.True(score.PaiPropSpriteList[1].gameObject.activeSelf);
		Assert.StartsWith("X ", score.PaiPropNumList[1].text);
		Tap(score, "OnClickCloseAtRandomReward");
		Engine.Run(3);
		Assert.Equal("Equip", Application.loadedLevelName);
		Clean();
	}

	[Fact]
	public void SecondFailedMissionOffersARecommendationOnTheMap() {
		Game.failTimes = 1;
		Finish(false);
		Open("score", 0, 1000);
		Assert.Equal("score_D", Find<ScoreController>().rankSprite.spriteName);
		Assert.Equal(new Resource(0, 1000), Player.resource);
		Assert.Equal(0, Player.experience);
		Application.LoadLevel("GamePanel");
		Engine.Run(1);
		Assert.NotNull(Find<FailRecommendViewController>());
		Assert.Equal(0, Game.failTimes);
		Clean();
	}

	[Fact]
	public void DailyTasksPayEachTaskAndTheFinalReward() {
		Open("GamePanel");
		GameEntry map = Find<GameEntry>();
		Tap(map, "OnDailyTasks");
		DailyTaskViewController panel = Find<DailyTaskViewController>();
		PlayerConfiguration.DailyTask[] tasks = Game.dailyTaskController.todayTask();
		foreach(DailyTaskCell cell in panel.cellParent.GetComponentsInChildren<DailyTaskCell>()) {
			cell.task.process = cell.task.goalProcess;
			Tap(cell, "Collect");
		}
		Tap(panel, "OnReward");
		Engine.Run(1.5f);
		Assert.True(tasks[0].isCollected && tasks[1].isCollected && tasks[3].isCollected);
		Assert.Equal(new Resource(tasks[0].goldReward + tasks[1].goldReward + tasks[3].goldReward,
			tasks[0].cashReward + tasks[1].cashReward + tasks[3].cashReward), Player.resource);
		Assert.Equal(Player.resource.cash.ToString(), map.topBarLogic.cashLabel.text);
		Clean();
	}

	[Fact]
	public void OnlineRewardIsCollectedWhenTheCountdownEnds() {
		Player.experience = 1000;
		Open("GamePanel");
		Assert.Equal(5, Player.GetLevel());
		GameEntry map = Find<GameEntry>();
		Engine.Run(CountdownTimer.GetTime() + 2);
		Assert.True(CountdownTimer.IsEnd());
		Resource reward = CountdownTimer.GetResource();
		Tap(map, "OnOnlineRewards");
		Tap(Find<OnlineRewardsViewController>(), "OnCollect");
		Assert.Equal(reward, Player.resource);
		Assert.False(CountdownTimer.IsEnd());
		// The first scene loaded again keeps one timer, on the same step.
		int step = CountdownTimer.StepNum();
		Application.LoadLevel("FirstLoad");
		Engine.Run(0.1f);
		Assert.Equal(step, CountdownTimer.StepNum());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<CountdownTimer>());
		Clean();
	}

	[Fact]
	public void SpinnerSpinsFreeThenPaysThePrizeAndAsksForGold() {
		Open("Spinner");
		SpinnerManager spinner = Find<SpinnerManager>();
		int packs = Game.userPack.pack.Sum(p => p.num);
		Resource before = Player.resource;
		Tap(spinner, "OnSpin");
		Engine.Run(15);
		SpinnerPriceController prize = Find<SpinnerPriceController>();
		Tap(prize, "OnClose");
		Assert.True(Game.userPack.pack.Sum(p => p.num) > packs || Player.resource.gold + Player.resource.cash > 0 || Player.freeSpinCount > 0);
		// The next spin costs 100 gold; the popup's free gold opens the spinner's own offer.
		Tap(spinner, "OnSpin");
		Assert.Equal(100, Find<LuckOfMoneyController>().resource.gold);
		Tap(Find<LuckOfMoneyController>(), "OnFreeGold");
		Assert.NotNull(Find<PopupWindow>());
		Clean();
	}

	[Fact]
	public void SpecialOfferCountsDown() {
		for(int i = 0; i < 10; i++) Player.missionPrecess[i] = true;
		Open("GamePanel");
		SpecialOffPopupController offer = Find<SpecialOffPopupController>();
		Engine.Step();
		// 60 to 119 minutes are left.
		Assert.Matches(@"^(1:[0-5]\d|0:59):[0-5]\d$", offer.timeLabel.text);
		Clean();
	}

	[Fact]
	public void ProfileAndTopBarShowThePlayersNumbers() {
		Player.experience = 150;
		Player.killZombieCount = 321;
		Player.deaths = 4;
		Player.shootHeadCount = 99;
		for(int i = 0; i < 3; i++) Player.missionPrecess[i] = true;
		Open("profile", 12, 3456);
		ProfileManager profile = Find<ProfileManager>();
		TopBarLogic bar = Find<TopBarLogic>();
		Assert.Equal(new[] { "2", "3", "321", "4", "99", "Lv.2", "12", "3456" }, new[] { profile.level.text, profile.missions.text,
			profile.kills.text, profile.deaths.text, profile.headshots.text, bar.levelLabel.text, bar.goldLabel.text, bar.cashLabel.text });
		Assert.Equal(0.25f, profile.levelRateProgress.sliderValue);
		Clean();
	}

	[Fact]
	public void HolidayBoxesCreditTokensWhileTradesAndWeaponsCostThem() {
		WeaponConfiguration c = Game.weaponConfiguration;
		Open("JalranoShop", 20);
		JalranoShopViewController shop = Find<JalranoShopViewController>();
		// The first box is free and holds one hat and two or three kinds of token; the next costs 20 gold.
		Tap(shop, "OnBuyGift");
		JalranoResource first = Player.jalranoResource;
		Assert.Equal(1, first.hat);
		Assert.InRange((first.snow > 0 ? 1 : 0) + (first.tree > 0 ? 1 : 0) + (first.gingerbread > 0 ? 1 : 0), 2, 3);
		Tap(shop, "OnBuyGift");
		Assert.Equal(0, Player.resource.gold);
		Assert.True(Player.jalranoResource.snow + Player.jalranoResource.tree + Player.jalranoResource.gingerbread
			> first.snow + first.tree + first.gingerbread);

		Player.jalranoResource = new JalranoResource(5, 0, 5, 0);
		Tap(shop, "OnBuyTime");
		Tap(shop, "OnBuyTime");
		Assert.Equal(5, Game.getPackItemNum(c.timeFreeze.id));
		Assert.Equal(new JalranoResource(0, 0, 0, 0), Player.jalranoResource);

		Player.jalranoResource = new JalranoResource(30, 30, 0, 10);
		Tap(shop, "OnWeapon");
		Engine.Run(1);
		Tap(Find<JalranoWeaponManagerLogic>(), "OnUpgradeBuy");
		Assert.True(Game.weaponWithName("AK47_2").hasWeapon());
		Assert.Equal(new JalranoResource(0, 0, 0, 0), Player.jalranoResource);
		Clean();
	}

	[Fact]
	public void SlotMachineReelsSpinAndStopOnACell() {
		Open("slot");
		SlotController slot = Find<SlotController>();
		UIGrid[] reels = { slot.leftGrid, slot.midGrid, slot.rightGrid };
		float[] start = reels.Select(r => r.transform.position.y).ToArray();
		Tap(slot, "OnSpinLeft");
		Tap(slot, "OnSpinMid");
		Tap(slot, "OnSpinRight");
		Engine.Run(6);
		for(int i = 0; i < 3; i++) {
			float cells = (reels[i].transform.position.y - start[i]) / reels[i].cellHeight;
			Assert.True(cells >= 1);
			Assert.Equal(Mathf.Round(cells), cells, 3);
		}
		// Started again over its cells, a reel lays its new cells out from the first place.
		slot.SendMessage("Start");
		Engine.Step();
		Assert.Equal(0, reels[0].transform.GetChild(0).localPosition.x);
		// A spin of the same time moves the reel as far at 60 frames a second as at 30.
		SlotGrid left = reels[0].GetComponent<SlotGrid>();
		float wrap = reels[0].cellHeight * (reels[0].transform.childCount - 3);
		float[] moved = new[] { 1f / 30, 1f / 60 }.Select(frame => {
			Engine.frameTime = frame;
			float from = left.transform.position.y;
			left.startSlot(3.5f);
			Engine.Run(5);
			return ((left.transform.position.y - from) % wrap + wrap) % wrap / reels[0].cellHeight;
		}).ToArray();
		Engine.frameTime = 1f / 30;
		Assert.Equal(moved[0], moved[1], 3);
		Clean();
	}

	// ---- rules the screens rest on ----

	[Theory]
	[InlineData(17, 0, 1)]
	[InlineData(49, 0, 2)]
	public void MapShowsTheTutorialMissionOrTheNextOnes(int tutorial, int done, int first) {
		for(int i = 0; i < done; i++) Player.missionPrecess[i] = true;
		Open("GamePanel", tutorial: tutorial);
		MapButton[] shown = Find<GameEntry>().mapButtonPanel.GetComponentsInChildren<MapButton>();
		Assert.Equal(first, shown.Min(b => b.missionIndex));
		Assert.Equal(done < 4 ? 1 : 3, shown.Length);
		// Mission 2's first showing pops the special gift, once.
		Assert.Equal(first == 2, Find<SpecialGiftPopupController>() != null);
		Clean();
	}

	[Theory]
	[InlineData("Equip", "EquipManagerLogic", 0, 5000)]
	[InlineData("weapon", "WeaponManagerLogic", 30, 0)]
	[InlineData("Spinner", "SpinnerManager", 0, 100)]
	[InlineData("GamePanel", "PanelLogic", 0, 100)]
	[InlineData("JalranoShop", "JalranoShopViewController", 20, 0)]
	public void ShortageTakesThePlayerToTheBank(string scene, string screen, int gold, int cash) {
		Open(scene);
		GameObject.Find(screen).SendMessage("ShowLuckOfMoney", new Resource(gold, cash));
		Tap(Find<LuckOfMoneyController>(), "OnConfirm");
		Engine.Run(2);
		Assert.Equal("shop", Application.loadedLevelName);
		Assert.Equal(ShopManagerLogic.Force.BAMK, Find<ShopManagerLogic>().currentForce);
		Clean();
	}

	[Fact]
	public void PaidGiftPackGivesTheSniperGoldAndCash() {
		System.Func<string, string> unpaid = SwiftSDK.payAnswer;
		SwiftSDK.payAnswer = payId => "1," + payId;
		try {
			Open("GamePanel");
			Tap(Find<GameEntry>(), "OnClickGiftBuy");
			Engine.Step();
		} finally {
			SwiftSDK.payAnswer = unpaid;
		}
		Assert.True(Game.weapons[3].hasWeapon());
		Assert.Equal(new Resource(50, 10000), Player.resource);
		Assert.False(Find<GameEntry>().giftBtn.activeSelf);
		Clean();
	}

	[Fact]
	public void LockedItemSlotsUnlockInOrder() {
		Open("Equip", 100, 10000);
		EquipManagerLogic equip = Find<EquipManagerLogic>();
		// The third slot is asked for while the second is locked: the second is offered.
		Focus(equip, "item3Slot");
		UnlockItemConfirm confirm = Find<UnlockItemConfirm>();
		Assert.Equal(1, confirm.index);
		Tap(confirm, "OnConfirm");
		Assert.Equal(new[] { 1, 0 }, new[] { Player.itemSlots[1].unlockState, Player.itemSlots[2].unlockState });
		Assert.Equal(new Resource(100, 5000), Player.resource);
		Assert.Equal("item2Slot", equip.lastForceSlotName);
		Clean();
	}
}
