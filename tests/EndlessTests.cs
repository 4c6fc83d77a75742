using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class EndlessTests : GameTest {
	readonly ITestOutputHelper output;
	public EndlessTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Explore() {
		Scenes.Register();
		var sw = new System.IO.StringWriter();
		Engine.LogWriter = sw;
		Application.LoadLevel("FirstLoad");
		Engine.Step();
		Engine.Run(3);
		GameSetting.GetInstance().playerConfiguration.tutorialsState = 49;
		Engine.Errors.Clear();
		Application.LoadLevel("endless_sniper");
		Engine.Run(5);
		output.WriteLine("level " + Application.loadedLevelName);
		foreach (var e in Engine.Errors.Distinct().Take(10)) output.WriteLine("ERR " + string.Join("\n", e.Split('\n').Take(4)));
	}
}
