/*
 * Exercises projectiles and explosions through the Scene test harness: each test builds a scene,
 * advances a fixed number of frames with Scene.Frames, then finds the surviving objects with
 * FindObjectsOfType. The rocket test checks where the explosion appears, which way it faces and
 * what goes away with the projectile; the grenade test checks the timed fuse; the damage test
 * places targets by hand around one explosion. Single() makes a test fail if more than one
 * projectile or explosion exists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ExplosionTests
{
	/// <summary>
	/// Private ApplyDamage can only be reached by name, as a Unity SendMessage does; damage adds up
	/// so a second hit would show.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public float damage;
		void ApplyDamage(float amount)
		{
			damage += amount;
		}
	}

	[Fact]
	public void RocketExplodesAtTheWallFacingItsNormal()
	{
		Scene.SinglePlayer();
		Projectile rocket = Object.FindObjectsOfType<Projectile>().Single();
		GameObject smoke = new GameObject("Smoke");
		rocket.objectsToDestroy = new GameObject[] { smoke };
		ParticleEmitter trail = rocket.GetComponentInChildren<ParticleEmitter>();
		Scene.Frames(30);
		Transform explosion = Object.FindObjectsOfType<ExplosionDamage>().Single().transform;
		Assert.InRange(explosion.position.x, 9.3f, 9.7f);
		// Rotating up by the explosion's rotation gives the hit surface's normal, which points
		// back along -X toward the rocket; comparing ToString rounds to one decimal and hides
		// float noise.
		Assert.Equal("(-1.0, 0.0, 0.0)", (explosion.rotation * Vector3.up).ToString());
		// A destroyed Unity object converts to false, so the rocket and its listed smoke are gone
		// while the trail still exists but no longer emits.
		Assert.False(rocket);
		Assert.False(smoke);
		Assert.True(trail);
		Assert.False(trail.emit);
	}

	[Fact]
	public void TimedGrenadeExplodesOnlyAfterItsDelay()
	{
		Scene.SinglePlayer();
		Projectile grenade = Object.FindObjectsOfType<Projectile>().Single();
		grenade.destroyDelay = 1f;
		// With a one-second fuse the explosion must appear after frame 45 and by frame 55.
		Scene.Frames(45);
		Assert.True(grenade);
		Assert.Empty(Object.FindObjectsOfType<ExplosionDamage>());
		Scene.Frames(10);
		Assert.False(grenade);
		Assert.Single(Object.FindObjectsOfType<ExplosionDamage>());

		Scene.SinglePlayer();
		Projectile stray = Object.FindObjectsOfType<Projectile>().Single();
		// Reversed velocity sends the projectile away from anything it could hit, so the explosion
		// it leaves has no surface to face and keeps the identity rotation.
		stray.rigidbody.velocity *= -1;
		Scene.Frames(155);
		Assert.Equal(Quaternion.identity, Object.FindObjectsOfType<ExplosionDamage>().Single().transform.rotation);
	}

	[Fact]
	public void ExplosionDamagesByDistancePushesAndExpires()
	{
		Engine.Reset();
		Receiver receiver = Scene.Box("Target", new Vector3(2.5f, 0, 0), Vector3.zero).AddComponent<Receiver>();
		// The child box belongs to the same target; 50 rather than 100 damage below shows the
		// explosion hits the target once.
		Scene.Box("Arm", new Vector3(2.5f, 0, 0), Vector3.zero).transform.parent = receiver.transform;
		Rigidbody crate = Scene.Box("Crate", new Vector3(0, 0, 2), new Vector3(1, 1, 1)).AddComponent<Rigidbody>();
		crate.gameObject.AddComponent<BoxCollider>();
		Rigidbody barrel = Scene.Box("Barrel", new Vector3(0, 0, -2), new Vector3(1, 1, 1)).AddComponent<Rigidbody>();
		GameObject prefab = Scene.Explosion();
		Object explosion = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Scene.Frames(1);
		Assert.Equal(50f, receiver.damage);
		Assert.True(crate.velocity.z > 0 && crate.velocity.y > 0);
		// Crate and barrel sit 2 units either side, so their pushes along z are equal and
		// opposite.
		Assert.Equal(-barrel.velocity.z, crate.velocity.z);
		prefab.GetComponent<ExplosionDamage>().isRemote = true;
		Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Scene.Frames(1);
		// The prefab's remote flag stops the second explosion from adding damage.
		Assert.Equal(50f, receiver.damage);
		Scene.Frames(120);
		// The explosion outlives 121 frames but is gone by frame 131.
		Assert.True(explosion);
		Scene.Frames(10);
		Assert.False(explosion);
	}
}
