/*
 * Deals falloff damage and physics force in a radius as soon as the missile explosion is spawned.
 * The damage is raised by the player missile upgrade level. Damage is sent as an ApplyDamage
 * message to every collider in range. Rigidbodies are pushed in a second pass, the emitter bursts
 * briefly, and the object is then destroyed.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
public class PlayerMissileExplosion : MonoBehaviour
{
	public float explosionRadius = 5f;

	public float explosionPower = 10f;

	public float explosionDamage = 100f;

	public float explosionTimeout = 2f;

	public float vFactor = 3;

	public float damageUpgrade;

	public float damageUpgradeRate = 1f;

	public PlayerMissileExplosion()
	{
	}

	public virtual System.Collections.IEnumerator Start()
	{
		damageUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(GameObject.Find("Upgrades").GetComponent(typeof(Upgrades)), "playerMissileDamage"));
		Vector3 explosionPosition = transform.position;
		var colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		int i = 0;
		while (i < colliders.Length)
		{
			Collider hit = colliders[i];
			Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closestPoint, explosionPosition);
			// Damage falls off linearly from the blast center; with radius 5 and distance 2, the
			// factor is 0.6, so 100 damage plus 2 upgrade at rate 1 gives 61.2.
			float damage = 1.0f - Mathf.Clamp01(distance / explosionRadius);
			damage *= explosionDamage + damageUpgrade * damageUpgradeRate;
			// Colliders that have no ApplyDamage receiver are skipped silently.
			hit.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
            i++;
		}
		colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		int j = 0;
		while (j < colliders.Length)
		{
			Collider hit = colliders[j];
			if (hit.rigidbody != null)
			{
				// vFactor is the upwards modifier, which lifts bodies as they are pushed.
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, vFactor);
			}
			j++;
		}
		if (null != particleEmitter)
		{
			particleEmitter.emit = true;
			yield return new WaitForSeconds(0.5f);
			particleEmitter.emit = false;
		}
		// The timeout is counted from after the half-second burst.
		Destroy(gameObject, explosionTimeout);
	}
}
