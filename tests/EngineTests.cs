using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The engine's rules that the game's jobs rest on, seen through the game's own scripts.
public class EngineTests : GameTest {
	readonly List<string> built = new List<string>();

	/// Scenes in build order; each load is recorded, and `extra` adds the objects a test needs.
	void UseScenes(Action<string> extra, params string[] names) {
		Engine.SceneNames = new List<string>(names);
		Engine.SceneBuilder = n => { built.Add(n); extra?.Invoke(n); };
	}

	[Fact]
	public void BackStackFollowsSceneLoads() {
		UseScenes(null, "Equip", "shop", "weapon");
		typeof(LevelController).GetField("levelController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		LevelController levels = LevelController.GetInstance();
		foreach (string s in new[] { "shop", "weapon", "shop" }) {
			levels.loadLevel(s);
			Engine.Step();
			Assert.Equal(s, Application.loadedLevelName);
		}
		// [Equip, weapon, shop]: back pops shop, then weapon; at the bottom Equip loads again.
		foreach (string s in new[] { "weapon", "Equip", "Equip" }) {
			levels.backLastLevel();
			Assert.True(Application.isLoadingLevel);
			Engine.Run(0.2f);
			Assert.Equal(s, Application.loadedLevelName);
		}
		Assert.Equal(new[] { "shop", "weapon", "shop", "weapon", "Equip", "Equip" }, built);
	}

	[Fact]
	public void FirstLoadHidesBaAfterThreeSecondsAndShowsEquipThreeLater() {
		GameObject ba = null;
		UseScenes(n => {
			if (n == "FirstLoad") {
				ba = new GameObject("ba");
				new GameObject("FirstLoadSceneCtr").AddComponent<FirstLoadSceneCtr>().ba = ba;
			}
		}, "FirstLoad", "Equip");
		Application.LoadLevel("FirstLoad");
		Engine.Step();
		Engine.Run(2.9f);
		Assert.True(ba.activeSelf);
		Engine.Run(0.3f);
		Assert.False(ba.activeSelf);
		// Equip is loading in the background, held at 0.9 until three more seconds have passed.
		Engine.Run(2.7f);
		Assert.Equal("FirstLoad", Application.loadedLevelName);
		Assert.True(Application.isLoadingLevel);
		Engine.Run(0.4f);
		Assert.Equal("Equip", Application.loadedLevelName);
		Assert.True(UnityEngine.Object.FindObjectOfType<FirstLoadSceneCtr>() == null);
		Assert.True(ba == null);
		Assert.Equal(1, PlayerPrefs.GetInt("isNotification"));
		Assert.Equal(new[] { "FirstLoad", "Equip" }, built);
	}

	[Fact]
	public void MenuMusicOutlivesSceneLoadsUntilTheLoadingScene() {
		UseScenes(n => {
			if (n == "Equip") {
				new GameObject("UIBackgroundAudio", typeof(AudioSource), typeof(UIBackgroundAudio));
			}
		}, "Equip", "shop", "loading");
		Application.LoadLevel("Equip");
		Engine.Step();
		Engine.Step();
		Application.LoadLevel("shop");
		Engine.Step();
		GameObject music = GameObject.Find("UIBackgroundAudio");
		Assert.True(music != null);
		// OnLevelWasLoaded(int) reaches its parameterless receiver: on "loading" it fades out and goes.
		Application.LoadLevel("loading");
		Engine.Step();
		Engine.Run(0.4f);
		Assert.True(music != null);
		Engine.Run(0.2f);
		Assert.True(music == null);
		Assert.DoesNotContain(Engine.Errors, e => e.StartsWith("Exception"));
	}
}
