/*
 * Update copies the selected weapon's ammo counts into fields each frame, and OnGUI draws them in
 * a box near the bottom-right corner of the screen. When DrawWeapons is set, OnGUI also draws a
 * strip of weapon names across the top. The two methods share weaponscript, bulletsLeft, clips,
 * color and currentWeapon, and the fade on weapon switch is split between them.
 */
using UnityEngine;

public class AmmoDisplay : MonoBehaviour
{

	/// <summary>
	/// Applied as GUI.color before the ammo box is drawn, so the box draws at 0.9 alpha.
	/// </summary>
	static Color alfaColor = new Color (1, 1, 1, 0.9f);
	/// <summary>
	/// Computed from the current screen size each time it is drawn. At 1920x1080 this gives x 1708.8,
	/// y 972, w 192, h 86.4.
	/// </summary>
	static Rect ammoRect { get { return new Rect((Screen.width - Screen.width * 0.11f),(Screen.height - Screen.height * 0.1f),(Screen.width * 0.1f),(Screen.height * 0.08f)); } }
	public bool display = true;
	public GUISkin guiStyle;
	int bulletsLeft;
	float clips;
	WeaponScript weaponscript;
	WeaponManager weaponManager;
	WeaponScript currentWeapon;
	/// <summary>
	/// Alpha of the highlighted weapon name in the top strip: Update fades it toward 0.3 while a
	/// switch is under way, and OnGUI raises it toward 0.9 once the switch is done.
	/// </summary>
	float color;
	static bool DrawWeapons = false;
	// Use this for initialization
	void Awake()
	{
		weaponManager = gameObject.GetComponent<WeaponManager>();
	}

	void Update()
	{
		// When nothing is selected, the previous weaponscript is kept, so the last weapon's counts
		// stay on screen.
		if (weaponManager.SelectedWeapon)
			weaponscript = weaponManager.SelectedWeapon.GetComponent<WeaponScript>();
		if (!weaponscript)
			return;

		if (weaponscript.GunType == WeaponScript.gunType.MACHINE_GUN)
		{
			bulletsLeft = weaponscript.machineGun.bulletsLeft;
			clips = weaponscript.machineGun.clips;
		}
		if (weaponscript.GunType == WeaponScript.gunType.SHOTGUN)
		{
			bulletsLeft = weaponscript.ShotGun.bulletsLeft;
			clips = weaponscript.ShotGun.clips;
		}
		// This branch sets only clips; bulletsLeft keeps its old value, but OnGUI does not show it
		// for this type.
		if (weaponscript.GunType == WeaponScript.gunType.GRENADE_LAUNCHER)
		{
			clips = weaponscript.grenadeLauncher.ammoCount;
		}
			// Example: at a deltaTime of 0.016, each frame closes 32% of the gap toward 0.3, so
			// from 0.9 the value drops below 0.32 after about 9 frames; only then does
			// currentWeapon catch up, which lets OnGUI brighten the new entry.
			if (currentWeapon != weaponManager.SelectedWeapon)
			{
				color = Mathf.Lerp(color, 0.3f, Time.deltaTime * 20);
				if (color < 0.32f)
					currentWeapon = weaponManager.SelectedWeapon;
			}
	}

	void OnGUI()
	{
	    if (!display)
            return;

		GUI.skin = guiStyle;
        GUI.color = alfaColor;

	
		// A knife shows an infinity sign, a grenade launcher shows only its count, and every other
		// type shows "bullets | clips".
		if (weaponscript)
			if (weaponscript.GunType != WeaponScript.gunType.KNIFE)
				if (weaponscript.GunType == WeaponScript.gunType.GRENADE_LAUNCHER) {
					// Draw our ammo count in the corner of the screen
					GUI.Box(ammoRect, clips.ToString ());
				} else {
					// Draw our ammo count in the corner of the screen
					GUI.Box (ammoRect, bulletsLeft + " | " + clips);
				}
			else {
				GUI.Box(ammoRect, "∞");
			}
		if (DrawWeapons)
		if (this.weaponManager) {
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, 30));
			GUILayout.BeginHorizontal();
			for (int i = 0; i < weaponManager.allWeapons.Count; i ++) {
				// Only the entry that matches both currentWeapon and the current selection fades
				// up; every other entry draws at 0.3 alpha.
				if (weaponManager.allWeapons[i] == currentWeapon && currentWeapon == weaponManager.SelectedWeapon) {
					color = Mathf.Lerp(color, 0.9f, Time.deltaTime * 20);
					GUI.color = new Color(1, 1, 1, color);
				} else {
					GUI.color = new Color(1, 1, 1, 0.3f);

				}
				GUILayout.Box(weaponManager.allWeapons[i].weaponName, GUILayout.Height(30));
			}
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}

	}

}
