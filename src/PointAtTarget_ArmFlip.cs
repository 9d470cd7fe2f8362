/// <summary>
/// Mirrors PointAtTargetX_2 on the local z axis instead of y, with the target's x offset negated.
/// There is no Awake fallback, so target must be set in the inspector or through AquireTarget
/// before Update runs.
/// </summary>
[System.Serializable]
public class PointAtTarget_ArmFlip : UnityEngine.MonoBehaviour {
    public float zDistance;

    public float targetRotation;

    public float turnSpeed;

    public UnityEngine.Transform target;

    public float rotOffset;

    public PointAtTarget_ArmFlip() => this.turnSpeed = 5f;

    public virtual void AquireTarget(UnityEngine.Transform aquiredTarget) => this.target = aquiredTarget;

    public virtual void Update() {
        UnityEngine.Vector3 offset = this.target.position - this.transform.position;
        // Negating the offset flips the mapping. A target 1 unit to the right gives Clamp(-0.5, 0,
        // 1) = 0, and one 1 unit to the left gives 180.
        this.targetRotation = UnityEngine.Mathf.Clamp((offset.x * -1) + 0.5f, 0, 1) * 180;
        float newZ = this.transform.localEulerAngles.z + UnityEngine.Mathf.Clamp(this.targetRotation + this.rotOffset - this.transform.localEulerAngles.z, -this.turnSpeed, this.turnSpeed);
        UnityEngine.Vector3 euler = this.transform.localEulerAngles;
        euler.z = newZ;
        this.transform.localEulerAngles = euler;
    }
}
