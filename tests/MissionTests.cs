using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MissionTests : GameTest {
	readonly ITestOutputHelper output;
	public MissionTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Explore() {
		Scenes.Register();
		var sw = new System.IO.StringWriter();
		Engine.LogWriter = sw;
		GameSetting.GetInstance().playerConfiguration.tutorialsState = 49;
		var m = GameSetting.GetInstance().staticMissionContent.missions[2];
		LevelController.nextMission = m;
		Application.LoadLevel(m.scen);
		Engine.Step();
		Engine.Run(3);
		var sm = UnityEngine.Object.FindObjectOfType<SFSM_Sniper_Zombie>();
		output.WriteLine("sm " + (sm != null) + " types " + string.Join(",", sm.zombieTypes) + " sum " + sm.sumZombie);
		var zs = UnityEngine.Object.FindObjectsOfType<FSMZombieAI>();
		output.WriteLine("zombies " + zs.Length);
		Engine.Run(20);
		zs = UnityEngine.Object.FindObjectsOfType<FSMZombieAI>();
		foreach (var z in zs) output.WriteLine(z.name + " " + z.transform.position + " hp " + z.hp);
		var p = UnityEngine.Object.FindObjectOfType<FPSPlayer>();
		output.WriteLine("player hp " + p.hitPoints);
		foreach (var e in Engine.Errors.Distinct().Take(10)) output.WriteLine("ERR " + string.Join("\n", e.Split('\n').Take(4)));
		output.WriteLine(string.Join("\n", sw.ToString().Split('\n').Take(60)));
	}
}
