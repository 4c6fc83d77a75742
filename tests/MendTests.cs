using System.Reflection;
using UnityEngine;
using Xunit;

/// The rules that the mended first-commit lines give back to their jobs.
public class MendTests : GameTest {
	static GameSetting Game => GameSetting.GetInstance();

	static T Open<T>(string scene) where T : Component {
		LevelController.GetInstance().loadLevel(scene);
		Engine.Run(0.5f);
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void SlotFocusAmmoCountAndEscapeFollowTheMendedLines() {
		typeof(LevelController).GetField("levelController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Game.playerConfiguration.tutorialsState = 49;
		Game.save();
		Scenes.Register();

		// Unlocking item slot 0 focuses that slot; only -1 stands for the weapon slot.
		EquipManagerLogic equip = Open<EquipManagerLogic>("Equip");
		equip.updateUnlockItemSlotForce(0);
		Assert.Equal("item1Slot", equip.lastForceSlotName);

		// Exactly 999 rounds still shows the count and can be topped up.
		Open<ShopManagerLogic>("shop");
		Game.mainWeapon.restAmmo = 999;
		WeaponManagerLogic weapons = Open<WeaponManagerLogic>("weapon");
		Assert.Equal("999", weapons.restAmmoLabel.text);
		Assert.True(weapons.ammoBtnObj.GetComponent<Collider>().enabled);

		// Escape held over many frames goes back one scene, on its release (the top bar does it in menus).
		Open<SlotController>("slot");
		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(0.5f);
		Assert.Equal("slot", Application.loadedLevelName);
		Input.SetKey(KeyCode.Escape, false);
		Engine.Run(0.5f);
		Assert.Equal("weapon", Application.loadedLevelName);
	}
}
