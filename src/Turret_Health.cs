/*
 * Tracks a turret's hit points, with a maximum and regeneration raised by upgrades, shows floating
 * damage numbers, and on death breaks the turret into debris. Awake must run first because it
 * fixes startingHitPoints, which ApplyDamage and ApplyHeal divide by to get hitPointPercent. The
 * hit that takes hit points to zero or below starts the child particle emitter and schedules
 * DelayedDetonate. DelayedDetonate broadcasts Detonate to this object and its children, and
 * Detonate then destroys the turret.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Turret_Health : MonoBehaviour
{
	public float hitPoints = 100f;

	public float maxHitPoints = 100f;

	public float detonationDelay;

	public Transform explosion;

	public Rigidbody deadReplacement;

	public Rigidbody deadReplacement2;

	public Rigidbody deadReplacement3;

	public GameObject deathPointer;

	public GameObject upgrades;

	public float healthUpgrade;

	public float regenUpgrade;

	public float lastRepair;

	/// <summary>
	/// Fraction of startingHitPoints left, which the health bar reads every frame; it is not
	/// clamped, so an overkill hit makes it negative.
	/// </summary>
	public float hitPointPercent = 1f;

	public GameObject logic;

	/// <summary>
	/// Set once in Awake to maxHitPoints plus healthUpgrade: 100 + 50 gives 150, so a 30-point hit
	/// leaves 120 and a percent of 0.8.
	/// </summary>
	private float startingHitPoints;

	public GameObject textDamage;

	public Transform numberSpawnLocation;

	public Quaternion numberRot = new Quaternion(0f, 1f, 0f, 0f);

	public Quaternion zeroRot = new Quaternion(0f, 0f, 0f, 0f);

	public virtual void Awake()
	{
		if (upgrades == null)
		{
			upgrades = GameObject.Find("Upgrades");
		}
		if (logic == null)
		{
			logic = GameObject.Find("GameLogic");
		}
		// Both upgrade values are read here on wake, and this component does not read them again.
		healthUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretMaxHealth"));
		regenUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretRegenRate"));
		hitPoints = maxHitPoints + healthUpgrade;
		startingHitPoints = hitPoints;
	}

	public virtual void ApplyDamage(float damage)
	{
		// A turret already at or below zero takes no further damage from this hit and schedules no
		// further detonation from it.
		if (!(hitPoints <= 0f))
		{
			hitPoints -= damage;
			hitPointPercent = hitPoints / startingHitPoints;
			if (textDamage != null)
			{
				// The shown number is rounded and is at least 1: a 0.3 hit shows 1, and a 12.6 hit
				// shows 13.
				SpawnDamageText(Mathf.Round(Mathf.Clamp(damage, 1f, float.PositiveInfinity)));
			}
			if (!(hitPoints <= 0f))
			{
				return;
			}
			ParticleEmitter particleEmitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
			if (particleEmitter != null)
			{
				particleEmitter.emit = true;
			}
			Invoke("DelayedDetonate", detonationDelay);
		}
	}

	public virtual void SpawnDamageText(float damage)
	{
		UnityEngine.Object damageText = UnityEngine.Object.Instantiate(textDamage, numberSpawnLocation.position, numberRot);
		object spriteText = RuntimeServices.Invoke(damageText, "GetComponent", new object[1] { typeof(SpriteText) });
		RuntimeServices.SetProperty(spriteText, "Text", RuntimeServices.op_Addition(string.Empty, damage));
	}

	public virtual void Update()
	{
		// Regenerates at most once a second, only while below the upgraded maximum and only with a
		// positive regen rate; with regen 2 and a cap of 150, 147 goes to 149 and then to 150 a
		// second later.
		if (!(Time.time <= lastRepair + 1f) && !(hitPoints >= maxHitPoints + healthUpgrade) && !(regenUpgrade <= 0f))
		{
			ApplyHeal(regenUpgrade);
			lastRepair = Time.time;
		}
	}

	public virtual void ApplyHeal(float heal)
	{
		hitPoints = Mathf.Clamp(hitPoints + heal, 0f, maxHitPoints + healthUpgrade);
		hitPointPercent = hitPoints / startingHitPoints;
	}

	public virtual void DelayedDetonate()
	{
		BroadcastMessage("Detonate");
	}

	public virtual void Detonate()
	{
		// Lowers the GameLogic turret counter by one before anything is spawned.
		UnityEngine.Object gui = logic.GetComponent(typeof(Logic_GUI));
		object turrets = UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "turrets");
		RuntimeServices.SetProperty(gui, "turrets", RuntimeServices.InvokeBinaryOperator("op_Subtraction", turrets, 1));
		if (explosion != null)
		{
			UnityEngine.Object.Instantiate(explosion, transform.position, new Quaternion(0f, 0f, 0f, 0f));
		}
		if (deadReplacement != null)
		{
			// Each debris prefab starts at the turret's pose and takes its linear and angular
			// velocity, so the wreck keeps moving as the turret did.
			Rigidbody clone = (Rigidbody)UnityEngine.Object.Instantiate(deadReplacement, transform.position, transform.rotation);
			clone.rigidbody.velocity = rigidbody.velocity;
			clone.angularVelocity = rigidbody.angularVelocity;
		}
		if (deadReplacement2 != null)
		{
			Rigidbody clone = (Rigidbody)UnityEngine.Object.Instantiate(deadReplacement2, transform.position, transform.rotation);
			clone.rigidbody.velocity = rigidbody.velocity;
			clone.angularVelocity = rigidbody.angularVelocity;
		}
		if (deadReplacement3 != null)
		{
			Rigidbody clone = (Rigidbody)UnityEngine.Object.Instantiate(deadReplacement3, transform.position, transform.rotation);
			clone.rigidbody.velocity = rigidbody.velocity;
			clone.angularVelocity = rigidbody.angularVelocity;
		}
		if (deathPointer != null)
		{
			UnityEngine.Object.Instantiate(deathPointer, transform.position, zeroRot);
		}
		ParticleEmitter particleEmitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (particleEmitter != null)
		{
			particleEmitter.emit = false;
			// The emitter is stopped and unparented so it is not taken down by the Destroy below.
			particleEmitter.transform.parent = null;
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
