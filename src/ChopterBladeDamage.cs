/*
 * Damages Enemy-tagged colliders that touch this trigger, once on entry and then at most once per
 * damgeDelay seconds while they stay.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class ChopterBladeDamage : MonoBehaviour
{
	public int damage;
	
	private float lastDamage;
	
	public float damgeDelay;
	
	public ChopterBladeDamage ()
	{
		damage = 1;
		// Starting at -10 lets the first stay check pass at once.
		lastDamage = -10f;
		damgeDelay = 0.1f;
	}
	
	public virtual void OnTriggerStay (Collider col)
	{
		if (!(Time.time <= lastDamage + damgeDelay) && col.tag == "Enemy") {
			col.gameObject.BroadcastMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			lastDamage = Time.time;
		}
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
		// The entry hit does not update lastDamage, so it is not limited by the stay delay.
		if (col.tag == "Enemy") {
			col.gameObject.BroadcastMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void Main ()
	{
	}
}
