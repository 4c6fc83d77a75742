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
		UnityEngine.Object.FindObjectOfType<PlayerPropsManager>().enemyTag = "Player";
		int cash0 = GameSetting.GetInstance().playerConfiguration.resource.cash;
		Engine.Run(1.2f);
		var sm = UnityEngine.Object.FindObjectOfType<SFSM_Sniper_Zombie>();
		GameObject.Find("SnipUIManager").SendMessage("OnStartFire");
		for (int i = 0; i < 4 && !sm.isOver; i++) {
			Engine.Run(1);
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			output.WriteLine("ray " + ray.origin + " " + ray.direction + " cam " + Camera.main.name + " hits " + string.Join(",", Physics.RaycastAll(ray, 1000).Select(h => h.collider.name + "@" + h.point)));
			foreach (var z in UnityEngine.Object.FindObjectsOfType<FSMZombieAI>()) output.WriteLine("  z " + z.transform.position + " layer " + z.gameObject.layer);
			output.WriteLine("t " + Time.time + " kills " + sm.killZombieNum + " shots " + sm.totalShotsNum + " hs " + sm.headShotsNum + " cash " + sm.cashRewards + " alive " + UnityEngine.Object.FindObjectsOfType<FSMZombieAI>().Length);
		}
		output.WriteLine("over " + sm.isOver + " cash delta " + (GameSetting.GetInstance().playerConfiguration.resource.cash - cash0));
		Engine.Run(5);
		output.WriteLine("level " + Application.loadedLevelName);
		var mr = LevelController.GetInstance().transmitObject as MissionReward;
		output.WriteLine("mr " + mr.isSuccess + " kills " + mr.kills + " hs " + mr.headshots + " cash " + mr.resource.cash + " hsc " + mr.headshotCash + " t " + mr.time + " lost " + mr.lostHP);
		foreach (var e in Engine.Errors.Select(e => string.Join(" | ", e.Split('\n').Take(2))).Distinct()) output.WriteLine("ERR " + e);
	}
}
