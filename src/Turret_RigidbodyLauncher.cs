/*
 * Fires rigidbody projectiles on a cooldown whenever it receives Fire, applying damage, fire-rate
 * and range upgrades that Awake reads once. It plays the firing sound on a separate temporary
 * object.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Turret_RigidbodyLauncher : MonoBehaviour
{
	public Turret_RigidbodyShotDamage projectile;

	public float initialSpeed = 20f;

	public float fireRate = 0.5f;

	public float fireRangeUpgrade;

	public float fireRateUpgrade;

	/// <summary>
	/// Starting at -10 lets the first Fire shoot at once.
	/// </summary>
	private float lastShot = -10f;

	public GameObject upgrades;

	public float damageUpgrade;

	public AudioClip clip;

	public float clipPitch = 1f;

	public virtual void Awake()
	{
		if (upgrades == null)
		{
			upgrades = GameObject.Find("Upgrades");
		}
		damageUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretDamage"));
		fireRateUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretFireRate"));
		fireRangeUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretFireRange"));
	}

	public virtual void Fire()
	{
		// The cooldown is fireRate minus the rate upgrade: 0.5 - 0.2 allows at most one shot every
		// 0.3 s.
		if (!(Time.time <= fireRate - fireRateUpgrade + lastShot))
		{
			if (clip != null)
			{
				PlayAudioClip(clip, transform.position, 0.3f);
				lastShot = Time.time;
			}
			Turret_RigidbodyShotDamage bulletClone = (Turret_RigidbodyShotDamage)UnityEngine.Object.Instantiate(projectile, transform.position, transform.rotation);
			bulletClone.damageUpgrade = damageUpgrade;
			// Shoots along the local forward axis; the range upgrade adds a tenth of itself to the
			// speed, so 20 + 0.1 * 30 = 23.
			bulletClone.rigidbody.velocity = transform.TransformDirection(new Vector3(0f, 0f, initialSpeed + 0.1f * fireRangeUpgrade));
			// Stops the shot from colliding with the turret's root collider when it spawns.
			Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(bulletClone.collider, typeof(Collider)), (Collider)RuntimeServices.Coerce(transform.root.collider, typeof(Collider)));
			lastShot = Time.time;
		}
	}

	/// <summary>
	/// Plays on a temporary object destroyed once the clip has played at clipPitch, so the sound
	/// outlives this turret.
	/// </summary>
	public virtual AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
	{
		GameObject go = new GameObject("One shot audio");
		go.transform.position = position;
		AudioSource audioSource = (AudioSource)go.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.minDistance = 55f;
		audioSource.pitch = clipPitch;
		audioSource.Play();
		// The lifetime is divided by the pitch because a higher pitch plays the clip faster: a 2 s
		// clip at pitch 2 ends after 1 s.
		UnityEngine.Object.Destroy(go, clip.length / clipPitch);
		return audioSource;
	}
}
