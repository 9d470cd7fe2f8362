/// <summary>
/// Each frame, points this transform's forward axis at forwardTurret, using world up as the up
/// direction.
/// </summary>
[System.Serializable]
public class Quaternion_UpVector : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform forwardTurret;

    public virtual void Update() {
        UnityEngine.Vector3 direction = this.forwardTurret.position - this.transform.position;
        this.transform.rotation = UnityEngine.Quaternion.LookRotation(direction);
    }
}
