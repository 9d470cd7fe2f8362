/// <summary>
/// Fires projectiles from a clip of ammo. When the clip empties, it waits reloadTime seconds and
/// refills to clipCapacity. AltFire is an iterator, so its body only runs when started as a
/// coroutine.
/// </summary>
[System.Serializable]
public class RidigbodyLauncher_AltFire : UnityEngine.MonoBehaviour {
    public UnityEngine.Rigidbody projectile;

    public float initialSpeed;

    public float fireRate;

    public int reloadTime;

    public int ammoCount;

    public int clipCapacity;

    private float lastShot;

    public RidigbodyLauncher_AltFire() {
        this.initialSpeed = 20f;
        this.fireRate = 0.5f;
        this.reloadTime = 5;
        this.ammoCount = 20;
        this.clipCapacity = 20;
        this.lastShot = -10f;
    }

    public virtual System.Collections.IEnumerator AltFire() {
        // Firing needs fireRate seconds since the last shot and ammo left. The reload check below
        // runs even when no shot is fired.
        if (!(UnityEngine.Time.time <= this.fireRate + this.lastShot) && this.ammoCount > 0) {
            UnityEngine.Rigidbody instantiatedProjectile = (UnityEngine.Rigidbody) UnityEngine.Object.Instantiate(this.projectile, this.transform.position, this.transform.rotation);
            instantiatedProjectile.velocity = this.transform.TransformDirection(new UnityEngine.Vector3(0, 0, this.initialSpeed));
            this.lastShot = UnityEngine.Time.time;
            this.ammoCount = checked(this.ammoCount - 1);
        }
        // Each call made while ammo is zero starts its own wait, and each one refills the clip
        // when it ends.
        if (this.ammoCount == 0) {
            yield return new UnityEngine.WaitForSeconds(this.reloadTime);
            this.ammoCount = this.clipCapacity;
        }
    }
}
