/// <summary>
/// Heals rigidbody players that enter or stay in this trigger by broadcasting "ApplyHeal" with
/// repairAmount plus an upgrade bonus. The bonus is read from the Upgrades component's
/// baseRepairRate in Awake, and it is re-read whenever UpdateUpgrades is called. Respawn charges
/// respawnCost, counts a death in Logic_GUI and spawns chopperPrefab at the pad's pose.
/// </summary>
[System.Serializable]
public class RepairPad : UnityEngine.MonoBehaviour {
    public float repairAmount;

    public float repairRate;

    public float lastRepair;

    public int respawnCost;

    public UnityEngine.GameObject logic;

    public UnityEngine.GameObject chopperPrefab;

    public UnityEngine.GameObject upgrades;

    public float repairUpgrade;

    public RepairPad() {
        this.repairAmount = 5f;
        this.repairRate = 1f;
        this.respawnCost = 25;
    }

    public virtual void Awake() {
        if (this.logic == null) this.logic = UnityEngine.GameObject.Find("GameLogic");
        if (this.upgrades == null) this.upgrades = UnityEngine.GameObject.Find("Upgrades");
        // Awake requires an "Upgrades" object carrying an Upgrades component, because the value is
        // read without a null check.
        this.repairUpgrade = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "baseRepairRate"));
    }

    /// <summary>
    /// Call this after baseRepairRate changes, because the heal amount otherwise keeps its earlier
    /// value.
    /// </summary>
    public virtual void UpdateUpgrades() => this.repairUpgrade = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "baseRepairRate"));

    public virtual void OnTriggerEnter(UnityEngine.Collider col) {
        // The enter and stay handlers share lastRepair, so entering and staying in the same window
        // heals only once per repairRate seconds.
        if (col.attachedRigidbody && col.tag == "Player" && !(UnityEngine.Time.time <= this.lastRepair + this.repairRate)) {
            // With the defaults and a baseRepairRate of 2, each heal sends 5 + 2 = 7.
            // DontRequireReceiver suppresses the error if nothing handles ApplyHeal.
            col.gameObject.BroadcastMessage("ApplyHeal", this.repairAmount + this.repairUpgrade, UnityEngine.SendMessageOptions.DontRequireReceiver);
            this.lastRepair = UnityEngine.Time.time;
        }
    }

    public virtual void OnTriggerStay(UnityEngine.Collider col) {
        if (col.attachedRigidbody && col.tag == "Player" && !(UnityEngine.Time.time <= this.lastRepair + this.repairRate)) {
            col.gameObject.BroadcastMessage("ApplyHeal", this.repairAmount + this.repairUpgrade, UnityEngine.SendMessageOptions.DontRequireReceiver);
            this.lastRepair = UnityEngine.Time.time;
        }
    }

    public virtual void Respawn() {
        // The cost is subtracted without checking the balance first.
        Boo.Lang.Runtime.RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "money", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "money"), this.respawnCost));
        // The deaths counter on Logic_GUI goes up by one on each respawn.
        Boo.Lang.Runtime.RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "deaths", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "deaths"), 1));
        UnityEngine.Object.Instantiate(this.chopperPrefab, this.transform.position, this.transform.rotation);
    }
}
