/// <summary>
/// Flies a 2D helicopter with a rigidbody each physics step. The Vertical axis sets a rate-limited
/// throttle, which pushes along the body's tilted up direction. A downward ray measures ground
/// height, which boosts thrust near the ground and limits turning close to it. Horizontal input
/// steers roll, either toward a target tilt (ezFlight) or as a direct spin rate. Gravity is applied
/// here by hand, excess speed past maxSpeed is pushed back, x and y rotation are stripped, and z
/// position is pinned to 0.
/// </summary>
[System.Serializable]
public class RigidbodyControls_Helicopter : UnityEngine.MonoBehaviour {
    public float speed;

    public float maxSpeed;

    public float torque;

    public float gravity;

    public float turnSpeed;

    public float turnSpeedResult;

    public float turnSpeedDistance;

    public float turnLowSpeedStrength;

    public float throttleReturnSpeed;

    public float throttleUpSpeed;

    public float groundEffectBoost;

    public float groundEffectDistance;

    public float targetRotation;

    public float maxRotation;

    public bool ezFlight;

    public float distanceToGround;

    private float torqueBoost;

    private UnityEngine.Vector3 targetVelocity;

    private UnityEngine.Vector3 velocity;

    private UnityEngine.Vector3 forceOver;

    private UnityEngine.Vector3 forceAdded;

    private UnityEngine.Vector3 down;

    private float currentThrottle;

    private float targetThrottle;

    public float torqueUpgrade;

    public float turnSpeedUpgrade;

    public RigidbodyControls_Helicopter() {
        this.speed = 10f;
        this.maxSpeed = 35f;
        this.torque = 150f;
        this.gravity = 19.98f;
        this.turnSpeed = 4;
        this.turnSpeedDistance = 1f;
        this.turnLowSpeedStrength = 0.2f;
        this.throttleReturnSpeed = 0.03f;
        this.throttleUpSpeed = 0.08f;
        this.groundEffectBoost = 20f;
        this.groundEffectDistance = 5f;
        this.maxRotation = 45f;
        this.ezFlight = true;
        this.targetVelocity = UnityEngine.Vector3.zero;
        this.velocity = UnityEngine.Vector3.zero;
        this.forceOver = UnityEngine.Vector3.zero;
        this.forceAdded = UnityEngine.Vector3.zero;
        this.down = UnityEngine.Vector3.up * -1;
    }

    /// <summary>
    /// Built-in gravity is turned off because FixedUpdate adds its own gravity force scaled by
    /// mass.
    /// </summary>
    public virtual void Awake() => this.rigidbody.useGravity = false;

    public virtual void FixedUpdate() {
        this.targetThrottle = UnityEngine.Input.GetAxis("Vertical");
        // Throttle rises by at most 0.08 and falls by at most 0.03 per step. Going from 0 to full
        // takes 13 steps, and dropping back to 0 takes 34.
        this.currentThrottle += UnityEngine.Mathf.Clamp(this.targetThrottle - this.currentThrottle, this.throttleReturnSpeed * -1, this.throttleUpSpeed);
        UnityEngine.RaycastHit hit;
        hit = default(UnityEngine.RaycastHit);
        // The last argument is the layer mask. On a miss, distanceToGround keeps its previous
        // value, which starts at 0.
        if (UnityEngine.Physics.Raycast(this.transform.position, -UnityEngine.Vector3.up, out hit, 100f, 9)) this.distanceToGround = hit.distance;
        // The boost fades linearly with height. At 0 it is the full 20, at 2.5 units it is 10, and
        // at 5 units or more it is 0.
        this.torqueBoost = (1 - (UnityEngine.Mathf.Clamp(this.distanceToGround, 0, this.groundEffectDistance) / this.groundEffectDistance)) * this.groundEffectBoost;
        // Turning is disabled below 0.4 units of height. With turnSpeedDistance at 1, a height of
        // 0.9 gives 0.5 * 4 = 2, and 1.4 or more gives the full 4.
        this.turnSpeedResult = UnityEngine.Mathf.Clamp(this.distanceToGround - (0.4f / this.turnSpeedDistance), 0, 1) * this.turnSpeed;
        if (this.ezFlight) {
            // Full right input gives 1 * 45 * 0.0085 = 0.3825. This is compared with the rotation
            // quaternion's z component, not an angle; for a pure z rotation, 0.3825 is a tilt of
            // about 45 degrees.
            this.targetRotation = UnityEngine.Input.GetAxis("Horizontal") * this.maxRotation * 0.0085f;
            // The gap is multiplied by 10 to form a spin rate, which is then clamped to the
            // height-limited turn speed.
            this.targetRotation = (this.targetRotation - this.transform.rotation.z) * 10;
            float angularZ = UnityEngine.Mathf.Clamp(this.targetRotation, -this.turnSpeedResult, this.turnSpeedResult);
            UnityEngine.Vector3 angular = this.rigidbody.angularVelocity;
            angular.z = angularZ;
            this.rigidbody.angularVelocity = angular;
        } else if (UnityEngine.Input.GetAxis("Horizontal") != 0) {
            float angularZ = this.turnSpeedResult * UnityEngine.Input.GetAxis("Horizontal");
            UnityEngine.Vector3 angular = this.rigidbody.angularVelocity;
            angular.z = angularZ;
            this.rigidbody.angularVelocity = angular;
        }
        this.targetVelocity = new UnityEngine.Vector3(0, 0, 0);
        // Thrust points along the body's up axis rotated by its z angle. At full throttle, no
        // boost and z = 0, this is (0, 150), and at z = 90 it is (-150, 0).
        this.targetVelocity.x = (this.currentThrottle * -1 * (this.torque + this.torqueBoost)) * UnityEngine.Mathf.Sin(this.transform.eulerAngles.z / UnityEngine.Mathf.Rad2Deg);
        this.targetVelocity.y = (this.currentThrottle * (this.torque + this.torqueBoost)) * UnityEngine.Mathf.Cos(this.transform.eulerAngles.z / UnityEngine.Mathf.Rad2Deg);
        this.velocity = this.rigidbody.velocity;
        // This is the overspeed correction on x, scaled by 1/0.02 and by mass. For a mass of 1 and
        // an x velocity of 40, it is (40 - 35) / 0.02 = 250.
        this.forceOver.x = ((UnityEngine.Mathf.Sqrt(this.velocity.x * this.velocity.x) - this.maxSpeed) / 0.02f) * this.rigidbody.mass;
        this.forceOver.x = UnityEngine.Mathf.Clamp(this.forceOver.x, 0, 1000000);
        // Past maxSpeed, the speed is above 1, so the clamp reduces to the velocity's sign and the
        // correction opposes motion.
        this.forceOver.x = this.forceOver.x * UnityEngine.Mathf.Clamp(this.velocity.x, -1, 1);
        this.forceOver.y = ((UnityEngine.Mathf.Sqrt(this.velocity.y * this.velocity.y) - this.maxSpeed) / 0.02f) * this.rigidbody.mass;
        this.forceOver.y = UnityEngine.Mathf.Clamp(this.forceOver.y, 0, 1000000);
        this.forceOver.y = this.forceOver.y * UnityEngine.Mathf.Clamp(this.velocity.y, -1, 1);
        this.forceAdded = this.targetVelocity;
        this.forceAdded.x = this.forceAdded.x - this.forceOver.x;
        // Gravity is added as a force of -gravity * mass because the rigidbody's own gravity is
        // off.
        this.forceAdded.y = (this.forceAdded.y + ((-this.gravity) * this.rigidbody.mass)) - this.forceOver.y;
        this.forceAdded.z = 0;
        UnityEngine.Quaternion rotation = this.transform.rotation;
        // Zeroing the quaternion's x and then y components keeps only roll about z. Each change is
        // read back and written separately because rotation returns a copy.
        rotation.x = 0;
        this.transform.rotation = rotation;
        rotation = this.transform.rotation;
        rotation.y = 0;
        this.transform.rotation = rotation;
        this.rigidbody.AddForce(this.forceAdded);
        // Lerp with t = 1 returns the end point, so this sets z to 0 outright and keeps the craft
        // on the z = 0 plane.
        this.transform.position = UnityEngine.Vector3.Lerp(this.transform.position, new UnityEngine.Vector3(this.transform.position.x, this.transform.position.y, 0), 1);
    }
}
