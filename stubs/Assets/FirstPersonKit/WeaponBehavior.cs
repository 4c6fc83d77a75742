/*
 * Stands in for WeaponBehavior of the first-person kit: one weapon, set up from the player's
 * UserWeapon (damage, fireRate as seconds between shots, reloadRate as seconds, ammo as the clip).
 * A gun's ammo is its UserWeapon.restAmmo, clip included: each shot spends one, the clip
 * (bulletsLeft of bulletsPerClip) is refilled from it by a reload (Ironsights.reloading meanwhile)
 * that starts by itself when the clip empties. A golden clip (playerConfiguration.goldenClip)
 * makes the ammo endless. Melee weapons (meleeSwingDelay > 0) reach meleeRange, spend nothing but
 * the electric saw's oil (one a swing, playerConfiguration.oil), and each swing shows a claw mark,
 * left and right in turn, with a blood splash when it lands on a zombie. Every shot or swing is
 * counted with StoryController.addShot and casts a ray from Camera.main through the screen centre;
 * the first collider outside the player's rig gets HitObject. The HUD hears of the ammo through
 * the PlayerPropsManager on "!!!FPS Player Main".
 */
using UnityEngine;

public class WeaponBehavior : MonoBehaviour
{
	public float meleeSwingDelay;
	public bool unarmed;
	public int bulletsPerClip = 30;
	public int bulletsToReload = 30;
	public int bulletsLeft;
	public float reloadLastStartTime;
	public float reloadLastTime;
	public bool lastReload;
	public float range = 1000f;
	public float meleeRange = 3f;
	public UserWeapon userWeapon;

	private float nextFireTime;
	private float reloadEnd = -1f;
	private bool clawLeft;
	private PlayerPropsManager props;
	private Ironsights ironsights;

	public static PlayerPropsManager Props
	{
		get { return GameObject.Find("!!!FPS Player Main").GetComponent<PlayerPropsManager>(); }
	}

	private static bool goldenClip
	{
		get { return GameSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0; }
	}

	private bool saw
	{
		get { return userWeapon.name == "electricSaw"; }
	}

	public bool showLuckAmmo
	{
		get { return meleeSwingDelay == 0 && !goldenClip && userWeapon.restAmmo <= bulletsPerClip; }
	}

	public void Setup(UserWeapon weapon)
	{
		userWeapon = weapon;
		props = Props;
		ironsights = props.GetComponentInChildren<Ironsights>();
		meleeSwingDelay = weapon.isMelee ? (float)weapon.fireRate : 0;
		bulletsPerClip = bulletsToReload = weapon.isMelee ? 0 : weapon.ammo;
		LoadClip();
	}

	private void LoadClip()
	{
		bulletsLeft = goldenClip ? bulletsPerClip : Mathf.Min(bulletsPerClip, userWeapon.restAmmo);
	}

	public void Fire()
	{
		if (reloadEnd >= 0 || Time.time < nextFireTime)
			return;
		PlayerConfiguration config = GameSetting.GetInstance().playerConfiguration;
		if (meleeSwingDelay > 0)
		{
			if (saw && !goldenClip)
			{
				if (config.oil <= 0)
					return;
				config.oil--;
			}
			clawLeft = !clawLeft;
			props.ShowClaw(clawLeft);
		}
		else
		{
			if (bulletsLeft <= 0)
			{
				Reload();
				return;
			}
			bulletsLeft--;
			if (!goldenClip)
				userWeapon.restAmmo--;
		}
		nextFireTime = Time.time + (float)userWeapon.fireRate;
		GameObject.Find("StoryController").GetComponent<StoryController>().addShot();

		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		foreach (RaycastHit hit in Physics.RaycastAll(ray, meleeSwingDelay > 0 ? meleeRange : range))
		{
			if (hit.transform.IsChildOf(props.transform))
				continue;
			HitObject(hit, ray.direction);
			if (meleeSwingDelay > 0 && (hit.collider.GetComponent<ZombieHead>() != null || hit.collider.GetComponent<ZombieBody>() != null))
				props.SplashBlood();
			break;
		}
		SendAmmo();
		if (meleeSwingDelay == 0 && bulletsLeft <= 0)
			Reload();
	}

	public void HitObject(RaycastHit hit, Vector3 direction)
	{
		hit.collider.SendMessage("ApplyDamage", (float)userWeapon.damage, SendMessageOptions.DontRequireReceiver);
	}

	public void Reload()
	{
		if (reloadEnd >= 0 || bulletsLeft >= bulletsPerClip || (!goldenClip && userWeapon.restAmmo <= bulletsLeft))
			return;
		reloadEnd = Time.time + (float)userWeapon.reloadRate;
		ironsights.reloading = true;
	}

	void Update()
	{
		if (reloadEnd < 0 || Time.time < reloadEnd)
			return;
		reloadEnd = -1f;
		ironsights.reloading = false;
		LoadClip();
		SendAmmo();
	}

	// Putting the weapon away breaks off its reload.
	void OnDisable()
	{
		if (reloadEnd >= 0)
		{
			reloadEnd = -1f;
			ironsights.reloading = false;
		}
	}

	public void SendAmmo()
	{
		if (saw)
			props.OnUpdateOil(GameSetting.GetInstance().playerConfiguration.oil, goldenClip);
		else
			props.OnUpdateAmmo(bulletsLeft, userWeapon.restAmmo - bulletsLeft, meleeSwingDelay > 0, goldenClip);
	}
}
