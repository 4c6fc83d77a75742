using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HostTests : GameTest {
	/// The host's own loop on typed input: FirstLoad hands over to Equip, and Equip's map button
	/// opens the map with the first mission's button on it.
	[Fact]
	public void FirstSceneHandsOverToEquipAndTheMapOpens() {
		StringWriter log = new StringWriter();
		Engine.LogWriter = log;
		Scenes.Register();

		Program.Run(new StringReader("wait 8\nsend EquipManagerLogic OnEquipManager\nwait 3\n"));

		string text = log.ToString();
		int equip = text.IndexOf("[scene Equip]");
		Assert.True(text.IndexOf("[scene FirstLoad]") < equip && equip < text.IndexOf("[scene GamePanel]"));
		Assert.Equal("GamePanel", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("PanelLogic").GetComponent<GameEntry>());
		Assert.NotNull(GameObject.Find("Tutorials_Story_0").GetComponent<MapButton>());
	}

	/// The command forms a tap needs: the n-th clone of a name, a quoted name, a call with an object
	/// and a string as the inspector's events make it; the end of input quits the app.
	[Fact]
	public void CommandsReachClonesQuotedNamesAndSeveralArgumentsAndTheEndOfInputQuits() {
		StringWriter log = new StringWriter();
		Engine.LogWriter = log;
		Scenes.Register();

		Program.Run(new StringReader("wait 8\nsend \"UI Root/EquipManagerLogic\" SetForceSlot @item1Slot item1Slot\nwait 1\n"
			+ "send EquipManagerLogic OnWeaponManager\nwait 4\nsend weaponTableCell(Clone)#3 OnClick\nwait 1\n"));

		Assert.Contains("update force:item1Slot item1Slot", log.ToString());
		WeaponScenTableCell[] cells = Object.FindObjectsOfType<WeaponScenTableCell>();
		Assert.Same(cells[2].weapon, Object.FindObjectOfType<WeaponManagerLogic>().currentSelectedWeapon);
		Assert.True(Engine.QuitRequested);
	}

	static string Taps(int n) => string.Concat(Enumerable.Repeat("send ui OnMaskRelease\nwait 1\n", n));

	const string Score = "send ScoreController OnClose\nwait 2\nsend ScoreController OnClickCloseAtRandomReward\nwait 8\n";

	/// Fires at the training zombies, turning to each; in the second they strike first and the pain
	/// kick throws the view up, so the aim goes down first.
	const string Play1 = "send SnipUIManager OnStartFire\nwait 10\ndrag -70 0\nwait 10\ndrag 35 0\nwait 10\n" + Score;
	const string Play2 = "send SnipUIManager OnStartFire\nwait 2\ndrag 0 -200\nwait 10\ndrag -70 0\nwait 10\ndrag 35 0\nwait 10\n" + Score;

	/// A new player taps each tutorial step from the loadout through the map and both training
	/// missions (the pause menu's slider in the first) to its end; then, with the event on, the
	/// event tutorial's step shows once on the map, the event weapon screen and the shop.
	[Fact]
	public void TutorialIsWalkedToItsEndAndTheEventStepsShowOnceEach() {
		StringWriter log = new StringWriter();
		Engine.LogWriter = log;
		Scenes.Register();
		// Step 1 takes three taps (two texts, the second typed out); 18 ends two seconds after its tap.
		Program.Run(new StringReader("wait 8\n" + Taps(17) + "wait 3\n" + Taps(2) + "wait 12\n" + Taps(1) + "wait 3\n" + Taps(5)
			+ "send sensitivitySlider OnPress false\nwait 1\n" + Taps(2) + Play1 + Taps(7) + "wait 3\n" + Taps(2) + "wait 12\n" + Taps(10) + Play2 + Taps(1)));

		Assert.DoesNotContain(Engine.Errors, e => e.StartsWith("Exception"));
		int[] over = Enumerable.Range(1, 48).Where(s => s != 18 && s != 25).ToArray();
		Assert.Equal(over, log.ToString().Split('\n').Where(l => l.StartsWith("OnStateOver:")).Select(l => int.Parse(l.Substring(12))).ToArray());

		// Started again, as the phone would: the saved profile, nothing handed over from the last run.
		Engine.Reset();
		RenewProfile();
		LevelController.GetInstance().transmitObject = null;
		Assert.Equal(49, GameSetting.GetInstance().playerConfiguration.tutorialsState);
		Assert.True(GameSetting.GetInstance().playerConfiguration.missionPrecess[1]);
		GameSetting.GetInstance().playerConfiguration.isJalrano = true;
		GameSetting.GetInstance().playerConfiguration.experience = 1000;
		GameSetting.GetInstance().save();
		log.GetStringBuilder().Clear();
		string once = "send ui#2 OnMaskRelease\n" + Taps(1) + "wait 3\n";
		Program.Run(new StringReader("wait 8\nsend EquipManagerLogic OnEquipManager\nwait 3\n" + once + once + once));

		Assert.Equal(new[] { "[scene GamePanel]", "? no object ui#2", "[scene JalranoWeapon]", "? no object ui#2", "[scene JalranoShop]", "? no object ui#2" },
			log.ToString().Split('\n').Where(l => l.StartsWith("?") || l.StartsWith("[scene J") || l.StartsWith("[scene G")).ToArray());
		Assert.Equal(4, GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState);
		Assert.DoesNotContain(Engine.Errors, e => e.StartsWith("Exception"));
	}
}
