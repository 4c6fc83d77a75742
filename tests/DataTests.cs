/*
 * Checks the player profile, the weapon table, purchases, daily tasks and mission rewards through
 * the GameSetting singleton. Most tests change the shared PlayerConfiguration, often through
 * Veteran, which also saves. They then call RenewProfile from GameTest and assert what the profile
 * holds afterwards. Tests that change process-wide state, such as the current culture or a bundled
 * table file, put it back in finally blocks.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// The profile, weapons, purchases, daily tasks and missions through GameSetting and the bundled data.
public class DataTests : GameTest {
	/// <summary>
	/// Both properties call GetInstance on every access, so after RenewProfile they reach whatever
	/// instance and configuration it leaves rather than a stale one.
	/// </summary>
	static GameSetting Game => GameSetting.GetInstance();
	static PlayerConfiguration Player => GameSetting.GetInstance().playerConfiguration;

	/// Ends the tutorial (so a restart keeps the profile), gives money and saves.
	static void Veteran(int gold, int cash) {
		// The other tests treat 49 as a finished tutorial, and InterruptedTutorialRewinds shows
		// that lower saved states are changed on reload.
		Player.tutorialsState = 49;
		Player.resource = new Resource(gold, cash);
		// Saving here lets a following RenewProfile see these values.
		Game.save();
	}

	[Fact]
	public void NewProfileIsBuiltSavedAndReadBack() {
		// A fresh profile starts at tutorial state 1 with 80 gold and 400 cash; Resource takes
		// gold first, as Veteran(7, 1234) giving gold 7 and cash 1234 shows.
		Assert.Equal(1, Player.tutorialsState);
		Assert.Equal(new Resource(80, 400), Player.resource);
		Assert.Equal(145, Player.missionPrecess.Length);
		Assert.True(PlayerPrefs.HasKey("PlayerConfigurationKey"));
		Assert.Equal(50, Game.getPackItemNum("20001"));

		Veteran(7, 1234);
		Player.experience = 250;
		Player.sensitivity = 0.75;
		// A second save is needed because experience and sensitivity were set after Veteran saved.
		Game.save();
		RenewProfile();

		Assert.Equal(49, Player.tutorialsState);
		Assert.Equal(1234, Player.cash);
		Assert.Equal(7, Player.gold);
		Assert.Equal(250, Player.experience);
		Assert.Equal(0.75, Player.sensitivity);
		Assert.Equal(14, Player.versionCode);

		// A damaged saved pack gives way to the bundled one, and the profile stays.
		PlayerPrefs.SetString("UserPackKey", "{\"pack\":[{\"id\":\"20001\",");
		RenewProfile();
		Assert.Equal(1234, Player.cash);
		Assert.Equal(50, Game.getPackItemNum("20001"));
	}

	/// <summary>
	/// Each row is saved state, expected state, cash, grenades. A state of 10 resets to 1 with the
	/// new player's 400 cash and no grenades. States of 20 and 35 rewind to 15 and 29 with that
	/// checkpoint's cash. A state of 15 is kept together with the 9999 cash.
	/// </summary>
	[Theory]
	[InlineData(10, 1, 400, 0)]
	[InlineData(20, 15, 400, 3)]
	[InlineData(35, 29, 3464, 3)]
	[InlineData(15, 15, 9999, 0)]
	public void InterruptedTutorialRewinds(int saved, int expected, int cash, int grenades) {
		// Cleared so the check on missionPrecess[0] shows whether the reload sets it, which
		// happens only on the rewind to 29.
		Player.missionPrecess[0] = false;
		Player.tutorialsState = saved;
		// These values differ from every checkpoint, so any rewind shows up in the cash and
		// grenade checks.
		Player.cash = 9999;
		Player.grenade.itemId = "700002";
		Game.save();
		RenewProfile();

		Assert.Equal(expected, Player.tutorialsState);
		Assert.Equal(cash, Player.cash);
		Assert.Equal("20001", Player.leftWeapon.itemId);
		Assert.Equal(expected == 29, Player.missionPrecess[0]);
		// A rewind swaps in the checkpoint's pack; a full reset the new player's.
		Assert.Equal(grenades, Game.getPackItemNum("700001"));
		// The equipped grenade survives only when the state was kept and lies above 14; the row
		// with 15 keeps "700002", and the reset from 10 clears it.
		Assert.Equal(saved == expected && saved > 14 ? "700002" : "", Player.grenade.itemId);
	}

	[Fact]
	public void WeaponsComeFromTheTableAndSavedSlotsAreEquipped() {
		Assert.Equal(11, Game.weapons.Length);
		Assert.Equal("Sniper", Game.weapons[3].name);
		Assert.Equal("AK47", Game.weapons[5].name);
		UserWeapon rifle = Game.weaponWithId("20001");
		Assert.Equal(3, rifle.maxLevel);
		// The next rifle level costs 0 gold and 800 cash.
		Assert.Equal(new Resource(0, 800), rifle.nextLevelResource);
		Assert.True(Game.weaponWithName("Katana").isMelee);
		Assert.Same(rifle, Game.mainWeapon);
		Assert.Null(Game.secondWeapon);
		Assert.Contains("\n", WordManager.Trim(Game.wordManager.GetWord(rifle.description)));

		Veteran(0, 0);
		// A free buy owns the AK47 at level 0, and after the reload both weapon slots come back
		// equipped.
		Game.weapons[5].FreeBuy();
		Game.secondWeapon = Game.weapons[5];
		RenewProfile();

		Assert.Equal("20001", Game.mainWeapon.id);
		Assert.Equal("AK47", Game.secondWeapon.name);
		Assert.Equal(0, Game.secondWeapon.level);

		// Dotted decimals keep their point where the locale uses a comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		try {
			// The German culture uses a comma for decimals, so a culture-bound parse of "0.6"
			// would not give 0.6.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			RenewProfile();
			Assert.Equal(0.6, Game.weaponWithId("20001").acc);
			Assert.Equal(0.67, Game.weaponWithId("20001").RreloadRate);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		// A row whose last column (feature) is empty still counts.
		string table = Path.Combine(AppContext.BaseDirectory, "Resources", "snip_zombie_weapon.txt"), text = File.ReadAllText(table);
		try {
			// Removes the first "none" in the file, which belongs to the first row's last column.
			// The finally block puts the file back because other tests read it.
			File.WriteAllText(table, text.Remove(text.IndexOf("none"), 4));
			Assert.Equal("", new WeaponTableData().rows[0].feature);
		} finally {
			File.WriteAllText(table, text);
		}
	}

	[Fact]
	public void DailyTasksRenewOnceADayAndRecordProgress() {
		PlayerConfiguration.DailyTask[] today = Game.dailyTaskController.todayTask();
		Assert.All(today, t => Assert.NotNull(t));
		// Today's fourth task is the same object as dailyTasks[9].
		Assert.Same(Player.dailyTasks[9], today[3]);

		Veteran(0, 0);
		// With the tutorial done and missions 2 and 3 finished, one COMPELETEALL record counts,
		// and a same-day checkTime keeps the progress at 1.
		Player.missionPrecess[2] = Player.missionPrecess[3] = true;
		Game.dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPELETEALL);
		Game.dailyTaskController.checkTime();
		Assert.Equal(1, Player.dailyTasks[9].process);

		Game.dailyTaskController.getReward(Player.dailyTasks[9]);
		Assert.True(Player.dailyTasks[9].isCollected);
		// Starting from 0 and 0, collecting this task pays 4 gold and 2500 cash.
		Assert.Equal(new Resource(4, 2500), Player.resource);

		// The last check time, stored as ticks, moves back a day, so checkTime treats the day as
		// new and resets both progress and collection.
		Player.lastChekDailyTaskTime = DateTime.Now.AddDays(-1).Ticks.ToString();
		Game.dailyTaskController.checkTime();
		Assert.Equal(0, Player.dailyTasks[9].process);
		Assert.False(Player.dailyTasks[9].isCollected);
	}

	[Fact]
	public void DailyTaskProgressWaitsForTheTutorialAndTwoMissions() {
		// The first record comes before the tutorial ends and the second comes after it but with
		// only mission 2 finished, so neither one counts.
		Game.dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPELETEALL);
		Player.tutorialsState = 49;
		Player.missionPrecess[2] = true;
		Game.dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPELETEALL);
		Assert.Equal(0, Player.dailyTasks[9].process);
	}

	[Fact]
	public void WeaponIsBoughtUpgradedAndRefusedWhenShort() {
		UserWeapon revolver = Game.weaponWithName("zuolun");
		// The new profile's 400 cash is not enough for the revolver.
		Assert.False(revolver.buy());
		Assert.False(revolver.hasWeapon());

		Veteran(0, 2500);
		// The first buy owns the revolver at level 0 with 30 rounds and the second upgrades it.
		// Together they take 2000 of the 2500, and the 500 left is too little for another upgrade.
		Assert.True(revolver.buy());
		Assert.Equal(0, revolver.level);
		Assert.Equal(30, revolver.restAmmo);
		Assert.True(revolver.buy());
		Assert.Equal(1, revolver.level);
		Assert.Equal(500, Player.cash);
		Assert.False(revolver.buy());

		UserWeapon rifle = Game.mainWeapon;
		// Rifle ammo costs 120 (500 becomes 380), and with only 100 cash the purchase is refused
		// and the reserve stays at 80.
		Assert.True(Game.buyAmmo(rifle));
		Assert.Equal(80, rifle.restAmmo);
		Assert.Equal(380, Player.cash);
		Player.cash = 100;
		Assert.False(Game.buyAmmo(rifle));
		Assert.Equal(80, rifle.restAmmo);
	}

	[Fact]
	public void ItemsAndCharactersAreBoughtEquippedAndSlotsUnlocked() {
		WeaponConfiguration config = Game.weaponConfiguration;
		// Two grenades cost more than the new profile's 80 gold and 400 cash.
		Assert.False(Game.buyItems(config.normalGrenade, 2));
		Veteran(25, 9000);
		Assert.True(Game.buyItems(config.normalGrenade, 2));
		Assert.Equal(2, Game.getPackItemNum("700001"));
		Game.equipGrenade(config.normalGrenade);
		Assert.Equal("700001", Player.grenade.itemId);

		Assert.True(Game.buyCharacter(config.bulletProofs[0]));
		Game.equipCharacter(config.bulletProofs[0]);
		Assert.Equal("300001", Player.bulletProof.itemId);
		// Two grenades and the first bullet-proof vest take 3600 cash in all and no gold.
		Assert.Equal(new Resource(25, 5400), Player.resource);

		Game.equipItem(config.healthRecover, 0);
		Game.equipItem(config.healthRecover, 2);
		// After equipping into slot 0 and then slot 2, only slot 2 holds the item.
		Assert.Equal("", Player.itemSlots[0].itemId);
		Assert.Equal("800001", Player.itemSlots[2].itemId);

		Assert.True(Game.unlockSlot(Player.itemSlots[1]));
		Assert.Equal(1, Player.itemSlots[1].unlockState);
		Assert.True(Game.unlockSlot(Player.rightWeapon));
		Assert.True(Player.shouldShowSwitchBtnHelper);
		Assert.False(Game.unlockSlot(Player.itemSlots[2]));
		// The two unlocks take 20 gold and 5000 cash, and the 5 gold and 400 cash left is not
		// enough for the third.
		Assert.Equal(new Resource(5, 400), Player.resource);
	}

	[Fact]
	public void FinishedMissionIsRecordedAndRewarded() {
		StaticMissionContent.Mission[] missions = Game.staticMissionContent.missions;
		Assert.StartsWith("Tutorials", missions[0].story);
		Assert.All(missions[2..], m => Assert.Contains(m.type, new[] { "boss", "killAll", "protect", "timeLimit" }));
		Veteran(0, 0);
		// One saved mission entry, for mission 5, which completing that mission removes.
		Player.missionInfoList = new[] { new PlayerConfiguration.MissionInfo { index = 5, x = 1, y = 2 } };

		StaticMissionContent.Mission m = missions[5];
		Game.completeMission(m);
		// Completing the same mission twice is counted once.
		Game.completeMission(m);
		// The final resource equals exactly the mission's gold and cash added here, so
		// completeMission itself pays nothing.
		Game.addResource(new Resource(m.gold, m.cash));
		Game.rewardItems(Game.GetItemWithId(m.reward_item_id), m.reward_item_num);

		Assert.True(Player.missionPrecess[5]);
		Assert.Equal(1, Player.completeMissionsCount);
		Assert.Equal(1, Player.additionCompleteMissionCount);
		Assert.Empty(Player.missionInfoList);
		Assert.Equal(new Resource(m.gold, m.cash), Player.resource);
		// Mission 5's reward leaves two of item 700001 in the pack.
		Assert.Equal(2, Game.getPackItemNum("700001"));
		Assert.Equal(Game.weaponConfiguration.normalGrenade, Game.levelupAwardConfiguration.levelupAwards[0].item);
	}
}
