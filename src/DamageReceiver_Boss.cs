/*
 * Tracks a boss's hit points and turns each hit into armor-reduced loss with a floating damage
 * number. Awake must run first, because it stores the full hit points that hitPointPercent is
 * divided by. At zero hit points the particle emitter starts and DelayedDetonate is queued; it
 * pays out rewards and shows the win screen.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
public class DamageReceiver_Boss : MonoBehaviour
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

	public Transform numberSpawnLocation;

	public Quaternion numberRot = new Quaternion(0, 0, 0, 0);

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
		// Hits are ignored once hit points reach zero, so the death branch below runs at most
		// once.
		if (!(hitPoints > 0))
		{
			return;
		}
		// Armor is subtracted from each hit and the result is clamped at zero; 30 damage against
		// 10 armor removes 20, and 5 damage removes nothing.
		hitPoints -= Mathf.Clamp(damage - armor, 0, System.Single.PositiveInfinity);
		hitPointPercent = hitPoints / startingHitPoints;
		if (null != textDamage)
		{
			SpawnDamageText(Mathf.Round(Mathf.Clamp(damage - armor, 0, System.Single.PositiveInfinity)));
		}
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

	/// <summary>
	/// Handles damage the same way as ApplyDamage under a separate message name, except that the
	/// damage text is spawned before the percent is updated.
	/// </summary>
	public virtual void DamageFromChildren(float damage)
	{
		if (!(hitPoints > 0))
		{
			return;
		}
		hitPoints -= Mathf.Clamp(damage - armor, 0, System.Single.PositiveInfinity);
		if (null != textDamage)
		{
			SpawnDamageText(Mathf.Round(Mathf.Clamp(damage - armor, 0, System.Single.PositiveInfinity)));
		}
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
		System.Object damageText = UnityEngine.Object.Instantiate(textDamage, numberSpawnLocation.position, numberRot);
		// Adding the number to an empty string gives its text form, so 20 is shown as "20".
		RuntimeServices.SetProperty(RuntimeServices.Invoke(damageText, "GetComponent", new object[]{typeof(SpriteText)}), "Text", RuntimeServices.op_Addition(string.Empty, damage));
	}

	public virtual void DelayedDetonate()
	{
		// BroadcastMessage calls Detonate on every component of this object and its children.
		BroadcastMessage("Detonate");
	}

	public virtual void Detonate()
	{
		// Each death adds one kill, worth money and expGiven experience to the Logic_GUI on the
		// logic object.
		RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "kills", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "kills"), 1));
		RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "money", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "money"), worth));
		RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "exp", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "exp"), expGiven));
		// Unity delays the destroy until the end of the frame, so transform can still be read for
		// the spawns below.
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
		GameObject.Find("WinScreenPanelRoot").SetActiveRecursively(true);
		ParticleEmitter particleEmitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (null != particleEmitter)
		{
			particleEmitter.emit = false;
			// The emitter is detached after emission stops, so it is not destroyed with this
			// object and its particles can finish.
			particleEmitter.transform.parent = null;
		}
	}
}
