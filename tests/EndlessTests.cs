using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// The endless sniper mode (issue 6): its menu, waves, weapon and items, failure and score, in the
/// host's scenes.
public class EndlessTests : GameTest {
	static GameSetting Setting { get { return GameSetting.GetInstance(); } }
	EndlessSniperUIManager hud;
	EndlessSniperController player;
	EndlessSniperSFSM sfsm;

	/// The endless scene with the Sniper owned and the scope tutorial already seen.
	void StartEndless() {
		Scenes.Register();
		Setting.playerConfiguration.tutorialsState = 49;
		Setting.playerConfiguration.isNotNewToScopeMode = true;
		Setting.weaponWithName("Sniper").FreeBuy();
		Application.LoadLevel("endless_sniper");
		Engine.Step();
		Engine.Run(0.5f);
		hud = UnityEngine.Object.FindObjectOfType<EndlessSniperUIManager>();
		player = GameObject.Find("EndlessSniperController").GetComponent<EndlessSniperController>();
		sfsm = GameObject.Find("Story").GetComponent<EndlessSniperSFSM>();
	}

	static FSMZombieAI[] Live() {
		return UnityEngine.Object.FindObjectsOfType<FSMZombieAI>().Where(z => z.isLive).ToArray();
	}

	/// Turns the rig so the camera's screen centre is on the zombie's head.
	void Aim(FSMZombieAI z) {
		Vector3 head = z.GetComponentInChildren<ZombieHead>().transform.position;
		for (int i = 0; i < 3; i++) player.transform.rotation = Quaternion.LookRotation(head - Camera.main.transform.position);
	}

	[Fact]
	public void MenuUnlocksTheModeAfterItsAdsAndStartsItWithTheChosenGun() {
		Scenes.Register();
		Setting.playerConfiguration.tutorialsState = 49;
		Application.LoadLevel("FirstLoad");
		Engine.Run(3);
		Application.LoadLevel("GamePanel");
		Engine.Run(1);
		GameObject.Find("PanelLogic").SendMessage("OnEndlessSniper");
		EndlessSniperMissionViewController menu = UnityEngine.Object.FindObjectOfType<EndlessSniperMissionViewController>();
		Assert.False(menu.startBtn.activeSelf);
		for (int i = 0; i < 2; i++) {
			menu.OnClickVideoUnlockBtn();
			Engine.Run(0.2f);
		}
		Assert.Equal(2, PlayerPrefs.GetInt("watchAdForSinperMode", 0));
		for (int i = 0; i < 5; i++) {
			menu.OnClickVideoGetSniperBtn();
			Engine.Run(0.2f);
		}
		Assert.True(Setting.weaponWithName("Sniper").hasWeapon());
		menu.OnSelectSniper();
		Assert.True(menu.startBtn.activeSelf);
		Assert.Equal(1, Setting.playerConfiguration.endlessSniperWeaponIndex);
		menu.OnStart();
		Engine.Run(5);
		Assert.Equal("endless_sniper", Application.loadedLevelName);
		Assert.Equal("Sniper", UnityEngine.Object.FindObjectOfType<EndlessSniperController>().currentEndlessSniperWeaponBehavior.name);
	}

	[Fact]
	public void SeenScopeIntroLeavesTheScreenTappableMidStoryTutorial() {
		Setting.playerConfiguration.tutorialsState = 20;
		Setting.playerConfiguration.isNotNewToScopeMode = true;
		Scenes.Register();
		Application.LoadLevel("endless_sniper");
		Engine.Step();
		// The HUD's own camera, as the scene's interface has one.
		new GameObject("HUD Camera", typeof(Camera), typeof(UICamera));
		Engine.Run(0.5f);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UICamera>(), c => c.eventReceiverMask == 0);
	}

	[Fact]
	public void WavesGrowStrongerFollowTheKillsAndPayABestWaveEveryFifth() {
		StartEndless();
		int[] generators = { 0, 1, 2, 2, 3, 3 };
		for (int wave = 1; wave <= 5; wave++) {
			if (wave == 5) {
				// wave 5 beats the best: saved at once, its reward shown while the game waits
				Assert.Equal(5, Setting.playerConfiguration.maxEndlessSniperWave);
				EndlessSniperBestWaveViewController best = UnityEngine.Object.FindObjectOfType<EndlessSniperBestWaveViewController>();
				Assert.Equal(5, best.wave);
				Assert.Equal(EndlessSniperSFSM.fWaveResource(5).cash, best.resource.cash);
				Assert.Equal(5, best.exp);
				Assert.Equal(0f, Time.timeScale);
				best.OnClose();
				Engine.Step();
				Assert.Equal(1f, Time.timeScale);
			}
			Assert.Equal(wave, sfsm.zombieWave);
			Assert.Equal("wave " + wave, hud.waveLabel.text);
			float rate = Mathf.Pow(wave, 1.9f) / 30 + 3;
			Engine.Run(11);
			FSMZombieAI[] live = Live();
			// one zombie per active generator (three in the scene), its hp scaled for the wave
			Assert.Equal(generators[wave], live.Length);
			foreach (FSMZombieAI z in live) {
				float hp = ((GameObject)Resources.Load("Zombies/" + z.name)).GetComponent<FSMZombieAI>().hp;
				Assert.Equal(hp * rate, z.hp, 2);
			}
			Assert.Equal(wave, sfsm.zombieWave);
			foreach (FSMZombieAI z in live) z.GetComponentInChildren<ZombieHead>().ApplyDamage(1e6f);
			Engine.Step();
			Assert.Equal("0/" + generators[wave], hud.killNumLabel.text);
			Engine.Run(2.5f);
		}
		Assert.Equal(6, sfsm.zombieWave);
		Assert.Equal(11, sfsm.killZombieNum);
	}

	[Fact]
	public void PlayerFiresReloadsZoomsThrowsAndUsesItems() {
		StartEndless();
		FSMZombieAI z = Live().Single();
		float hp = z.hp;
		Aim(z);
		player.Fire();
		Engine.Step();
		Assert.True(z.hp < hp);
		Assert.Equal(1, sfsm.totalShotsNum);
		Assert.Equal("4/", hud.ammoLabel.text);
		Assert.Equal("20", hud.ammo2Label.text);

		player.OnReload();
		Engine.Run(3.2f);
		Assert.Equal("5/", hud.ammoLabel.text);
		Assert.Equal(19, Setting.weaponWithName("Sniper").restAmmo);

		player.OnUpdateFV(0.5f);
		Engine.Step();
		Assert.Equal(25f, Camera.main.fieldOfView, 1);
		// A kicked field of view eases back at the kick-back's fov return speed.
		EndlessSniperCameraKickBack kick = Camera.main.GetComponent<EndlessSniperCameraKickBack>();
		Camera.main.fieldOfView = 35;
		Engine.Run(1);
		Assert.Equal(25 + 10 * Math.Exp(-kick.returnFovSpeed), Camera.main.fieldOfView, 0.5f);

		WeaponConfiguration wc = Setting.weaponConfiguration;
		foreach (WeaponConfiguration.ShopItem item in new WeaponConfiguration.ShopItem[] { wc.normalGrenade, wc.healthRecover, wc.timeFreeze, wc.headLargen })
			Setting.rewardItems(item, 1);
		player.throwNormalGrenade();
		Assert.Equal(0, Setting.getPackItemNum(wc.normalGrenade.id));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Grenade>());
		Engine.Run(1);

		player.hitPoints = 50;
		player.healthRecover();
		Assert.Equal(100f, player.hitPoints);
		Engine.Run(1);
		player.timeFreeze();
		Assert.Equal(0.4f, player.zombieMotionSpeed);
		Engine.Run(1);
		player.useHeadLargen();
		Engine.Run(2);
		// the heads grow while the item lasts, a second use lasts its own full time, then they shrink back
		Assert.Equal(1.7f, player.headLargenRate);
		Assert.Equal(1.7f, z.GetComponentInChildren<ZombieHead>().transform.localScale.x, 2);
		Setting.rewardItems(wc.headLargen, 1);
		Engine.Run(6);
		player.useHeadLargen();
		Engine.Run(4);
		Assert.Equal(1.7f, player.headLargenRate);
		Engine.Run(10);
		Assert.Equal(1f, player.headLargenRate);
		Assert.Equal(1f, player.zombieMotionSpeed);
	}

	[Fact]
	public void DeathFailsTheRunAndTheScoreScreenRanksAndPaysOnce() {
		StartEndless();
		int cash = Setting.playerConfiguration.resource.cash, exp = Setting.playerConfiguration.experience;
		int deaths = Setting.playerConfiguration.deaths;
		player.Fire();
		// armour takes the first blow
		player.ApplyDamage(new Damage(1000, null));
		player.ApplyDamage(new Damage(1000, null));
		Assert.True(sfsm.isOver);
		sfsm.OnMissionFailed();
		Assert.Equal(deaths + 1, Setting.playerConfiguration.deaths);
		Engine.Run(4);
		Assert.Equal("endlessSniperScore", Application.loadedLevelName);
		Engine.Run(5);
		EndlessScoreViewController score = UnityEngine.Object.FindObjectOfType<EndlessScoreViewController>();
		Assert.Equal("score_C", score.rankSprite.spriteName);
		Assert.Equal("wave 1", score.waveLabel.text);
		Assert.Equal(cash + EndlessSniperSFSM.GetResourceWithWave(1).cash, Setting.playerConfiguration.resource.cash);
		Assert.Equal(exp + 3, Setting.playerConfiguration.experience);
		Assert.Equal(1, Setting.playerConfiguration.maxEndlessSniperWave);
		// stored, with the clip back in the reserve: a fresh read of the profile sees the same
		RenewProfile();
		Assert.Equal(exp + 3, Setting.playerConfiguration.experience);
		Assert.Equal(24, Setting.weaponWithName("Sniper").restAmmo);
	}

	[Fact]
	public void PauseHoldsTheWaveUntilContinueAndExitFromPauseScores() {
		StartEndless();
		player.OnPause();
		Assert.Equal(0f, Time.timeScale);
		hud.waveLabel.text = "";
		Engine.Run(1);
		// PAUSE does not refresh the HUD; PLAY does again after continue
		Assert.Equal("", hud.waveLabel.text);
		player.OnContinue();
		Engine.Step();
		Assert.Equal("wave 1", hud.waveLabel.text);
		player.OnContinue();
		sfsm.OnExit();
		Engine.Run(1);
		Assert.Equal("endlessSniperScore", Application.loadedLevelName);
	}

	[Fact]
	public void WeaponKeepsItsFireRateClipAndReserve() {
		StartEndless();
		UserWeapon sniper = Setting.weaponWithName("Sniper");
		EndlessSniperWeaponBehavior gun = player.currentEndlessSniperWeaponBehavior;
		// a second shot before 1/fireRate seconds is refused
		gun.Fire();
		gun.Fire();
		Assert.Equal(4, gun.ammo);
		Assert.False(gun.showLuckAmmo);
		// an empty reserve gives no reload, and little ammo left is flagged
		sniper.restAmmo = 0;
		gun.reload();
		Engine.Run(4);
		Assert.Equal(4, gun.ammo);
		Assert.True(gun.showLuckAmmo);
		// a golden clip reloads without drawing the reserve
		Setting.playerConfiguration.goldenClip.itemId = Setting.weaponConfiguration.goldenClip.id;
		gun.reload();
		Engine.Run(4);
		Assert.Equal(5, gun.ammo);
		Assert.Equal(0, sniper.restAmmo);
		Assert.False(gun.showLuckAmmo);
	}
}
