/*
 * Tracks the player's hit points and copies them into Logic_GUI armor and armorMax after every
 * hit. When hit points reach zero, it detonates after a delay. Unlike the enemy base, it has no
 * armor reduction and pays no rewards. Detonate starts a three-second countdown on a
 * PickupConnecterTest clone and destroys the player and ChopperBullets. It then spawns debris that
 * keeps the player's motion and asks the RepairPad to respawn.
 */
using UnityEngine;
	
[RequireComponent(typeof(Rigidbody))]
public class DamageReceiver_Player : MonoBehaviour
{
	public float hitPoints = 100;
	public float maxHitPoints = 100;
	
	public float detonationDelay = 0.1f;
	public Transform explosion;
	public Rigidbody deadReplacement;
	public Rigidbody deadReplacement2;
	public Rigidbody deadReplacement3;
	public Rigidbody deadReplacement4;
	public GameObject logic;
	
	/// <summary>
	/// Fills in the GUI at startup; it needs logic assigned or a GameLogic object with a Logic_GUI.
	/// </summary>
	void Awake () 
	{
		if( logic == null ) 
		{
			logic = GameObject.Find("GameLogic");
		}
		((Logic_GUI)logic.GetComponent(typeof(Logic_GUI))).armor = hitPoints;
		((Logic_GUI)logic.GetComponent(typeof(Logic_GUI))).armorMax = maxHitPoints;
	}
	
	public void ApplyDamage( float damage ) 
	{
		if( hitPoints <= 0 )
			return;
		
		// There is no clamp, so hit points can go negative and the GUI shows it; e.g. 5 left and a
		// hit of 10 gives -5.
		hitPoints -= damage;
		if( hitPoints <= 0 ) {
			ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren( typeof(ParticleEmitter) );
			if(emitter)
				emitter.emit = true;
			Invoke("DelayedDetonate", detonationDelay);
		}
		((Logic_GUI)logic.GetComponent(typeof(Logic_GUI))).armor = hitPoints;
		((Logic_GUI)logic.GetComponent(typeof(Logic_GUI))).armorMax = maxHitPoints;
	}
	
	public void DelayedDetonate () 
	{
		BroadcastMessage( "Detonate" );
	}
	
	public void Detonate () 
	{
	
		// DieAfterTime_Activated destroys that clone once activated and Time.time is past
		// deathTime, which is three seconds after this death.
		if(GameObject.Find("PickupConnecterTest(Clone)")){
			((DieAfterTime_Activated)GameObject.Find("PickupConnecterTest(Clone)").GetComponent(typeof(DieAfterTime_Activated))).deathTime = Time.time + 3;
			((DieAfterTime_Activated)GameObject.Find("PickupConnecterTest(Clone)").GetComponent(typeof(DieAfterTime_Activated))).activated = true;
		}

		// Destroy
		Destroy( gameObject );
		Destroy(GameObject.Find("ChopperBullets"));
		if(explosion)
			Instantiate(explosion, transform.position , transform.rotation );
		if(deadReplacement) {
			Rigidbody clone;
			clone = (Rigidbody) Instantiate(deadReplacement, transform.position , transform.rotation );
			// The debris takes on the player's linear and angular velocity, so the wreck keeps
			// moving as the player was.
			clone.rigidbody.velocity = rigidbody.velocity;
			clone.angularVelocity = rigidbody.angularVelocity;
		}
		if(deadReplacement2) {
			Rigidbody clone;
			clone = (Rigidbody) Instantiate(deadReplacement2, transform.position , transform.rotation );
			clone.rigidbody.velocity = rigidbody.velocity;
			clone.angularVelocity = rigidbody.angularVelocity;
		}
		if(deadReplacement3) {
			Rigidbody clone;
			clone = (Rigidbody) Instantiate(deadReplacement3, transform.position , transform.rotation );
			clone.rigidbody.velocity = rigidbody.velocity;
			clone.angularVelocity = rigidbody.angularVelocity;
		}
		if(deadReplacement4) {
			Rigidbody clone;
			clone = (Rigidbody) Instantiate(deadReplacement4, transform.position , transform.rotation );
			clone.rigidbody.velocity = rigidbody.velocity;
			clone.angularVelocity = rigidbody.angularVelocity;
		}
		ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren( typeof(ParticleEmitter) );
		if(emitter) {
			emitter.emit = false;
			emitter.transform.parent = null;
		}
		// Sends Respawn to the RepairPad object and its children; DontRequireReceiver means no
		// error if nothing handles it.
		GameObject.Find("RepairPad").GetComponent(typeof(Repair)).BroadcastMessage("Respawn", SendMessageOptions.DontRequireReceiver);
	}
}
