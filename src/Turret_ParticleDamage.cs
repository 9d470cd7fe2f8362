/*
 * Uses a turret's particle emitter as its weapon. Awake records the emitter's current spread and
 * emission as base values, and UpdateUpgrades then applies the shared upgrade values on top of
 * them. Each particle collision broadcasts damage to whatever the particle hit. UpdateUpgrades
 * always starts from the stored base values, so calling it again does not stack the upgrades.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Turret_ParticleDamage : MonoBehaviour
{
	public int damage = 10;

	public float baseSpread = 6f;

	public float baseFireRate = 7f;

	public float baseSpeed = 35f;

	public float upgradeDamage;

	public float upgradeFireRange;

	public float upgradeFireRate;

	public GameObject upgrades;

	public virtual void Awake()
	{
		if (upgrades == null)
		{
			upgrades = GameObject.Find("Upgrades");
		}
		// These lines replace the inspector defaults with the emitter's own settings; baseSpeed
		// works the other way round and is pushed into the emitter.
		baseSpread = gameObject.GetComponent<ParticleEmitter>().rndVelocity.y;
		baseFireRate = gameObject.GetComponent<ParticleEmitter>().maxEmission;
		object emitter = gameObject.GetComponent(typeof(ParticleEmitter));
		// Vector properties are value types, so this code changes a copy and then writes it back
		// to the emitter.
		object localVelocity = UnityRuntimeServices.GetProperty(emitter, "localVelocity");
		RuntimeServices.SetProperty(localVelocity, "z", baseSpeed);
		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
		{
			new UnityRuntimeServices.MemberValueTypeChange(emitter, "localVelocity", localVelocity)
		});
		UpdateUpgrades();
	}

	public virtual void UpdateUpgrades()
	{
		upgradeDamage = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretDamage"));
		upgradeFireRange = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretFireRange"));
		upgradeFireRate = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretFireRate"));
		// The range upgrade tightens the spread and raises the speed by a tenth each: a range of
		// 20 turns a spread of 6 into 4 and a speed of 35 into 37.
		float spread = baseSpread - upgradeFireRange * 0.1f;
		object emitter = gameObject.GetComponent(typeof(ParticleEmitter));
		object rndVelocity = UnityRuntimeServices.GetProperty(emitter, "rndVelocity");
		RuntimeServices.SetProperty(rndVelocity, "y", spread);
		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
		{
			new UnityRuntimeServices.MemberValueTypeChange(emitter, "rndVelocity", rndVelocity)
		});
		float speed = baseSpeed + upgradeFireRange * 0.1f;
		emitter = gameObject.GetComponent(typeof(ParticleEmitter));
		object localVelocity = UnityRuntimeServices.GetProperty(emitter, "localVelocity");
		RuntimeServices.SetProperty(localVelocity, "z", speed);
		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
		{
			new UnityRuntimeServices.MemberValueTypeChange(emitter, "localVelocity", localVelocity)
		});
		// Minimum and maximum emission are set equal, so the fire rate is a steady base value plus
		// the upgrade.
		RuntimeServices.SetProperty(gameObject.GetComponent(typeof(ParticleEmitter)), "minEmission", baseFireRate + upgradeFireRate);
		RuntimeServices.SetProperty(gameObject.GetComponent(typeof(ParticleEmitter)), "maxEmission", baseFireRate + upgradeFireRate);
	}

	public virtual void OnParticleCollision(GameObject col)
	{
		// Hitting an object that has no ApplyDamage receiver does not raise an error.
		col.BroadcastMessage("ApplyDamage", damage + upgradeDamage, SendMessageOptions.DontRequireReceiver);
	}
}
