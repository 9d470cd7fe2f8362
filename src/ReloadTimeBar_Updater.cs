/// <summary>
/// Drives a UIProgressBar through late-bound property sets. Awake empties the bar, Reload fills it
/// to 1, and each physics step drains it.
/// </summary>
[System.Serializable]
public class ReloadTimeBar_Updater : UnityEngine.MonoBehaviour {
    public float dampSpeed;

    public float currentValue;

    public float reloadTime;

    public ReloadTimeBar_Updater() => this.dampSpeed = 1f;

    public virtual void Awake() => Boo.Lang.Runtime.RuntimeServices.SetProperty(this.gameObject.GetComponent(typeof(UIProgressBar)), "Value", 0);

    public virtual void Reload() {
        this.currentValue = 1f;
        this.reloadTime = UnityEngine.Time.time;
    }

    public virtual void FixedUpdate() {
        // At 0.005 per fixed step, a full bar drains from 1 to 0 in 200 steps.
        this.currentValue -= 0.005f;
        Boo.Lang.Runtime.RuntimeServices.SetProperty(this.gameObject.GetComponent(typeof(UIProgressBar)), "Value", this.currentValue);
    }
}
