/// <summary>
/// Each frame, logs the UIButton's scriptWithMethodToInvoke and compares it with the
/// Helichopter_TurretSpawn component on "TurretSpawner".
/// </summary>
[System.Serializable]
public class SearchForChopper : UnityEngine.MonoBehaviour {
    public virtual void Update() {
        UnityEngine.MonoBehaviour.print(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.gameObject.GetComponent(typeof(UIButton)), "scriptWithMethodToInvoke"));
        // The comparison's result is not stored, and "TurretSpawner" is found by name on every
        // frame.
        Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.gameObject.GetComponent(typeof(UIButton)), "scriptWithMethodToInvoke"), UnityEngine.GameObject.Find("TurretSpawner").GetComponent("Helichopter_TurretSpawn"));
    }
}
