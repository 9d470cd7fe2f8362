/// <summary>
/// Fires a rigidbody projectile in the x-y plane, aimed by the parent's world z angle rather than
/// by this object's forward. Fire is rate-limited by reloadTime and needs a positive ammoCount.
/// </summary>
[System.Serializable]
public class RidigbodyLauncher_Updated : UnityEngine.MonoBehaviour {
    public UnityEngine.Rigidbody projectile;

    public float initialSpeed;

    public float reloadTime;

    public int ammoCount;

    private float lastShot;

    public RidigbodyLauncher_Updated() {
        this.initialSpeed = 20f;
        this.reloadTime = 0.5f;
        this.ammoCount = 20;
        this.lastShot = -10f;
    }

    public virtual void Fire() {
        if (!(UnityEngine.Time.time <= this.reloadTime + this.lastShot) && this.ammoCount > 0) {
            UnityEngine.Rigidbody instantiatedProjectile = (UnityEngine.Rigidbody) UnityEngine.Object.Instantiate(this.projectile, this.transform.position, this.transform.rotation);
            // The angle is divided by Rad2Deg to convert degrees to radians. A parent z of 90
            // gives cos = 0, so the x velocity is 0.
            float velocityX = UnityEngine.Mathf.Cos(this.transform.parent.transform.eulerAngles.z / UnityEngine.Mathf.Rad2Deg) * this.initialSpeed;
            UnityEngine.Vector3 projectileVelocity = instantiatedProjectile.velocity;
            // Each component is written separately because velocity returns a copy. The
            // projectile's z velocity keeps whatever it had at instantiation.
            projectileVelocity.x = velocityX;
            instantiatedProjectile.velocity = projectileVelocity;
            // For a parent z of 90, sin is 1, so the y velocity is 20 at the default speed, giving
            // a straight-up shot.
            float velocityY = UnityEngine.Mathf.Sin(this.transform.parent.transform.eulerAngles.z / UnityEngine.Mathf.Rad2Deg) * this.initialSpeed;
            projectileVelocity = instantiatedProjectile.velocity;
            projectileVelocity.y = velocityY;
            instantiatedProjectile.velocity = projectileVelocity;
            this.lastShot = UnityEngine.Time.time;
        }
    }
}
