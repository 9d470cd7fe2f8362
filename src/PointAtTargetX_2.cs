/// <summary>
/// Turns this object about its local y axis toward one of two facings, 0 or 180 degrees plus
/// rotOffset, based on the target's horizontal side. The facing blends linearly when the target is
/// within half a unit on x.
/// </summary>
[System.Serializable]
public class PointAtTargetX_2 : UnityEngine.MonoBehaviour {
    public float zDistance;

    public float targetRotation;

    public float turnSpeed;

    public UnityEngine.Transform target;

    public float rotOffset;

    public PointAtTargetX_2() => this.turnSpeed = 5f;

    public virtual void Awake() {
        // With no target assigned in the inspector, the object tagged "Base" is used.
        if (this.target == null) this.target = UnityEngine.GameObject.FindWithTag("Base").transform;
    }

    public virtual void AquireTarget(UnityEngine.Transform aquiredTarget) => this.target = aquiredTarget;

    public virtual void Update() {
        UnityEngine.Vector3 offset = this.target.position - this.transform.position;
        // The x offset is shifted by 0.5 and clamped to 0..1, then scaled to degrees. For example,
        // an offset of -2 gives 0, an offset of 0 gives 90, and an offset of 0.3 gives 144.
        this.targetRotation = UnityEngine.Mathf.Clamp(offset.x + 0.5f, 0, 1) * 180;
        // The rotation moves at most turnSpeed degrees per frame toward targetRotation plus
        // rotOffset, so the turn rate depends on frame rate.
        float newY = this.transform.localEulerAngles.y + UnityEngine.Mathf.Clamp(this.targetRotation + this.rotOffset - this.transform.localEulerAngles.y, -this.turnSpeed, this.turnSpeed);
        UnityEngine.Vector3 euler = this.transform.localEulerAngles;
        euler.y = newY;
        this.transform.localEulerAngles = euler;
    }
}
