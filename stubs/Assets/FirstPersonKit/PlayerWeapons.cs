/*
 * Stands in for PlayerWeapons of the first-person kit, on the "FPS Weapons" object (FPSPlayer's
 * weaponObj). The player carries GameSetting's mainWeapon and secondWeapon; the one in hand is the
 * weaponOrder entry named like it (childNum; an entry carrying a WeaponBehavior is made when none
 * has the name), the others are switched off. While fire is held (OnStartFire..OnStopFire) the
 * weapon in hand fires as fast as its fire rate allows; OnReload reloads it; OnSwapWeapon lowers
 * it and, switchTime later, takes up the other one, telling the PlayerPropsManager on
 * "!!!FPS Player Main" (OnChangeWeapon, OnUpdateWeapon, OnUpdateWeaponFireRate and the ammo).
 * hideWeaponAnimational puts the weapon away for good.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerWeapons : MonoBehaviour
{
	public GameObject[] weaponOrder = new GameObject[0];
	public int childNum;
	public bool switching;
	public float switchTime = 0.5f;

	private UserWeapon[] carried;
	private int slot;
	private bool firing;
	private bool hidden;
	private float switchEnd;

	private WeaponBehavior current
	{
		get { return weaponOrder[childNum].GetComponent<WeaponBehavior>(); }
	}

	// Ammo is running out: no golden clip, and what is left fits in one clip.
	public bool showLuckAmmo
	{
		get { return current.showLuckAmmo; }
	}

	void Start()
	{
		carried = new UserWeapon[] { GameSetting.GetInstance().mainWeapon, GameSetting.GetInstance().secondWeapon };
		TakeUp(0);
	}

	void Update()
	{
		if (switching && Time.time >= switchEnd)
		{
			switching = false;
			TakeUp(1 - slot);
		}
		if (firing && !switching && !hidden)
			current.Fire();
	}

	private void TakeUp(int s)
	{
		slot = s;
		UserWeapon weapon = carried[s];
		childNum = System.Array.FindIndex(weaponOrder, o => o.name == weapon.name);
		if (childNum < 0)
		{
			GameObject made = new GameObject(weapon.name);
			made.transform.parent = transform;
			made.AddComponent<WeaponBehavior>();
			List<GameObject> order = new List<GameObject>(weaponOrder);
			order.Add(made);
			weaponOrder = order.ToArray();
			childNum = weaponOrder.Length - 1;
		}
		for (int i = 0; i < weaponOrder.Length; i++)
			weaponOrder[i].SetActive(i == childNum);
		WeaponBehavior behavior = current;
		if (behavior.userWeapon != weapon)
			behavior.Setup(weapon);
		PlayerPropsManager props = WeaponBehavior.Props;
		props.OnChangeWeapon(weapon.name);
		props.OnUpdateWeapon(weapon.name);
		props.OnUpdateWeaponFireRate((float)weapon.fireRate);
		behavior.SendAmmo();
	}

	public void OnStartFire()
	{
		firing = true;
	}

	public void OnStopFire()
	{
		firing = false;
	}

	public void OnReload()
	{
		if (!switching && !hidden)
			current.Reload();
	}

	public void OnSwapWeapon()
	{
		if (switching || hidden || carried[1 - slot] == null)
			return;
		switching = true;
		switchEnd = Time.time + switchTime;
	}

	public void hideWeaponAnimational()
	{
		hidden = true;
		firing = false;
		weaponOrder[childNum].SetActive(false);
	}

	// All the ammo left for the weapon in hand, clip included.
	public int currentAmmo()
	{
		return current.userWeapon.restAmmo;
	}

	public void saveWeaponAmmo()
	{
		GameSetting.GetInstance().save();
	}

	public void updateWeaponAmmo()
	{
		current.SendAmmo();
	}
}
