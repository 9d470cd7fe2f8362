/*
 * Tracks an enemy's hit points, subtracts armor-reduced damage and spawns a damage number for each
 * hit. At zero hit points the particle emitter starts and DelayedDetonate is queued after
 * detonationDelay. That in turn broadcasts Detonate, which shows the money earned, pays rewards to
 * Logic_GUI and replaces the object with its explosion and debris.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
public class DamageReceiver_Simple : MonoBehaviour
{
	public float hitPoints = 100f;

	public int worth = 1;

	public int expGiven = 10;

	public float armor;

	public float detonationDelay;

	public Transform explosion;

	public Rigidbody deadReplacement;

	public Rigidbody deadReplacement2;

	public Rigidbody deadReplacement3;

	public Rigidbody deadReplacement4;

	public GameObject logic;

	public float hitPointPercent = 1f;

	private float startingHitPoints;

	public GameObject textDamage;

	public GameObject textMoney;

	public Transform numberSpawnLocation;

	public Quaternion zeroRot = new Quaternion(0, 0, 0, 0);

	public virtual void Awake()
	{
		if (logic == null)
		{
			logic = GameObject.Find("GameLogic");
		}
		startingHitPoints = hitPoints;
	}

	public virtual void ApplyDamage(float damage)
	{
		// Hits arriving after death are dropped, so the emitter and the detonation are started at
		// most once.
		if (!(hitPoints > 0))
		{
			return;
		}
		// A hit weaker than armor is clamped to zero and does nothing; 50 damage against 15 armor
		// removes 35.
		hitPoints -= Mathf.Clamp(damage - armor, 0, System.Single.PositiveInfinity);
		if (null != textDamage)
		{
			SpawnDamageText(Mathf.Round(Mathf.Clamp(damage - armor, 0, System.Single.PositiveInfinity)));
		}
		// A value of 1 means unharmed; 35 lost from 100 gives 0.65.
		hitPointPercent = hitPoints / startingHitPoints;
		if (!(hitPoints > 0))
		{
			ParticleEmitter particleEmitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
			if (null != particleEmitter)
			{
				particleEmitter.emit = true;
			}
			Invoke("DelayedDetonate", detonationDelay);
		}
	}

	public virtual void SpawnDamageText(float damage)
	{
		System.Object damageText = UnityEngine.Object.Instantiate(textDamage, numberSpawnLocation.position, numberSpawnLocation.rotation);
		RuntimeServices.SetProperty(RuntimeServices.Invoke(damageText, "GetComponent", new object[]{typeof(SpriteText)}), "Text", RuntimeServices.op_Addition(string.Empty, damage));
	}

	public virtual void SpawnMoneyText(float worth)
	{
		System.Object moneyText = UnityEngine.Object.Instantiate(textMoney, numberSpawnLocation.position, numberSpawnLocation.rotation);
		// The label is the dollar sign followed by the amount, so a worth of 5 shows "$5".
		RuntimeServices.SetProperty(RuntimeServices.Invoke(moneyText, "GetComponent", new object[]{typeof(SpriteText)}), "Text", RuntimeServices.op_Addition("$", worth));
	}

	public virtual void DelayedDetonate()
	{
		BroadcastMessage("Detonate");
	}

	public virtual void Detonate()
	{
		if (null != textMoney)
		{
			// Worth is clamped at zero and rounded before it is shown.
			SpawnMoneyText(Mathf.Round(Mathf.Clamp(worth, 0, System.Single.PositiveInfinity)));
		}
		RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "kills", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "kills"), 1));
		RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "money", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "money"), worth));
		RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "exp", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "exp"), expGiven));
		// Destruction is delayed until the end of the frame, so the position and rotation used
		// below are still valid.
		Destroy(gameObject);
		if (null != explosion)
		{
			UnityEngine.Object.Instantiate(explosion, transform.position, transform.rotation);
		}
		if (null != deadReplacement)
		{
			UnityEngine.Object.Instantiate(deadReplacement, transform.position, new Quaternion(0, 0, 0, 0));
		}
		if (null != deadReplacement2)
		{
			UnityEngine.Object.Instantiate(deadReplacement2, transform.position, transform.rotation);
		}
		if (null != deadReplacement3)
		{
			UnityEngine.Object.Instantiate(deadReplacement3, transform.position, transform.rotation);
		}
		if (null != deadReplacement4)
		{
			UnityEngine.Object.Instantiate(deadReplacement4, transform.position, transform.rotation);
		}
		ParticleEmitter particleEmitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (null != particleEmitter)
		{
			particleEmitter.emit = false;
			// Emission is stopped and the emitter is unparented, so it outlives the destroyed
			// object and its particles can fade out.
			particleEmitter.transform.parent = null;
		}
	}
}
