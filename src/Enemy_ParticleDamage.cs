/*
 * Makes this object's particle emitter deal damage: each particle collision broadcasts ApplyDamage
 * with damage to the hit object and its children.
 */
using UnityEngine;

public class Enemy_ParticleDamage : MonoBehaviour
{
	public int damage = 10;
	public float baseSpread = 6.0f;
	public float baseFireRate = 7.0f;
	public float baseSpeed = 35.0f;
	
	public void Awake () 
	{
		// baseSpread and baseFireRate are read from the emitter, replacing the inspector values,
		// while baseSpeed is written into the emitter's forward velocity.
		baseSpread = ((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).rndVelocity.y;
		baseFireRate = ((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).maxEmission;
		ParticleEmitter emitter = (ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter));
		Vector3 localVelocity = emitter.localVelocity;
		localVelocity.z = baseSpeed;
		emitter.localVelocity = localVelocity;
	}
	
	public void OnParticleCollision (GameObject col) {
		col.BroadcastMessage( "ApplyDamage", damage, SendMessageOptions.DontRequireReceiver );
	}
}
