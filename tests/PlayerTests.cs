/*
 * Checks the HUD ammo box and the single-player spawner. The ammo box scales with the screen: at
 * 1920x1080 it is 1708.8, 972, 192 by 86.4, that is 0.89 and 0.9 of the screen for position and
 * 0.1 by 0.08 for size, so 1280x720 gives 128 by 57.6. Its text follows the selected weapon, and a
 * player with no weapon draws nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void AmmoBoxShowsTheSelectedWeapon()
	{
		Scene scene = Scene.Multiplayer("DM");
		Scene.Frames(2);
		scene.Do("click Join");
		Rect box = Engine.drawn.Single().rect;
		Assert.Equal(new float[] { 1708.8f, 972f, 192f, 86.4f }, new float[] { box.x, box.y, box.width, box.height });
		Screen.width = 1280;
		Screen.height = 720;
		Scene.Frames(1);
		box = Engine.drawn.Single().rect;
		// The screen size is restored before asserting so a failure does not leak 1280x720 into
		// other tests.
		Screen.width = 1920;
		Screen.height = 1080;
		Assert.Equal(new float[] { 128f, 57.6f }, new float[] { box.width, box.height });
		Assert.Equal("30 | 4", Engine.drawn.Single().text);
		scene.Do("key Alpha3");
		Assert.Equal("5", Engine.drawn.Single().text);
		scene.Do("key Alpha4");
		Assert.Equal("∞", Engine.drawn.Single().text);

		Engine.Reset();
		GameObject unarmed = new GameObject("Player");
		unarmed.AddComponent<WeaponManager>();
		unarmed.AddComponent<AmmoDisplay>();
		Scene.Frames(1);
		Assert.Empty(Engine.drawn);
	}

	[Fact]
	public void SpawnerPlacesThePlayerAndReplacesTheOldOneWhenAsked()
	{
		foreach (bool destroyCurrentPlayer in new bool[] { true, false })
		{
			Engine.Reset();
			GameObject oldPlayer = new GameObject("Old");
			oldPlayer.tag = "Player";
			GameObject marker = new GameObject("Spawner");
			// The marker stays inactive until the spawner is configured, so the spawn that runs on
			// activation already sees the prefab and flag.
			marker.SetActive(false);
			marker.transform.position = new Vector3(3, 0, 5);
			marker.AddComponent<Renderer>();
			PlayerSpawnerSP spawner = marker.AddComponent<PlayerSpawnerSP>();
			spawner.prefab = Scene.Player();
			spawner.destroyCurrentPlayer = destroyCurrentPlayer;
			marker.SetActive(true);
			Assert.False(marker.renderer.enabled);
			// The old player survives only when destroyCurrentPlayer is false.
			Assert.Equal(!destroyCurrentPlayer, (bool)oldPlayer);
			Assert.Equal("(3.0, 0.0, 5.0)", Object.FindObjectsOfType<WeaponManager>().Single().transform.position.ToString());
		}
	}
}
