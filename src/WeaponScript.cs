/*
 * Holds one weapon's type, display name and ammo counters: bullets and clips for the machine gun
 * and shotgun, and a single count for the grenade launcher.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour
{
	public enum gunType
	{
		MACHINE_GUN,
		SHOTGUN,
		GRENADE_LAUNCHER,
		KNIFE
	}
	[System.Serializable]
	public class BulletAmmo
	{
		public int bulletsLeft;
		public int clips;
	}
	[System.Serializable]
	public class GrenadeAmmo
	{
		public int ammoCount;
	}
	public gunType GunType;
	public string weaponName;
	public BulletAmmo machineGun = new BulletAmmo();
	public BulletAmmo ShotGun = new BulletAmmo();
	public GrenadeAmmo grenadeLauncher = new GrenadeAmmo();
}
