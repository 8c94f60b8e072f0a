/*
 * On spawn, damages each root object within explosionRadius with a falloff by distance, pushes
 * each rigidbody in range once, runs the particle emitter for half a second, and then removes the
 * explosion after explosionTimeout seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosionDamage : MonoBehaviour {
	
	public float  explosionRadius  = 5;
	public float  explosionPower  = 10;
	public float  explosionDamage  = 100;
	public float  explosionTimeout  = 2;
	[HideInInspector]
	public bool isRemote;

	IEnumerator  Start (){
		 Vector3  explosionPosition  =  transform.position;
		Collider[] colliders =  Physics.OverlapSphere (explosionPosition, explosionRadius);

		List<Transform> damaged = new List<Transform>();
		foreach (Collider hit in colliders)
		{
			// A target built from several colliders takes the damage once.
			if (damaged.Contains(hit.transform.root))
				continue;
			damaged.Add(hit.transform.root);
			Vector3  closestPoint  =  hit.ClosestPointOnBounds(explosionPosition);  
			float distance = Vector3.Distance(closestPoint, explosionPosition);
			// Damage falls off linearly from the nearest point on the bounds: with radius 5 and
			// damage 100, a hit 2 units away takes (1 - 0.4) * 100 = 60.
			float hitPoints = 1.0f - Mathf.Clamp01(distance / explosionRadius);
			hitPoints *= explosionDamage;
			// Remote copies still push rigidbodies but send no damage.
			if(!isRemote)
			   hit.SendMessageUpwards ("ApplyDamage", hitPoints, SendMessageOptions.DontRequireReceiver);

		}
		colliders =  Physics.OverlapSphere(explosionPosition, explosionRadius);
		List<Rigidbody> pushed = new List<Rigidbody>();
		foreach(Collider hit in colliders)
			
		{
			// pushed stops a rigidbody that has several colliders from getting the force more than
			// once.
			if (hit.rigidbody && !pushed.Contains(hit.rigidbody))
			{
				pushed.Add(hit.rigidbody);
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius,3.0f); 

			}
		}
		 
		if  (particleEmitter ){
			particleEmitter.emit = true;
			yield return new WaitForSeconds(0.5f);
			particleEmitter.emit = false; 
		}
		// Destroy runs after the emitter wait, so when an emitter exists the explosion lives 0.5
		// seconds plus explosionTimeout.
		Destroy (gameObject, explosionTimeout);
	} 
}
