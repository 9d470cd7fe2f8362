/*
 * On any collision, sends ApplyDamage of base damage plus the damage upgrade, which is read once
 * in Awake, to the hit object and its children.
 */
using UnityEngine;

public class Turret_Damage : MonoBehaviour {
	public int damage = 10;
	public float damageUpgrade;
	
	void Awake () {
		damageUpgrade = GameObject.Find("Upgrades").GetComponent<Upgrades>().turretDamage;
	}
	
	public virtual void OnCollisionEnter ( Collision col ) {
		col.gameObject.BroadcastMessage("ApplyDamage", damage + damageUpgrade, SendMessageOptions.DontRequireReceiver);
	}
}
