/*
 * Sends ApplyDamage with damage to every component of an Ally or Player tagged collider in this
 * trigger. It does so once on entry, then while the collider stays, at most once per damgeDelay
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class TankTreadDamage : MonoBehaviour
{
	//base damage that weapon does
	public int damage = 1;
	float lastDamage = -10;
	public float damgeDelay = 0.1f;
	
	public void OnTriggerStay(Collider col)
	{
		// lastDamage is one timestamp shared by all colliders, so two touching targets use the
		// same delay window.
		if (Time.time > lastDamage + damgeDelay && col.tag == "Ally"
			|| Time.time > lastDamage + damgeDelay && col.tag == "Player"){
			
			col.gameObject.BroadcastMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			lastDamage = Time.time;
		}
		
	}
	
	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Ally" || col.tag == "Player"){
			
			col.gameObject.BroadcastMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			
		}
		
	}
	
	public void Main () {}
	
}
