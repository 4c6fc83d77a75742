/*
 * Each test loads a story mission as the map would and drives the engine clock with Engine.Run and
 * Engine.Step, then checks zombies, rewards, items and the pause menu against the GameSetting
 * profile. Play builds the level from mission i of the static content. StateOf reads a zombie's
 * private state machine by reflection, and Reaches polls it until the wanted state. Shared state
 * is the GameSetting singleton and LevelController's transmitObject, which carries the
 * MissionReward to the score scene. GameTest gives every test fresh prefs, a fresh engine and a
 * fresh profile.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// A story mission in its level, as the host builds it: the story machine, its events, the
/// zombies, the player's items, the pause menu and the score scene.
public class MissionTests : GameTest {
	/// <summary>
	/// Goes through GetInstance on each use, so after RenewProfile it returns the profile rebuilt
	/// from PlayerPrefs; the pause test relies on this to prove settings were saved.
	/// </summary>
	static GameSetting Setting { get { return GameSetting.GetInstance(); } }

	/// Loads mission i's level the way the map does; the story starts on the level's load.
	static SFSM_Sniper_Zombie Play(int i) {
		Scenes.Register();
		// FirstLoad is loaded and built by one step before the mission level loads.
		Application.LoadLevel("FirstLoad");
		Engine.Step();
		// 49 is the state the full tutorial walk in HostTests ends at, so the mission runs for a
		// player past the tutorial.
		Setting.playerConfiguration.tutorialsState = 49;
		StaticMissionContent.Mission m = Setting.staticMissionContent.missions[i];
		// Set before LoadLevel so it is in place when the level loads; the first test checks that
		// each spawned zombie's mission is this one.
		LevelController.nextMission = m;
		Application.LoadLevel(m.scen);
		Engine.Step();
		// Returns null if the level holds no SFSM_Sniper_Zombie.
		return Object.FindObjectOfType<SFSM_Sniper_Zombie>();
	}

	static T Find<T>() where T : Object {
		return Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// The prefab at Zombies/type must carry FSMZombieAI on its root, or GetComponent gives null;
	/// its Start has not run until the next step.
	/// </summary>
	static FSMZombieAI Spawn(string type, Vector3 at) {
		return ((GameObject)Object.Instantiate(Resources.Load("Zombies/" + type), at, Quaternion.identity)).GetComponent<FSMZombieAI>();
	}

	static string StateOf(FSMZombieAI z) {
		// Reads the private stateMachine field, so renaming that field breaks every state check;
		// First throws if the current state is not a value in z.states.
		FSMStateMachine m = (FSMStateMachine)typeof(FSMZombieAI).GetField("stateMachine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(z);
		return z.states.First(p => p.Value == m.currentState).Key;
	}

	/// Runs until the zombie is in the state, for at most the given seconds.
	static bool Reaches(FSMZombieAI z, string state, float seconds) {
		// The check comes before each run, so a zombie already in the state returns true at once;
		// a destroyed zombie compares equal to null and just runs out the time, giving false.
		for (float t = 0; t < seconds; t += 0.1f) {
			if (z != null && StateOf(z) == state) return true;
			Engine.Run(0.1f);
		}
		return false;
	}

	// ---- the jobs ----

	[Fact]
	public void MissionStartsItsStoryAndTheEventsSpawnZombies() {
		SFSM_Sniper_Zombie story = Play(2);
		StoryController sc = Find<StoryController>();
		Assert.Same(story.gameObject, sc.currentStoryGameObject);
		Assert.Equal("Story_killAll", story.name);
		// Five seconds lets the story's events spawn their zombies.
		Engine.Run(5);
		FSMZombieAI[] zombies = story.GetComponentInChildren<ZombieGeneratorV2>().GetComponentsInChildren<FSMZombieAI>();
		Assert.Equal(3, zombies.Length);
		Assert.All(zombies, z => Assert.Same(Setting.staticMissionContent.missions[2], z.mission));
		// Sorted because the order the types are met in is not part of the rule.
		Assert.Equal(new[] { "FemaleZombie1", "MaleZombie1" }, Setting.playerConfiguration.meetZombieTypes.OrderBy(s => s));
	}

	[Fact]
	public void HeadAndBodyHitsDamageAZombieAndTheKillIsCountedAndPaid() {
		SFSM_Sniper_Zombie story = Play(2);
		Engine.Run(1.5f);
		FSMZombieAI zombie = story.GetComponentInChildren<FSMZombieAI>();
		int cash = Setting.playerConfiguration.resource.cash;
		// A body hit of 10 takes 100 to 90.
		zombie.GetComponentInChildren<ZombieBody>().ApplyDamage(10);
		Assert.Equal(90, zombie.hp);
		// A head hit of 45 takes the remaining 90, so a head hit counts at least double a body
		// hit.
		zombie.GetComponentInChildren<ZombieHead>().ApplyDamage(45);
		Assert.Equal(0, zombie.hp);
		Assert.Equal("die", StateOf(zombie));
		Assert.Equal(1, story.killZombieNum);
		Assert.Equal(1, story.headShotsNum);
		// A kill pays the zombie's gold (10); the killing head shot half of it.
		Assert.Equal(10, story.cashRewards);
		Assert.Equal(5, story.headshotCashRewards);
		// 10 for the kill plus 5 for the head shot.
		Assert.Equal(cash + 15, Setting.playerConfiguration.resource.cash);
	}

	[Fact]
	public void ZombiesWalkToThePlayerAttackAndHurtHim() {
		SFSM_Sniper_Zombie story = Play(2);
		Engine.Run(1.5f);
		FSMZombieAI zombie = story.GetComponentInChildren<FSMZombieAI>();
		float start = zombie.getDistance();
		// Twenty seconds at most, polled every 0.1 s.
		Assert.True(Reaches(zombie, "attack", 20));
		Assert.True(zombie.getDistance() < zombie.attackRange && zombie.getDistance() < start);
		// After the prepare time, the attack clip's event strikes the player halfway through the clip.
		Engine.Run(0.9f);
		// Still whole after 0.9 s: the strike has not landed yet.
		Assert.Equal(100, Find<FPSPlayer>().hitPoints);
		Engine.Run(0.3f);
		Assert.Equal(100 - zombie.attackPoint, Find<FPSPlayer>().hitPoints);
	}

	[Fact]
	public void BossCrawlerDogAndFlyingZombieRunTheirOwnStates() {
		Play(2);
		Engine.Run(1.5f);
		FSMZombieAI boss = Spawn("police", new Vector3(0, 0, 15));
		FSMZombieAI crawler = Spawn("crawlMaleZombie1", new Vector3(4, 0, 8));
		FSMZombieAI dog = Spawn("dog", new Vector3(-4, 0, 8));
		// One step runs the spawned zombies' Start before they are polled.
		Engine.Step();
		Assert.True(Reaches(boss, "attack", 15));
		Assert.True(Reaches(crawler, "attack", 15));
		Assert.True(Reaches(dog, "attack", 15));

		// A fly zombie prefab made by hand: tagged Zombie, with an Animation and no renderers.
		GameObject prefab = Engine.NewPrefab("flyZombie");
		prefab.tag = "Zombie";
		prefab.AddComponent<Animation>();
		prefab.AddComponent<FSMFlyZombieAI>().mRenderers = new Renderer[0];
		ZombieFlyGenerator generator = new GameObject("flyGenerator").AddComponent<ZombieFlyGenerator>();
		generator.transform.position = new Vector3(0, 3, 20);
		// The generator faces down -z, toward the origin.
		generator.transform.rotation = Quaternion.LookRotation(Vector3.back);
		generator.num = 1;
		generator.zombieList = new[] { prefab.transform };
		generator.straightFlyDistance = 3;
		generator.activeSZEvent();
		Engine.Step();
		FSMFlyZombieAI fly = generator.GetComponentInChildren<FSMFlyZombieAI>();
		Assert.Equal("walk", StateOf(fly));
		Assert.Equal(Find<FPSPlayer>().transform.position, fly.target);
		Assert.True(Reaches(fly, "attack", 20));

		// An endless boss's first threshold compares against its scaled health: a hit taking it
		// below 90% of that health roars.
		FSMBossAI endlessBoss = (FSMBossAI)Spawn("police", new Vector3(6, 0, 25));
		endlessBoss.endlessZombieProfile = new EndlessZombieProfile { hp_rate = 2, attack_Rate = 1 };
		// A step lets the endless profile scale the boss's health before it is read.
		Engine.Step();
		float maxHp = endlessBoss.hp;
		// A hit of 15% leaves 85% of the scaled health, below the 90% threshold.
		endlessBoss.GetComponentInChildren<ZombieBody>().ApplyDamage(0.15f * maxHp);
		Assert.Equal("roar", StateOf(endlessBoss));
	}

	[Fact]
	public void ZombieScriptsWithoutThePlayerManagerChaseFlyAndThrowAtThePlayer() {
		// A bare scene: only a Player-tagged object and a tagged main camera, no player manager.
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		GameObject boss = new GameObject("boss");
		boss.transform.position = new Vector3(0, 0, 20);
		boss.AddComponent<Animation>();
		boss.AddComponent<ZombieBossAI>();
		GameObject fly = new GameObject("fly");
		fly.transform.position = new Vector3(5, 3, 20);
		fly.transform.rotation = Quaternion.LookRotation(Vector3.back);
		Animation wings = fly.AddComponent<Animation>();
		wings.AddClip(new AnimationClip(), "hit");
		wings.AddClip(new AnimationClip(), "walk");
		fly.AddComponent<ZombieFlyAI>();
		Engine.Run(2);
		// Starting at z 20, each must have closed in within two seconds.
		Assert.True(boss.transform.position.z < 19);
		Assert.True(fly.transform.position.z < 15);
		Assert.DoesNotContain(Engine.Errors, e => e.StartsWith("Exception"));

		// A remote zombie throws from a hand at a man's height, over an apex above it, at the player.
		GameObject remote = new GameObject("remote");
		remote.transform.position = new Vector3(-5, 0, 10);
		remote.AddComponent<Animation>();
		ZombieAIV2 thrower = remote.AddComponent<ZombieAIV2>();
		thrower.zombieSort = ZombieAIV2.ZombieSort.remote_jiangshi;
		thrower.throwTransform = new GameObject("hand").transform;
		// The hand sits 1.6 up at x -5, z 10, while the player is at the origin.
		thrower.throwTransform.position = new Vector3(-5, 1.6f, 10);
		thrower.throwObject = Engine.NewPrefab("brick");
		Engine.Step();
		thrower.attackTarget(ZombieAIV2.AttackDirection.unknow);
		Vector3 v = GameObject.Find("brick(Clone)").GetComponent<Rigidbody>().velocity;
		// From x -5 toward x 0 gives v.x > 0, from z 10 toward z 0 gives v.z < 0, and rising
		// toward the apex gives v.y > 0.
		Assert.True(v.y > 0 && v.z < 0 && v.x > 0);
	}

	[Fact]
	public void MissionIsWonWhenAllItsEventsAreDoneAndTheScoreSceneGetsTheResult() {
		SFSM_Sniper_Zombie story = Play(2);
		Engine.Run(5);
		foreach (ZombieHead head in story.GetComponentsInChildren<ZombieHead>()) head.ApplyDamage(1000);
		// The win is not registered in the frame the last zombie dies.
		Assert.False(story.isOver);
		Engine.Run(1.5f);
		Assert.True(story.isOver);
		MissionReward reward = (MissionReward)LevelController.GetInstance().transmitObject;
		Assert.True(reward.isSuccess);
		Assert.Equal(3, reward.kills);
		// Three kills at 10 gold each.
		Assert.Equal(30, reward.resource.cash);
		Assert.Equal(0, reward.lostHP);
		// The score scene loads only after the story's scoreDelay.
		Engine.Run(story.scoreDelay + 0.5f);
		Assert.Equal(SFSM_Sniper_Zombie.SCORE_SCENE, Application.loadedLevelName);
		// missionPrecess[2] records mission 2 as done.
		Assert.True(Setting.playerConfiguration.missionPrecess[2]);
	}

	[Fact]
	public void MissionIsLostWhenThePlayerDiesOrTheProtectedTargetIsKilled() {
		SFSM_Sniper_Zombie story = Play(2);
		Engine.Run(1.5f);
		Find<FPSPlayer>().ApplyDamage(new Damage(1000));
		// A killing hit ends the mission at once, with no delay.
		Assert.True(story.isOver);
		Assert.False(((MissionReward)LevelController.GetInstance().transmitObject).isSuccess);
		Assert.Equal(1, Setting.playerConfiguration.deaths);
		Engine.Run(story.scoreDelay + 0.5f);
		Assert.Equal(SFSM_Sniper_Zombie.SCORE_SCENE, Application.loadedLevelName);

		Setting.playerConfiguration.meetZombieTypes = new[] { "crawlMaleZombie1", "crawlFemaleZombie1" };
		story = Play(3);
		Assert.True(Find<StoryController>().isProtectMode);
		// Left alone, its zombies go for the protected target, not the player, and kill it.
		ProtectTarget target = Find<ProtectTarget>();
		Engine.Run(5);
		Assert.All(story.GetComponentsInChildren<FSMZombieAI>(), z => Assert.Same(target.transform, z.followTarget));
		// Up to 300 seconds, stopping as soon as the story is over.
		for (int i = 0; i < 300 && !story.isOver; i++) Engine.Run(1);
		Assert.True(story.isOver);
		// The zombies never touched the player.
		Assert.Equal(100, Find<FPSPlayer>().hitPoints);
		Assert.False(((MissionReward)LevelController.GetInstance().transmitObject).isSuccess);

		// A time limit mission left alone is lost when its time runs out, the player alive.
		Setting.playerConfiguration.meetZombieTypes = new[] { "dog", "flyZombie" };
		story = Play(4);
		// Not over at 27 s but over at 30 s, so the limit falls between the two.
		Engine.Run(27);
		Assert.False(story.isOver);
		Engine.Run(3);
		Assert.True(story.isOver);
		Assert.False(((MissionReward)LevelController.GetInstance().transmitObject).isSuccess);
		Assert.True(Find<FPSPlayer>().hitPoints > 0);
	}

	[Fact]
	public void InMissionItemsWork() {
		WeaponConfiguration wc = Setting.weaponConfiguration;
		foreach (WeaponConfiguration.ShopItem item in new WeaponConfiguration.ShopItem[] { wc.normalGrenade, wc.healthRecover, wc.timeFreeze, wc.headLargen, wc.zombieAttractTarget })
			Setting.rewardItems(item, 2);
		SFSM_Sniper_Zombie story = Play(2);
		PlayerPropsManager props = Find<PlayerPropsManager>();
		FPSPlayer player = Find<FPSPlayer>();
		// Long enough for the first zombies to be spawned.
		Engine.Run(5.5f);
		FSMZombieAI zombie = story.GetComponentInChildren<FSMZombieAI>();

		// A grenade thrown at a zombie in range bursts on it and hurts it.
		props.throwNormalGrenade();
		Assert.Equal(1, Setting.getPackItemNum(wc.normalGrenade.id));
		Engine.Run(1);
		Assert.True(zombie.hp < 100);

		// Health recover heals the player, up to his maximum.
		player.ApplyDamage(new Damage(40));
		Engine.Run(0.6f);
		props.healthRecover();
		// Hit 40 leaves 60; the heal of 100 stops at the maximum of 100.
		Assert.Equal(100, player.hitPoints);
		Assert.Equal(1, Setting.getPackItemNum(wc.healthRecover.id));

		// Time freeze slows the zombies for its duration.
		Engine.Run(0.6f);
		props.timeFreeze();
		// The walk clip runs at 0.4 speed while frozen and returns to 1 after.
		Assert.Equal(0.4f, zombie.getAnimation("walk").speed, 3);
		Engine.Run(props.timeFreezeDuration + 0.1f);
		Assert.Equal(1f, zombie.getAnimation("walk").speed, 3);

		// Head largen grows the zombies' heads; a second use while it lasts lasts its own full time.
		props.useHeadLargen();
		Engine.Run(1);
		Assert.Equal(1.7f, zombie.GetComponentInChildren<ZombieHead>().transform.localScale.x, 3);
		Engine.Run(props.headLargenTime - 3);
		props.useHeadLargen();
		Engine.Run(4);
		// By now 1 + (headLargenTime - 3) + 4 = headLargenTime + 2 seconds have passed since the
		// first use, so the head stays large only because the second use restarted the time.
		Assert.Equal(1.7f, zombie.GetComponentInChildren<ZombieHead>().transform.localScale.x, 3);

		// The lure draws the zombies, and bursts.
		Engine.Run(0.6f);
		props.throwZombieAttracTarget();
		ZombieAttractTarget lure = props.zombieAttractTarget;
		Assert.Same(lure.gameObject, zombie.GetTargetObject());
		Engine.Run(lure.maxExistTime + 0.5f);
		// Destroyed once its maxExistTime has passed.
		Assert.True(lure == null);
		Assert.Null(props.zombieAttractTarget);

		// The self-destruct target fills the lure's place without using the pack.
		Engine.Run(0.6f);
		props.throwSelfDestructTarget();
		Assert.Same(props.zombieAttractTarget.gameObject, zombie.GetTargetObject());

		// A heavy grenade hurts most at its centre: full damage there, less toward the edge of its range.
		FSMZombieAI near = Spawn("MaleZombie1", new Vector3(0, 0, 30)), far = Spawn("MaleZombie1", new Vector3(5, 0, 30));
		Engine.Step();
		// A thousand health keeps both alive, so the damage reads as the health lost.
		near.hp = far.hp = 1000;
		Object.Instantiate(Resources.Load("Prefabs/grenades_2"), near.transform.position + Vector3.up, Quaternion.identity);
		Engine.Run(0.1f);
		float range = (float)wc.highGrenade.range;
		Assert.Equal(wc.highGrenade.damage, 1000 - near.hp, 5f);
		// E.g. with a range of 10, the far zombie 5 away takes 1 - 5/10 × 0.5 = 75% of the damage;
		// the 5-point tolerance covers the grenade sitting one unit above the near zombie.
		Assert.Equal(wc.highGrenade.damage * (1 - far.transform.position.x / range * 0.5f), 1000 - far.hp, 5f);
	}

	[Fact]
	public void PauseContinueExitAndThePauseMenuSettingsReachThePlayerAndAreSaved() {
		Play(2);
		Engine.Run(1.5f);
		SnipUIManager hud = Find<SnipUIManager>();
		hud.OnPause();
		Assert.Equal(0, Time.timeScale);
		SnipUIPauseManager menu = GameObject.Find("PauseUI_C").GetComponent<SnipUIPauseManager>();
		// A step lets the pause menu start before its controls are used.
		Engine.Step();
		menu.sensitivitySlider.sliderValue = 1;
		// Each control's value is set first, then its handler is called, as the UI would.
		menu.OnUpdateSensitivity(1);
		Assert.Equal(1f, Find<SmoothMouseLook>().userSensitivity);
		menu.musicSwitcher.mode = SnipUISwitcher.MODE.DOWN;
		menu.OnUpdateMusicState(false);
		Assert.False(Find<PlayerPropsManager>().musicSource.isPlaying);
		menu.soundSwitcher.mode = SnipUISwitcher.MODE.DOWN;
		menu.OnUpdateSoundState(false);
		Assert.Equal(0, NGUITools.soundVolume);
		menu.leftAimSwitcher.mode = SnipUISwitcher.MODE.UP;
		menu.OnUpdateLeftHandAimState(true);
		menu.OnClose();
		Assert.Equal(1, Time.timeScale);
		Engine.Step();
		Assert.Null(GameObject.Find("PauseUI_C"));
		// Rebuilds the profile from PlayerPrefs, so the asserts below read what was saved.
		RenewProfile();
		Assert.Equal(1.0, Setting.playerConfiguration.sensitivity);
		Assert.False(Setting.playerConfiguration.isMusicOn);
		Assert.False(Setting.playerConfiguration.isSoundOn);
		Assert.True(Setting.playerConfiguration.isLeftHandAim);

		hud.OnPause();
		Engine.Step();
		// Exit puts the time scale back and loads the loading scene on the next step.
		GameObject.Find("PauseUI_C").GetComponent<SnipUIPauseManager>().OnExit();
		Assert.Equal(1, Time.timeScale);
		Engine.Step();
		Assert.Equal("loading", Application.loadedLevelName);
	}

	// ---- the rules they rest on ----

	[Fact]
	public void ArmourTakesWholeHitsBeforeHealthAndZombiesStaggerOnlyPastTheirThreshold() {
		// The armour is equipped before the mission so the player starts with proofPoints.
		Setting.playerConfiguration.bulletProof.itemId = Setting.weaponConfiguration.bulletProofs[0].id;
		SFSM_Sniper_Zombie story = Play(2);
		Engine.Run(1.5f);
		FPSPlayer player = Find<FPSPlayer>();
		float armour = player.proofPoints;
		player.ApplyDamage(new Damage(armour - 10));
		// This leaves 10 armour, and a hit of 30 empties it while health stays 100: the whole hit
		// goes to armour.
		player.ApplyDamage(new Damage(30));
		Assert.Equal(0, player.proofPoints);
		Assert.Equal(100, player.hitPoints);
		player.ApplyDamage(new Damage(30));
		Assert.Equal(70, player.hitPoints);
		// E.g. armour 50 gives (100 / 150) × 100 = 66 after the integer cast.
		Assert.Equal((int)((armour + 50) / (100 + armour) * 100), Find<PlayerPropsManager>().getDamageReceiveRate());
		player.HealPlayer(100);
		Assert.Equal(100, player.hitPoints);

		FSMZombieAI zombie = story.GetComponentInChildren<FSMZombieAI>();
		zombie.GetComponentInChildren<ZombieBody>().ApplyDamage(5);
		Assert.NotEqual("hit", StateOf(zombie));
		// The two hits total 11 and leave 89; the first, of 5, brings no hit state.
		zombie.GetComponentInChildren<ZombieBody>().ApplyDamage(6);
		Assert.Equal("hit", StateOf(zombie));
		Assert.Equal(89, zombie.hp);
	}

	[Fact]
	public void KillsLessThanFiveSecondsApartMakeAStreakAndEveryTenthPaysIt() {
		SFSM_Sniper_Zombie story = Play(2);
		KillStreakUIController streak = Find<KillStreakUIController>();
		Engine.Run(1.5f);
		story.addKills(0);
		Assert.Equal(0, streak.streakNum);
		// The label after the first kill.
		Assert.Equal("2/3", Find<SnipUIManager>().killNumLabel.text);
		for (int i = 2; i <= 10; i++) {
			// Kills one second apart, inside the five-second window.
			Engine.Run(1);
			story.addKills(0);
		}
		Assert.Equal(10, streak.streakNum);
		// The tenth kill of the streak pays 10.
		Assert.Equal(10, story.cashRewards);
		// 5.5 s without a kill breaks the streak, and ten more kills pay another 10.
		Engine.Run(5.5f);
		for (int i = 1; i <= 10; i++) story.addKills(0);
		Assert.Equal(20, story.cashRewards);
	}
}
