/*
 * Tracks a base's hit points, with bonuses to maximum health, armor and regeneration read from the
 * Upgrades object. Armor reduces damage, and damage is capped at the remaining health. At zero,
 * the child particle emitter starts and DelayedDetonate is scheduled, which broadcasts Detonate.
 * Detonate destroys the object, spawns the explosion and activates activateOnDeath. It also
 * unparents the emitter so it is not destroyed with the object. UpdateUpgrades must be called
 * whenever the upgrade values change.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class Base_Health : MonoBehaviour
{
	public float hitPoints;
	
	public float maxHitPoints;
	
	public float detonationDelay;
	
	public Transform explosion;
	
	public GameObject logic;
	
	public float healthUpgrade;
	
	public float armorUpgrade;
	
	public float regenUpgrade;
	
	public GameObject upgrades;
	
	public float lastRepair;
	
	public float hitPointPercent;
	
	public float healthUpgradeIncrease;
	
	public GameObject activateOnDeath;
	
	public Base_Health ()
	{
		hitPoints = 500;
		maxHitPoints = 500;
		hitPointPercent = 1;
	}
	
	public virtual void Update ()
	{
		// Heals by regenUpgrade at most once per second, only while below the upgraded maximum and
		// only when regen is positive.
		if (((!(Time.time <= lastRepair + 1) && !(hitPoints >= maxHitPoints + healthUpgrade)) && !(regenUpgrade <= 0))) {
			ApplyHeal(regenUpgrade);
			lastRepair = Time.time;
		}
	}
	
	public virtual void Awake ()
	{
		if (logic == null) {
			logic = GameObject.Find("GameLogic");
		}
		if (upgrades == null) {
			upgrades = GameObject.Find("Upgrades");
		}
		// Upgrade values are read by property name at runtime, so upgrades must be assigned or
		// findable and must carry an Upgrades component.
		healthUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "baseHealth"));
		armorUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "baseArmor"));
		regenUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "baseRepairRate"));
	}
	
	public virtual void UpdateUpgrades ()
	{
		// Keeps the old health bonus so that only the difference is applied; for example, a bonus
		// going from 0 to 100 raises current hitPoints by 100 as well as the maximum.
		healthUpgradeIncrease = healthUpgrade;
		healthUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "baseHealth"));
		armorUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "baseArmor"));
		regenUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "baseRepairRate"));
		hitPoints += healthUpgrade - healthUpgradeIncrease;
		hitPointPercent = hitPoints / (maxHitPoints + healthUpgrade);
	}
	
	public virtual void ApplyDamage (float damage)
	{
		// A dead object ignores further damage, so detonation is scheduled only once.
		if (!(hitPoints > 0)) {
			return;
		}
		// Armor is subtracted once per hit: 30 damage against armor 10 removes 20, and damage
		// below the armor value removes nothing.
		hitPoints -= Mathf.Clamp(damage - armorUpgrade, 0, hitPoints);
		hitPointPercent = hitPoints / (maxHitPoints + healthUpgrade);
		if (!(hitPoints > 0)) {
			ParticleEmitter particleEmitter = ((ParticleEmitter)(GetComponentInChildren(typeof(ParticleEmitter))));
			if (particleEmitter) {
				particleEmitter.emit = true;
			}
			Invoke("DelayedDetonate", detonationDelay);
		}
	}
	
	public virtual void ApplyHeal (float heal)
	{
		hitPoints = Mathf.Clamp(hitPoints + heal, 0, maxHitPoints + healthUpgrade);
		hitPointPercent = hitPoints / (maxHitPoints + healthUpgrade);
	}
	
	public virtual void DelayedDetonate ()
	{
		BroadcastMessage("Detonate");
	}
	
	public virtual void Detonate ()
	{
		UnityEngine.Object.Destroy(gameObject);
		if (explosion) {
			UnityEngine.Object.Instantiate(explosion, transform.position, transform.rotation);
		}
		// activateOnDeath must be assigned before Detonate runs.
		activateOnDeath.SetActiveRecursively(true);
		ParticleEmitter particleEmitter = ((ParticleEmitter)(GetComponentInChildren(typeof(ParticleEmitter))));
		if (particleEmitter) {
			particleEmitter.emit = false;
			particleEmitter.transform.parent = null;
		}
	}
	
	public virtual void Main ()
	{
	}
}
