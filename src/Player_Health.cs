/*
 * Tracks the player's hit points and turns the player into a wreck when they run out. ApplyDamage
 * and DamageFromChildren subtract damage after armor. ApplyHeal and the once-a-second regeneration
 * in Update add it back. Each change copies the current and maximum values into the armor and
 * armorMax properties of the Logic_GUI on the logic object. Awake finds the logic and Upgrades
 * objects and reads the upgrade values, so it must run before any other method here. Reaching zero
 * starts a child particle emitter and schedules DelayedDetonate, whose Detonate broadcast destroys
 * the player, spawns the explosion and wreck bodies, and asks the RepairPad to broadcast Respawn.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Player_Health : MonoBehaviour
{
	/// <summary>
	/// Current hit points; the cap is maxHitPoints plus healthUpgrade, not maxHitPoints alone.
	/// </summary>
	public float hitPoints;

	public float maxHitPoints;

	/// <summary>
	/// Seconds between the hit that reaches zero and the Detonate broadcast.
	/// </summary>
	public float detonationDelay;

	public Transform explosion;

	/// <summary>
	/// Optional wreck body; Detonate spawns each of the four that is set and copies the player's
	/// velocity and spin onto it.
	/// </summary>
	public Rigidbody deadReplacement;

	public Rigidbody deadReplacement2;

	public Rigidbody deadReplacement3;

	public Rigidbody deadReplacement4;

	public GameObject logic;

	public float healthUpgrade;

	public float armorUpgrade;

	public float regenUpgrade;

	public GameObject upgrades;

	/// <summary>
	/// Time.time of the last regeneration tick, which Update spaces more than one second apart.
	/// </summary>
	public float lastRepair;

	public GameObject textDamage;

	public Transform numberSpawnLocation;

	/// <summary>
	/// Rotation given to each spawned damage number.
	/// </summary>
	public Quaternion numberRot;

	public Player_Health()
	{
		this.hitPoints = 100f;
		this.maxHitPoints = 100f;
		this.numberRot = new Quaternion(0f, 0f, 0f, 0f);
	}

	public virtual void Update()
	{
		// Heals regenUpgrade hit points at most once a second while below the cap; with
		// regenUpgrade 2 and a cap of 120, 119 hit points become 120 on the next tick and then
		// stop, because ApplyHeal clamps to the cap.
		if (!(Time.time <= this.lastRepair + 1f) && !(this.hitPoints >= this.maxHitPoints + this.healthUpgrade) && !(this.regenUpgrade <= 0f))
		{
			this.ApplyHeal(this.regenUpgrade);
			this.lastRepair = Time.time;
		}
	}

	public virtual void Awake()
	{
		if (this.logic == null)
		{
			this.logic = GameObject.Find("GameLogic");
		}
		if (this.upgrades == null)
		{
			this.upgrades = GameObject.Find("Upgrades");
		}
		// Upgrade values are read by property name through the runtime, so the Upgrades component
		// must expose playerMaxHealth, playerArmorRating and playerRegenRate as floats.
		this.healthUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerMaxHealth"));
		this.armorUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerArmorRating"));
		this.regenUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerRegenRate"));
		RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armor", this.hitPoints);
		RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armorMax", this.maxHitPoints + this.healthUpgrade);
	}

	/// <summary>
	/// Rereads the three upgrade values and refreshes the GUI; call it after upgrades change, and
	/// only after Awake has found both objects.
	/// </summary>
	public virtual void UpdateUpgrades()
	{
		this.healthUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerMaxHealth"));
		this.armorUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerArmorRating"));
		this.regenUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerRegenRate"));
		RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armor", this.hitPoints);
		RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armorMax", this.maxHitPoints + this.healthUpgrade);
	}

	public virtual void ApplyDamage(float damage)
	{
		// A player at zero ignores further hits, so the death handling below starts only once.
		if (this.hitPoints > 0)
		{
			// Armor is subtracted, but each hit removes at least 1 and never more than what is
			// left: damage 10 with armor 3 removes 7, and from 5 hit points it removes 5, leaving
			// 0.
			this.hitPoints -= Mathf.Clamp(Mathf.Max(damage - this.armorUpgrade, 1f), 0f, this.hitPoints);
			if (this.textDamage)
			{
				// The number shown is the armor-reduced damage before the cut to remaining hit
				// points, so the 10-damage hit above shows 7 even though it took 5.
				this.SpawnDamageText(Mathf.Round(Mathf.Clamp(damage - this.armorUpgrade, 1f, float.PositiveInfinity)));
			}
			if (!(this.hitPoints > 0))
			{
				ParticleEmitter particleEmitter = (ParticleEmitter)base.GetComponentInChildren(typeof(ParticleEmitter));
				if (particleEmitter)
				{
					particleEmitter.emit = true;
				}
				// The delay goes through Invoke by name, so DelayedDetonate must keep its name.
				this.Invoke("DelayedDetonate", this.detonationDelay);
			}
			RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armor", this.hitPoints);
			RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armorMax", this.maxHitPoints + this.healthUpgrade);
		}
	}

	public virtual void SpawnDamageText(float damage)
	{
		object damageText = UnityEngine.Object.Instantiate(this.textDamage, this.numberSpawnLocation.position, this.numberRot);
		RuntimeServices.SetProperty(RuntimeServices.Invoke(damageText, "GetComponent", new object[1] { typeof(SpriteText) }), "Text", RuntimeServices.op_Addition(string.Empty, damage));
	}

	/// <summary>
	/// Works like ApplyDamage but shows no damage number; here Clamp has 1 as its floor and the
	/// remaining hit points as its ceiling.
	/// </summary>
	public virtual void DamageFromChildren(float damage)
	{
		if (this.hitPoints > 0)
		{
			this.hitPoints -= Mathf.Clamp(damage - this.armorUpgrade, 1f, this.hitPoints);
			if (!(this.hitPoints > 0))
			{
				ParticleEmitter particleEmitter = (ParticleEmitter)base.GetComponentInChildren(typeof(ParticleEmitter));
				if (particleEmitter)
				{
					particleEmitter.emit = true;
				}
				this.Invoke("DelayedDetonate", this.detonationDelay);
			}
			RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armor", this.hitPoints);
			RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armorMax", this.maxHitPoints + this.healthUpgrade);
		}
	}

	public virtual void ApplyHeal(float heal)
	{
		// Clamped to 0 up to the cap, so a heal of 50 at 90 hit points with a cap of 120 gives
		// 120.
		this.hitPoints = Mathf.Clamp(this.hitPoints + heal, 0f, this.maxHitPoints + this.healthUpgrade);
		RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armor", this.hitPoints);
		RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armorMax", this.maxHitPoints + this.healthUpgrade);
	}

	public virtual void DelayedDetonate()
	{
		// BroadcastMessage calls Detonate on every component of this object and its children that
		// defines it, so children can react to the same death.
		this.BroadcastMessage("Detonate");
	}

	public virtual void Detonate()
	{
		// If a PickupConnecterTest clone exists, its DieAfterTime_Activated is armed to expire
		// three seconds from now.
		if (GameObject.Find("PickupConnecterTest(Clone)"))
		{
			RuntimeServices.SetProperty(
				GameObject
				.Find("PickupConnecterTest(Clone)")
				.GetComponent(typeof(DieAfterTime_Activated)), 
				"deathTime", Time.time + 3);
			RuntimeServices.SetProperty(
				GameObject
				.Find("PickupConnecterTest(Clone)")
				.GetComponent(typeof(DieAfterTime_Activated)), 
				"activated", true);
		}
		// Unity defers Destroy until the end of the frame, so the transform and rigidbody used
		// below can still be read.
		UnityEngine.Object.Destroy(base.gameObject);
		UnityEngine.Object.Destroy(GameObject.Find("ChopperBullets"));
		if (this.explosion)
		{
			UnityEngine.Object.Instantiate(this.explosion, base.transform.position, base.transform.rotation);
		}
		if (this.deadReplacement)
		{
			Rigidbody clone = (Rigidbody)UnityEngine.Object.Instantiate(this.deadReplacement, base.transform.position, base.transform.rotation);
			clone.rigidbody.velocity = base.rigidbody.velocity;
			clone.angularVelocity = base.rigidbody.angularVelocity;
		}
		if (this.deadReplacement2)
		{
			Rigidbody clone = (Rigidbody)UnityEngine.Object.Instantiate(this.deadReplacement2, base.transform.position, base.transform.rotation);
			clone.rigidbody.velocity = base.rigidbody.velocity;
			clone.angularVelocity = base.rigidbody.angularVelocity;
		}
		if (this.deadReplacement3)
		{
			Rigidbody clone = (Rigidbody)UnityEngine.Object.Instantiate(this.deadReplacement3, base.transform.position, base.transform.rotation);
			clone.rigidbody.velocity = base.rigidbody.velocity;
			clone.angularVelocity = base.rigidbody.angularVelocity;
		}
		if (this.deadReplacement4)
		{
			Rigidbody clone = (Rigidbody)UnityEngine.Object.Instantiate(this.deadReplacement4, base.transform.position, base.transform.rotation);
			clone.rigidbody.velocity = base.rigidbody.velocity;
			clone.angularVelocity = base.rigidbody.angularVelocity;
		}
		ParticleEmitter particleEmitter = (ParticleEmitter)base.GetComponentInChildren(typeof(ParticleEmitter));
		if (particleEmitter)
		{
			particleEmitter.emit = false;
			// Unparenting keeps the emitter from being destroyed with the player, and turning emit
			// off stops it from making new particles.
			particleEmitter.transform.parent = null;
		}
		// Respawn is sent with DontRequireReceiver, so no error is raised if nothing under the
		// RepairPad handles it; the RepairPad object itself must exist for Find to return it.
		UnityRuntimeServices.Invoke(GameObject.Find("RepairPad").GetComponent(typeof(RepairPad)), "BroadcastMessage", new object[2] { "Respawn", SendMessageOptions.DontRequireReceiver }, typeof(MonoBehaviour));
	}

	public virtual void Main()
	{
	}
}
