/*
 * Keeps the look sensitivity, reloaded from the saved Sensibility preference.
 */
using UnityEngine;

public class GameInput
{
	public static float sensibility = 0.5f;

	public static void ReloadSensibility()
	{
		sensibility = PlayerPrefs.GetFloat("Sensibility", 0.5f);
	}
}
