/*
 * Fire switches the attached particle emitter on and plays a pitched one-shot sound, with sounds
 * spaced by emission rate; StopFire switches emission off.
 */
using UnityEngine;

public class Turret_FireScript_ParticleShooter : MonoBehaviour {
	private float lastShot;
	
	public AudioClip clip;
	public float clipPitch = 1.0f;
	public virtual void Fire () {
		gameObject.GetComponent<ParticleEmitter>().emit = true;
		// E.g. minEmission 4 allows a sound every 0.25 s; with 0, the interval is infinite and no
		// sound plays.
		if (clip && Time.time > lastShot + 1 / gameObject.GetComponent<ParticleEmitter>().minEmission) {
			PlayAudioClip(clip, transform.position, 0.3f);
			lastShot = Time.time;
		}
		
	}
	
	public virtual void StopFire () {
		gameObject.GetComponent<ParticleEmitter>().emit = false;
	}
	
	//Play Sounds
	public virtual AudioSource PlayAudioClip ( AudioClip clip, Vector3 position, float volume ) {
		GameObject go = new GameObject("One shot audio");
		go.transform.position = position;
		
		AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
		source.clip = clip;
		source.volume = volume;
		source.minDistance = 45.0f;
		source.pitch = clipPitch;
		source.Play();
		
		// The object is removed when the clip ends, so pitch 2 halves the lifetime.
		Destroy(go, clip.length / clipPitch);
		
		return source;
	}
}
