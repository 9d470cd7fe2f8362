/*
 * Fires projectiles while ArtilleryRotator's fire flag is set, at most once per fireRate minus the
 * fire-rate upgrade. Awake copies the damage, rate and range upgrades once, so later changes to
 * Upgrades do not affect an existing launcher. Each shot carries the damage upgrade and flies
 * forward at initialSpeed plus the range upgrade. It ignores collision with the launcher's root,
 * and the launcher plays a pitched one-shot sound.
 */
using UnityEngine;

public class Turret_ArtilleryLauncher : MonoBehaviour {
	
	public Turret_RigidbodyShotDamage projectile;
	public float initialSpeed = 20.0f;
	public float fireRate = 0.5f;
	/// <summary>
	/// Starting at -10 lets the cooldown check pass at startup; e.g. with rate 0.5 it needs only
	/// Time.time &gt; -9.5.
	/// </summary>
	private float lastShot = -10.0f;
	public float fireRangeUpgrade;
	public float fireRateUpgrade;
	public GameObject upgrades;
	public float damageUpgrade;
	public GameObject fireControl;
	
	public bool firing = false;
	
	public AudioClip clip;
	public float clipPitch = 1.0f;
	void Awake () {
		if(upgrades == null){
			upgrades = GameObject.Find("Upgrades");
		}
		if(fireControl == null){
			fireControl = GameObject.Find("ArtilleryRotator");
		}
		damageUpgrade = upgrades.GetComponent<Upgrades>().turretDamage;
		fireRateUpgrade = upgrades.GetComponent<Upgrades>().turretFireRate;
		fireRangeUpgrade = upgrades.GetComponent<Upgrades>().turretFireRange;
	}
	
	void Update () {
		// E.g. fireRate 0.5 with an upgrade of 0.2 fires every 0.3 s; an upgrade of fireRate or
		// more lets it fire every frame.
		if (Time.time > fireRate - fireRateUpgrade + lastShot && fireControl.GetComponent<ArtilleryRotatorScript>().fire == true) {
			if(clip){
				PlayAudioClip(clip, transform.position, 0.3f);
				lastShot = Time.time;
			}
			
			Turret_RigidbodyShotDamage bulletClone = (Turret_RigidbodyShotDamage)Instantiate(projectile, transform.position, transform.rotation); //clone shot
			bulletClone.damageUpgrade = damageUpgrade;
			// TransformDirection turns local +z into world space, so the shot leaves along the
			// launcher's forward axis.
			bulletClone.rigidbody.velocity = transform.TransformDirection(new Vector3(0,0,initialSpeed+fireRangeUpgrade));
			// Stops the new shot from colliding with the turret that fired it.
			Physics.IgnoreCollision(bulletClone.collider,transform.root.collider);
			
			lastShot = Time.time;
		}
	}
	
	//Play Sounds
	public AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume){
		GameObject go = new GameObject ("One shot audio");
		go.transform.position = position;
		AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
		source.clip = clip;
		source.volume = volume;
		source.minDistance = 55.0f;
		source.pitch = clipPitch;
		source.Play();
		// Removed once the clip finishes; at clipPitch it lasts clip.length / clipPitch.
		Destroy (go, clip.length / clipPitch);
		
		return source;
	}
}
