/*
 * A projectile that turns to face along its velocity; on timeout or impact it spawns its
 * explosion, passes on isRemote, and then removes itself and any listed extra objects.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class Projectile : MonoBehaviour 
{
	public float timeOut = 3;
	public GameObject explosion;	
	public float destroyDelay;
	public GameObject[] objectsToDestroy;
	ContactPoint contact;
	Quaternion rotation = Quaternion.identity;
	[HideInInspector]
	public bool isRemote;
	// Use this for initialization
	void Start () 
	{
		// A positive destroyDelay replaces timeOut, and it also makes an impact only record the
		// contact rotation instead of exploding at once.
		if (destroyDelay > 0)
			Invoke ("Kill", destroyDelay);
		else
			Invoke ("Kill", timeOut);
    }

	void FixedUpdate()
	{
		if (rigidbody.velocity.sqrMagnitude > 0)
			transform.rotation = Quaternion.LookRotation(rigidbody.velocity);
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		contact = collision.contacts[0];
		rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		if (destroyDelay > 0)
			return;
		Kill ();
    }
	
	void Kill () 
	{
		GameObject clone = (GameObject) Instantiate(explosion, transform.position, rotation);
		clone.GetComponent<ExplosionDamage>().isRemote = isRemote;
		ParticleEmitter emitter = GetComponentInChildren<ParticleEmitter>();
	
		if (emitter)
			emitter.emit = false;
		
		// Children are detached first, so child objects, including the stopped particle emitter,
		// survive when the projectile is destroyed.
		transform.DetachChildren();
		Destroy (gameObject);
		if (objectsToDestroy.Length > 0)	
		{
			for (int i = 0; i < objectsToDestroy.Length; i++)	
				Destroy (objectsToDestroy[i]);
		}
    }
}
