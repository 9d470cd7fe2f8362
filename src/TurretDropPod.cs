/*
 * Gives a rigidbody pod a hit-point pool. Once damage drives it to zero or below, any child
 * particle emitter starts and Detonate is broadcast after detonationDelay seconds. Detonate
 * removes the pod and spawns an optional explosion plus up to four replacement rigidbodies that
 * inherit its velocity. It then detaches the emitter so the particles outlive the pod.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class TurretDropPod : MonoBehaviour {
	
	public float hitPoints = 100.0f;
	public float detonationDelay = 0.0f;
	public Transform explosion;
	public Rigidbody deadReplacement;
	public Rigidbody deadReplacement2;
	public Rigidbody deadReplacement3;
	public Rigidbody deadReplacement4;
	
	/// <summary>
	/// Serves as the spawn rotation of the explosion and the first replacement, while the other
	/// replacements copy the pod's rotation.
	/// </summary>
	public Quaternion zero = new Quaternion(0,0,0,0);
	
	/// <summary>
	/// When positive, it overwrites hitPoints on the first replacement's Turret_Health; zero leaves
	/// that component's own value.
	/// </summary>
	public float tempHealth = 0;
	
	public virtual void ApplyDamage (float damage) {
		// The early return stops further hits after death from scheduling detonation again.
		if (hitPoints <= 0)
		return;
		
		hitPoints -= damage;
		if (hitPoints <= 0) {
			var emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
			if (emitter)
			emitter.emit = true;
			Invoke("DelayedDetonate", detonationDelay);
		}
	}
	
	public virtual void DelayedDetonate () {
		// BroadcastMessage reaches this object and its children, so a child script with a Detonate
		// method also runs.
		BroadcastMessage("Detonate");
	}
	
	public virtual void Detonate () {
		// Explode!
		Destroy(gameObject);
		
		// Destroy takes effect at the end of the frame, so the position and velocity read below
		// are still available.
		if (explosion)
		Instantiate(explosion, transform.position, zero);
		
		if (deadReplacement) {
			Rigidbody dead = (Rigidbody)Instantiate(deadReplacement, transform.position, zero);
			dead.rigidbody.velocity = rigidbody.velocity;
			if(tempHealth > 0)
			dead.gameObject.GetComponent<Turret_Health>().hitPoints = tempHealth;
		}
		
		if (deadReplacement2) {
			Rigidbody dead2 = (Rigidbody)Instantiate(deadReplacement2, transform.position, transform.rotation);
			dead2.rigidbody.velocity = rigidbody.velocity;
			dead2.angularVelocity = rigidbody.angularVelocity;
		}
		if (deadReplacement3) {
			Rigidbody dead3 = (Rigidbody)Instantiate(deadReplacement3, transform.position, transform.rotation);
			dead3.rigidbody.velocity = rigidbody.velocity;
			dead3.angularVelocity = rigidbody.angularVelocity;
		}
		if (deadReplacement4) {
			Rigidbody dead4 = (Rigidbody)Instantiate(deadReplacement4, transform.position, transform.rotation);
			dead4.rigidbody.velocity = rigidbody.velocity;
			dead4.angularVelocity = rigidbody.angularVelocity;
		}
		var emitter2 = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (emitter2){
			emitter2.emit = false;
			emitter2.transform.parent = null; //prevent removal of particles
		}
	}
}
