/// <summary>
/// Fires a rigidbody projectile along local forward when called, rate-limited by reloadTime. Each
/// shot can play a one-shot sound on a temporary object that destroys itself.
/// </summary>
[System.Serializable]
public class RidigbodyLauncher : UnityEngine.MonoBehaviour {
    public UnityEngine.Rigidbody projectile;

    public float initialSpeed;

    public float reloadTime;

    public int ammoCount;

    private float lastShot;

    public UnityEngine.AudioClip clip;

    public float clipPitch;

    public RidigbodyLauncher() {
        this.initialSpeed = 20f;
        this.reloadTime = 0.5f;
        this.ammoCount = 20;
        // Starting at -10 lets the first Fire succeed at game start, since 0.5 + -10 is below any
        // current time.
        this.lastShot = -10f;
        this.clipPitch = 1f;
    }

    public virtual void Fire() {
        // A shot needs more than reloadTime seconds since lastShot and a positive ammoCount.
        if (!(UnityEngine.Time.time <= this.reloadTime + this.lastShot) && this.ammoCount > 0) {
            if (this.clip) this.PlayAudioClip(this.clip, this.transform.position, 0.3f);
            UnityEngine.Rigidbody instantiatedProjectile = (UnityEngine.Rigidbody) UnityEngine.Object.Instantiate(this.projectile, this.transform.position, this.transform.rotation);
            // TransformDirection turns local +z into world space, so the projectile leaves along
            // this object's forward at initialSpeed.
            instantiatedProjectile.velocity = this.transform.TransformDirection(new UnityEngine.Vector3(0, 0, this.initialSpeed));
            this.lastShot = UnityEngine.Time.time;
        }
    }

    public virtual UnityEngine.AudioSource PlayAudioClip(UnityEngine.AudioClip clip, UnityEngine.Vector3 position, float volume) {
        UnityEngine.GameObject audioObject = new UnityEngine.GameObject("One shot audio");
        audioObject.transform.position = position;
        UnityEngine.AudioSource source = (UnityEngine.AudioSource) audioObject.AddComponent(typeof(UnityEngine.AudioSource));
        source.clip = clip;
        source.volume = volume;
        // A minDistance of 45 keeps the sound at full volume out to 45 units from its position.
        source.minDistance = 45;
        source.pitch = this.clipPitch;
        source.Play();
        // Dividing by pitch matches the shortened or lengthened playback. For example, a 3-second
        // clip at pitch 1.5 is destroyed after 2 seconds.
        UnityEngine.Object.Destroy(audioObject, clip.length / this.clipPitch);
        return source;
    }
}
