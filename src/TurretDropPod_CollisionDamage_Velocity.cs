/*
 * Converts collisions into damage messages. On hitting Terrain or Enemy objects, both the other
 * object and this one receive damage × speed² × mass, and the other object's share is capped at
 * maxVelocityDamage. Lasting contact adds a further 5 to itself.
 */
using UnityEngine;

public class TurretDropPod_CollisionDamage_Velocity : MonoBehaviour {
	
	public int damage = 10;
	public float lastTick = 0.0f;
	public int maxVelocityDamage = 15;
	
	public virtual void OnCollisionEnter (Collision col) {
		// Apply damage to the thing we collide with
		if(col.gameObject.tag == "Terrain" || col.gameObject.tag == "Enemy"){
			// E.g. damage 10, speed 2 and mass 1 give 40, which is clamped to 15 for the other
			// object but sent unclamped to this one.
			col.gameObject.BroadcastMessage("ApplyDamage", Mathf.Clamp(damage * rigidbody.velocity.magnitude * rigidbody.velocity.magnitude * rigidbody.mass, 0, maxVelocityDamage), SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("ApplyDamage", damage * rigidbody.velocity.magnitude * rigidbody.velocity.magnitude * rigidbody.mass, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void OnCollisionStay (Collision col) {
		// Because of the OR, contact with Terrain or Enemy deals 5 on every physics step, while
		// other contacts deal it at most once a second.
		if(Time.time > lastTick + 1 || col.gameObject.tag == "Terrain" || col.gameObject.tag == "Enemy"){
			BroadcastMessage("ApplyDamage", 5, SendMessageOptions.DontRequireReceiver);
			lastTick = Time.time;
		}
	}
}
