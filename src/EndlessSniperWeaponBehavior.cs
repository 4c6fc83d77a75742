using System.Collections;
using UnityEngine;

/// <summary>
/// The endless mode's gun, a child of the EndlessSniperController named after the weapon. It
/// shoots from the screen centre, keeps one clip and draws reloads from the weapon's reserve in
/// the pack (UserWeapon.restAmmo); a golden clip reloads without drawing. The scope zooms between
/// minFV and maxFV.
/// </summary>
public class EndlessSniperWeaponBehavior : MonoBehaviour {

	public float minFV = 10f;
	public float maxFV = 40f;

	[HideInInspector]
	public int ammo = 0;

	private EndlessSniperController endlessSniperController;
	private bool isReloading = false;
	private float lastFireTime = -100f;

	private UserWeapon weapon {
		get {
			return endlessSniperController.weapon;
		}
	}

	private bool hasGoldenClip {
		get {
			return GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0;
		}
	}

	/// <summary>
	/// Ammo is running out: what is left, clip and reserve together, fits in one clip.
	/// </summary>
	public bool showLuckAmmo {
		get {
			return !hasGoldenClip && ammo + weapon.restAmmo <= weapon.ammo;
		}
	}

	void Start() {
		endlessSniperController = GameObject.Find("EndlessSniperController").GetComponent<EndlessSniperController>();
		// Only the chosen gun loads its first clip, at once; the controller switches the others off.
		if(gameObject.name == weapon.name) {
			loadClip();
			updateWeaponAmmo();
		}
	}

	/// <summary>
	/// fireRate shots a second at most; an empty clip reloads instead.
	/// </summary>
	public void Fire() {
		if(isReloading || Time.time - lastFireTime < 1f / (float)weapon.fireRate) {
			return;
		}
		if(ammo <= 0) {
			reload();
			return;
		}
		lastFireTime = Time.time;
		ammo--;
		endlessSniperController.endlessSniperSFSM.addShot();
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit)) {
			ZombieHead head = hit.collider.GetComponent<ZombieHead>();
			ZombieBody body = hit.collider.GetComponent<ZombieBody>();
			if(head != null) {
				head.ApplyDamage(weapon.damage);
			} else if(body != null) {
				body.ApplyDamage(weapon.damage);
			}
		}
		updateWeaponAmmo();
		if(ammo <= 0) {
			reload();
		}
	}

	/// <summary>
	/// Refills the clip after reloadRate seconds; nothing happens while reloading, with a full
	/// clip, or with nothing left to load.
	/// </summary>
	public void reload() {
		if(isReloading || ammo >= weapon.ammo || (!hasGoldenClip && weapon.restAmmo <= 0)) {
			return;
		}
		StartCoroutine(reloading());
	}

	IEnumerator reloading() {
		isReloading = true;
		endlessSniperController.OnReloadUI((float)weapon.reloadRate);
		yield return new WaitForSeconds((float)weapon.reloadRate);
		loadClip();
		isReloading = false;
		updateWeaponAmmo();
	}

	private void loadClip() {
		int loaded = weapon.ammo - ammo;
		if(!hasGoldenClip) {
			loaded = Mathf.Min(loaded, weapon.restAmmo);
			weapon.restAmmo -= loaded;
		}
		ammo += loaded;
	}

	/// <summary>
	/// Puts a clip drawn from the reserve back into it and saves the profile when the game is left.
	/// </summary>
	public void saveWeaponAmmo() {
		if(!hasGoldenClip) {
			weapon.restAmmo += ammo;
		}
		ammo = 0;
		GameSetting.GetInstance().save();
	}

	public void updateWeaponAmmo() {
		endlessSniperController.OnUpdateAmmo(ammo, weapon.restAmmo, false, hasGoldenClip);
	}
}
