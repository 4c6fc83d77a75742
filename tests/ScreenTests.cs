using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScreenTests : GameTest {
	readonly ITestOutputHelper output;
	public ScreenTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Explore() {
		Scenes.Register();
		var sw = new System.IO.StringWriter();
		Engine.LogWriter = sw;
		Application.LoadLevel("FirstLoad");
		Engine.Step();
		Engine.Run(8);
		output.WriteLine("level " + Application.loadedLevelName);
		GameSetting.GetInstance().playerConfiguration.tutorialsState = 49;
		Application.LoadLevel("Equip"); Engine.Step(); 
		var m = UnityEngine.Object.FindObjectOfType<EquipManagerLogic>();
		var pc = m.weaponCell.GetComponent<EquipTableWeaponCell>();
		output.WriteLine("prefab sprite " + (pc.weaponSprite == null) + " " + pc.transform.childCount);
		foreach (Transform t in pc.transform) output.WriteLine(" child " + t.name + " " + string.Join(",", t.gameObject.GetComponents<Component>().Select(x=>x.GetType().Name)));
		var cl = UnityEngine.Object.Instantiate(m.weaponCell) as GameObject;
		var cc = cl.GetComponent<EquipTableWeaponCell>();
		output.WriteLine("clone sprite " + (cc.weaponSprite == null) + " " + cl.transform.childCount + " " + (cc.manager==null));
		foreach (string sc in new[]{"Equip","GamePanel","weapon","shop","profile","Spinner","slot","JalranoShop","JalranoWeapon"}) {
			Engine.Errors.Clear();
			Application.LoadLevel(sc);
			Engine.Run(2);
			output.WriteLine("level " + Application.loadedLevelName);
			foreach (var e in Engine.Errors.Distinct()) output.WriteLine("ERR " + string.Join("\n", e.Split('\n').Take(3)));
		}
	}
}
