/*
 * Tracks an enemy base's hit points, cutting each hit by armor, and pays rewards and swaps in
 * debris when it dies. Damage arrives as an ApplyDamage message, such as the one
 * Enemy_ParticleDamage broadcasts. Each hit updates hitPointPercent, which the health bar updater
 * reads every frame. At zero, ApplyDamage schedules DelayedDetonate, which broadcasts Detonate.
 * Detonate tells EnemyBossSpawner, adds kills, money and exp to Logic_GUI, turns on the next
 * spawns and destroys the object.
 */
using UnityEngine;

/// <summary>
/// Base receiver.
/// </summary>
public class DamageReceiver_EnemyBase : MonoBehaviour
{
	public float hitPoints = 100.0f;
	public int worth = 1;
	public int expGiven = 10;
	public float armor= 0.0f;
	
	public float detonationDelay = 0.1f;
	public Transform explosion;
	public Rigidbody deadReplacement;
	public Rigidbody deadReplacement2;
	public Rigidbody deadReplacement3;
	public Rigidbody deadReplacement4;
	public GameObject logic;
	
	public float hitPointPercent = 1.0f;
	/// <summary>
	/// Set in Awake and used to divide hitPointPercent; e.g. 100 at start with 40 left gives 0.4.
	/// </summary>
	float startingHitPoints;
	public GameObject nextSpawnToActivate;
	public GameObject nextSpawnToActivate2;
	
	public GameObject textDamage;
	public GameObject textMoney;
	public Transform numberSpawnLocation;
	public Quaternion zeroRot = new Quaternion( 0,0,0,0 );
	
	
	void Awake () 
	{
		if( logic == null ) 
		{
			logic = GameObject.Find("GameLogic");
		}
	
		startingHitPoints = hitPoints;
	}
	
	public void ApplyDamage( float damage ) 
	{
		// This runs before the dead check, so every hit makes EnemySpawner components here and in
		// children cut their reload by 0.1, and it reactivates the whole hierarchy.
		gameObject.BroadcastMessage( "ReduceSpawnTime", SendMessageOptions.DontRequireReceiver );
		gameObject.SetActiveRecursively( true );
		// Once dead, later hits stop here, so DelayedDetonate is scheduled only once.
		if( hitPoints <= 0 )
			return;
		
		// Armor is subtracted flat, and the clamp stops weak hits from healing; e.g. damage 10
		// with armor 4 removes 6, and damage 3 removes 0.
		hitPoints -= Mathf.Clamp( damage-armor, 0.0f, Mathf.Infinity );
		if( textDamage )
			SpawnDamageText( Mathf.Round( Mathf.Clamp( (  damage-armor ), 0.0f, Mathf.Infinity  ) ) );
		
		hitPointPercent = hitPoints / startingHitPoints;
		if( hitPoints <= 0 ) {
			ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren( typeof(ParticleEmitter) );
			if(emitter)
				emitter.emit = true;
			// Waiting lets the emitter switched on above run for detonationDelay seconds before
			// Detonate switches it off.
			Invoke("DelayedDetonate", detonationDelay);
		}
	}
	
	/// <summary>
	/// Needs numberSpawnLocation and a textDamage prefab with a SpriteText; it shows the rounded
	/// damage after armor.
	/// </summary>
	public void SpawnDamageText( float damage ) {
		GameObject text = (GameObject)Instantiate( textDamage, 
												numberSpawnLocation.position , 
												numberSpawnLocation.rotation );
		((SpriteText)text.GetComponent(typeof(SpriteText))).Text = "" + damage;
	}
	
	public void SpawnMoneyText( float worth ) {
		GameObject text = (GameObject)Instantiate( textMoney, 
												numberSpawnLocation.position , 
												numberSpawnLocation.rotation );
		((SpriteText)text.GetComponent(typeof(SpriteText))).Text = "$" + worth;
	}
	
	public void DelayedDetonate () 
	{
		// BroadcastMessage calls Detonate on this object and on every child, so any child
		// component with Detonate runs too.
		BroadcastMessage( "Detonate" );
	}
	
	public void Detonate () 
	{
		if( textMoney )
			SpawnMoneyText( Mathf.Round( Mathf.Clamp( (  worth ), 0.0f, Mathf.Infinity  ) ) );
		
		// EnemyBossSpawner counts these messages to decide when the boss spawns.
		GameObject.Find("EnemyBossSpawner").SendMessage( "BaseDestroyed" );
		((Logic_GUI)logic.GetComponent(typeof(Logic_GUI))).kills += 1;
		((Logic_GUI)logic.GetComponent(typeof(Logic_GUI))).money += worth;
		((Logic_GUI)logic.GetComponent(typeof(Logic_GUI))).exp += expGiven;
		
		if(nextSpawnToActivate)
			nextSpawnToActivate.active = true;
		if(nextSpawnToActivate2)
			nextSpawnToActivate2.active = true;
		
		// Destroy takes effect at the end of the frame, so the lines below can still read
		// transform and the children.
		Destroy( gameObject );
		if(explosion)
			Instantiate(explosion, transform.position , transform.rotation );
		if(deadReplacement) {
			Instantiate(deadReplacement, transform.position , new Quaternion( 0,0,0,0 ) );
		}
		if(deadReplacement2) {
			Instantiate(deadReplacement2, transform.position , transform.rotation );
		}
		if(deadReplacement3) {
			Instantiate(deadReplacement3, transform.position , transform.rotation );
		}
		if(deadReplacement4) {
			Instantiate(deadReplacement4, transform.position , transform.rotation );
		}
		ParticleEmitter emitter = (ParticleEmitter)GetComponentInChildren( typeof(ParticleEmitter) );
		if(emitter) {
			emitter.emit = false;
			// Unparenting keeps the emitter alive after the object is destroyed, so its live
			// particles can finish.
			emitter.transform.parent = null;
		}
	}
}
