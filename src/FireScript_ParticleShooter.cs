/*
 * Handles a broadcast Fire by switching on this object's particle emitter and playing a
 * rate-limited one-shot sound; Update switches emission off whenever Fire1 is not held.
 */
using UnityEngine;

public class FireScript_ParticleShooter:MonoBehaviour{
    private float lastShot=0;
    public AudioClip clip;
    public float clipPitch=1;
    void Fire(){
        ((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).emit=true;
        // The gap between sounds is 1/minEmission seconds, but at least 0.083: minEmission 4 gives
        // 0.25s. With minEmission 0 the gap is infinite, so no sound plays.
        if(clip&&!(Time.time<=lastShot+Mathf.Clamp(1/((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).minEmission,0.083f,Mathf.Infinity))){
            PlayAudioClip(clip,transform.position,0.3f);
            lastShot=Time.time;
        }
    }
    void Update(){
        if(!Input.GetButton ("Fire1"))
            ((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).emit=false;
    }
    public AudioSource PlayAudioClip(AudioClip clip,Vector3 position,float volume){
        GameObject go=new GameObject ("One shot audio");
    	go.transform.position=position;
        AudioSource source=(AudioSource)go.AddComponent (typeof(AudioSource));
        source.clip=clip;
        source.volume=volume;
        source.minDistance=55;
        source.pitch=clipPitch;
        source.Play();
    	// Lifetime is scaled by pitch, so a 2s clip at pitch 2 is removed after 1s.
    	Object.Destroy(go,clip.length/clipPitch);
    	return source;
    }
}
