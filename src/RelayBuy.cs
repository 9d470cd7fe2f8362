/// <summary>
/// Forwards each turret purchase to the "TurretSpawner" object as a same-named message. The spawner
/// is looked up by name on the first call and then cached in targetScriptObject.
/// </summary>
[System.Serializable]
public class RelayBuy : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject targetScriptObject;

    public virtual void SpawnMachineGunTurret() {
        // The lookup only runs while the field is null, so an inspector assignment or an earlier
        // call skips it.
        if (this.targetScriptObject == null) this.targetScriptObject = UnityEngine.GameObject.Find("TurretSpawner");
        // SendMessage requires a receiver by default, so Unity logs an error if no component on
        // the spawner has this method.
        this.targetScriptObject.SendMessage("SpawnMachineGunTurret");
    }

    public virtual void SpawnCannonTurret() {
        if (this.targetScriptObject == null) this.targetScriptObject = UnityEngine.GameObject.Find("TurretSpawner");
        this.targetScriptObject.SendMessage("SpawnCannonTurret");
    }

    public virtual void SpawnMissileTurret() {
        if (this.targetScriptObject == null) this.targetScriptObject = UnityEngine.GameObject.Find("TurretSpawner");
        this.targetScriptObject.SendMessage("SpawnMissileTurret");
    }

    public virtual void SpawnArtilleryTurret() {
        if (this.targetScriptObject == null) this.targetScriptObject = UnityEngine.GameObject.Find("TurretSpawner");
        this.targetScriptObject.SendMessage("SpawnArtilleryTurret");
    }
}
