/// <summary>
/// Always-on easy-flight variant of the helicopter controller. Horizontal input steers toward a
/// target tilt, clamped to a fixed turnSpeed with no height limit. Vertical input sets a
/// rate-limited throttle along the body's up axis, boosted near the ground. Gravity is added by
/// hand, speed past maxSpeed on x or y is pushed back, x and y rotation are stripped, and z is
/// pinned to 0 each step.
/// </summary>
[System.Serializable]
public class RigidbodyControls_Helicopter_EZFly : UnityEngine.MonoBehaviour {
    public float speed;

    public float maxSpeed;

    public float torque;

    public float gravity;

    public float turnSpeed;

    public float turnLowSpeedStrength;

    public float throttleReturnSpeed;

    public float throttleUpSpeed;

    public float groundEffectBoost;

    public float groundEffectDistance;

    public float targetRotation;

    public float maxRotation;

    private float torqueBoost;

    private UnityEngine.Vector3 targetVelocity;

    private UnityEngine.Vector3 velocity;

    private UnityEngine.Vector3 forceOver;

    private UnityEngine.Vector3 forceAdded;

    private UnityEngine.Vector3 down;

    private float currentThrottle;

    private float targetThrottle;

    public RigidbodyControls_Helicopter_EZFly() {
        this.speed = 10f;
        this.maxSpeed = 35f;
        this.torque = 150f;
        this.gravity = 19.98f;
        this.turnSpeed = 4;
        this.turnLowSpeedStrength = 0.2f;
        this.throttleReturnSpeed = 0.03f;
        this.throttleUpSpeed = 0.08f;
        this.groundEffectBoost = 20f;
        this.groundEffectDistance = 5f;
        this.maxRotation = 45f;
        this.targetVelocity = UnityEngine.Vector3.zero;
        this.velocity = UnityEngine.Vector3.zero;
        this.forceOver = UnityEngine.Vector3.zero;
        this.forceAdded = UnityEngine.Vector3.zero;
        this.down = UnityEngine.Vector3.up * -1;
    }

    /// <summary>
    /// Built-in gravity is off because gravity is added as a force scaled by mass below.
    /// </summary>
    public virtual void Awake() => this.rigidbody.useGravity = false;

    public virtual void FixedUpdate() {
        this.targetThrottle = UnityEngine.Input.GetAxis("Vertical");
        // Throttle approaches the Vertical axis at up to +0.08 or -0.03 per step.
        this.currentThrottle += UnityEngine.Mathf.Clamp(this.targetThrottle - this.currentThrottle, this.throttleReturnSpeed * -1, this.throttleUpSpeed);
        UnityEngine.RaycastHit hit;
        hit = default(UnityEngine.RaycastHit);
        // Starts at groundEffectDistance each step, so a ray that misses gives no ground-effect
        // boost.
        float groundDistance = this.groundEffectDistance;
        // The ray has no layer mask, so it can hit any collider in the default raycast layers up
        // to 100 units below.
        if (UnityEngine.Physics.Raycast(this.transform.position, -UnityEngine.Vector3.up, out hit, 100f)) groundDistance = hit.distance;
        // At a height of 1, the boost is (1 - 1/5) * 20 = 16, and at 5 or more it is 0.
        this.torqueBoost = (1 - (UnityEngine.Mathf.Clamp(groundDistance, 0, this.groundEffectDistance) / this.groundEffectDistance)) * this.groundEffectBoost;
        this.targetRotation = UnityEngine.Input.GetAxis("Horizontal") * this.maxRotation * 0.0085f;
        this.targetRotation = (this.targetRotation - this.transform.rotation.z) * 10;
        // The spin rate toward the target tilt is clamped to plus or minus turnSpeed, whatever the
        // height.
        float angularZ = UnityEngine.Mathf.Clamp(this.targetRotation, -this.turnSpeed, this.turnSpeed);
        UnityEngine.Vector3 angular = this.rigidbody.angularVelocity;
        angular.z = angularZ;
        this.rigidbody.angularVelocity = angular;
        // Logs the z angular velocity to the console every physics step.
        UnityEngine.MonoBehaviour.print(this.rigidbody.angularVelocity.z);
        this.targetVelocity = new UnityEngine.Vector3(0, 0, 0);
        // At full throttle and z = 0, the force is (0, 150 + torqueBoost).
        this.targetVelocity.x = (this.currentThrottle * -1 * (this.torque + this.torqueBoost)) * UnityEngine.Mathf.Sin(this.transform.eulerAngles.z / UnityEngine.Mathf.Rad2Deg);
        this.targetVelocity.y = (this.currentThrottle * (this.torque + this.torqueBoost)) * UnityEngine.Mathf.Cos(this.transform.eulerAngles.z / UnityEngine.Mathf.Rad2Deg);
        this.velocity = this.rigidbody.velocity;
        // The overspeed correction is (|v| - maxSpeed) / 0.02 * mass, kept between 0 and 1000000
        // and signed by the velocity. It is zero while the speed is at or under 35.
        this.forceOver.x = ((UnityEngine.Mathf.Sqrt(this.velocity.x * this.velocity.x) - this.maxSpeed) / 0.02f) * this.rigidbody.mass;
        this.forceOver.x = UnityEngine.Mathf.Clamp(this.forceOver.x, 0, 1000000);
        this.forceOver.x = this.forceOver.x * UnityEngine.Mathf.Clamp(this.velocity.x, -1, 1);
        this.forceOver.y = ((UnityEngine.Mathf.Sqrt(this.velocity.y * this.velocity.y) - this.maxSpeed) / 0.02f) * this.rigidbody.mass;
        this.forceOver.y = UnityEngine.Mathf.Clamp(this.forceOver.y, 0, 1000000);
        this.forceOver.y = this.forceOver.y * UnityEngine.Mathf.Clamp(this.velocity.y, -1, 1);
        this.forceAdded = this.targetVelocity;
        this.forceAdded.x = this.forceAdded.x - this.forceOver.x;
        // Gravity is applied by hand as -gravity * mass.
        this.forceAdded.y = (this.forceAdded.y + ((-this.gravity) * this.rigidbody.mass)) - this.forceOver.y;
        this.forceAdded.z = 0;
        UnityEngine.Quaternion rotation = this.transform.rotation;
        // Zeroing the quaternion's x and y components leaves only roll about z.
        rotation.x = 0;
        this.transform.rotation = rotation;
        rotation = this.transform.rotation;
        rotation.y = 0;
        this.transform.rotation = rotation;
        this.rigidbody.AddForce(this.forceAdded);
        // A t of 1 makes the Lerp return the target, setting z to 0 every step.
        this.transform.position = UnityEngine.Vector3.Lerp(this.transform.position, new UnityEngine.Vector3(this.transform.position.x, this.transform.position.y, 0), 1);
    }
}
