using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class EndlessTests : GameTest {
	readonly ITestOutputHelper output;
	public EndlessTests(ITestOutputHelper o) { output = o; }

	void Dump() {
		output.WriteLine("level " + Application.loadedLevelName);
		foreach (var e in Engine.Errors.Distinct().Take(10)) output.WriteLine("ERR " + string.Join("\n", e.Split('\n').Take(4)));
	}

	[Fact]
	public void Menu() {
		Scenes.Register();
		Application.LoadLevel("FirstLoad");
		Engine.Step();
		Engine.Run(3);
		GameSetting.GetInstance().playerConfiguration.tutorialsState = 49;
		Application.LoadLevel("GamePanel");
		Engine.Run(2);
		Dump();
		GameObject.Find("PanelLogic").SendMessage("OnEndlessSniper");
		Engine.Step();
		var menu = UnityEngine.Object.FindObjectOfType<EndlessSniperMissionViewController>();
		for (int i = 0; i < 2; i++) { menu.OnClickVideoUnlockBtn(); Engine.Run(0.5f); }
		for (int i = 0; i < 5; i++) { menu.OnClickVideoGetSniperBtn(); Engine.Run(0.5f); }
		output.WriteLine("unlock " + PlayerPrefs.GetInt("watchAdForSinperMode", 0) + " start " + menu.startBtn.activeSelf);
		menu.OnSelectSniper();
		menu.OnStart();
		Engine.Run(5);
		Dump();
	}
}
