/// <summary>
/// Pitches this object about its local z axis so that it aims up or down at the target. Update does
/// nothing until SearchForTarget sets setupComplete. Only the elevation is handled here, and the y
/// axis is left alone.
/// </summary>
[System.Serializable]
public class PopTurretYrotation : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform target;

    public bool setupComplete;

    public UnityEngine.Vector3 targetPosition;

    public float xzDistance;

    public PopTurretYrotation() => this.targetPosition = UnityEngine.Vector3.zero;

    public virtual void Awake() {
        // The tag is checked first so that a scene without a "Player" object leaves target unset
        // instead of dereferencing null.
        if (this.target == null && UnityEngine.GameObject.FindWithTag("Player")) this.target = UnityEngine.GameObject.FindWithTag("Player").transform;
    }

    public virtual void SearchForTarget() => this.setupComplete = true;

    public virtual void Update() {
        if (this.setupComplete) {
            this.targetPosition = this.target.position - this.transform.position;
            // This is the horizontal distance on the x-z plane, with height ignored.
            this.xzDistance = UnityEngine.Mathf.Sqrt((this.targetPosition.x * this.targetPosition.x) + (this.targetPosition.z * this.targetPosition.z));
            // The sign is negated so that a target above gives a negative z angle. For a target 3
            // up and 4 away, atan2(3, 4) is about 36.87 degrees, giving -36.87.
            float pitch = UnityEngine.Mathf.Atan2(this.targetPosition.y, this.xzDistance) * UnityEngine.Mathf.Rad2Deg * -1;
            UnityEngine.Vector3 euler = this.transform.localEulerAngles;
            euler.z = pitch;
            this.transform.localEulerAngles = euler;
        }
    }
}
