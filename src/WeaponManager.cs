/*
 * Gathers the weapon scripts of the object and its children at Awake and selects the first at
 * Start. Each frame, keys from Alpha1 up pick weapons in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour
{
	public List<WeaponScript> allWeapons = new List<WeaponScript>();
	[HideInInspector]
	public WeaponScript SelectedWeapon;

	void Awake()
	{
		allWeapons = new List<WeaponScript>(GetComponentsInChildren<WeaponScript>());
	}

	void Start()
	{
		if (allWeapons.Count > 0)
			SelectedWeapon = allWeapons[0];
	}

	void Update()
	{
		// Number key i selects weapon i.
		for (int i = 0; i < allWeapons.Count; i++)
		{
			if (Input.GetKeyDown(KeyCode.Alpha1 + i))
				SelectedWeapon = allWeapons[i];
		}
	}
}
