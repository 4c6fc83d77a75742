using System.IO;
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
	public void CommandsReachClonesQuotedNamesAndSeveralArgumentsAndQuitSaves() {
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
}
