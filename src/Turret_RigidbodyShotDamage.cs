/*
 * On any collision, broadcasts its damage plus the upgrade to the hit object and its children,
 * then sends selfDamage to ApplyDamage receivers on its own object.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Turret_RigidbodyShotDamage : MonoBehaviour
{
	public int damage = 10;

	public float damageUpgrade;

	public int selfDamage = 50;

	public virtual void OnCollisionEnter(Collision col)
	{
		UnityRuntimeServices.Invoke(col.gameObject, "BroadcastMessage", new object[3] { "ApplyDamage", damage + damageUpgrade, SendMessageOptions.DontRequireReceiver }, typeof(MonoBehaviour));
		BroadcastMessage("ApplyDamage", selfDamage, SendMessageOptions.DontRequireReceiver);
	}
}
