/// <summary>
/// Heals a player standing in this trigger at most once per repairRate seconds. The player's hit
/// points and the GUI armor readout are read and written through late-bound property access on
/// DamageReceiver_Player and Logic_GUI. Respawn is a coroutine that charges respawnCost from
/// Logic_GUI money and spawns chopperPrefab at this object's pose.
/// </summary>
[System.Serializable]
public class Repair : UnityEngine.MonoBehaviour {
    public float repairAmount;

    public float repairRate;

    public float lastRepair;

    public int respawnCost;

    public UnityEngine.GameObject logic;

    public UnityEngine.GameObject chopperPrefab;

    public Repair() {
        this.repairAmount = 5f;
        this.repairRate = 1f;
        this.respawnCost = 25;
    }

    public virtual void Awake() {
        if (this.logic == null) this.logic = UnityEngine.GameObject.Find("GameLogic");
    }

    public virtual void OnTriggerStay(UnityEngine.Collider other) {
        // Healing needs the "Player" tag, a passed cooldown, and hitPoints below maxHitPoints. A
        // fully healed player therefore does not restart the cooldown.
        if (other.gameObject.tag == "Player" && !(UnityEngine.Time.time <= this.lastRepair) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(other.GetComponent(typeof(DamageReceiver_Player)), "hitPoints"), UnityScript.Lang.UnityRuntimeServices.GetProperty(other.GetComponent(typeof(DamageReceiver_Player)), "maxHitPoints")))) {
            // The sum is unboxed to an int and then clamped to 0..maxHitPoints. For example, 97 +
            // 5 gives 102, which is clamped to 100.
            Boo.Lang.Runtime.RuntimeServices.SetProperty(other.GetComponent(typeof(DamageReceiver_Player)), "hitPoints", UnityEngine.Mathf.Clamp(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(other.GetComponent(typeof(DamageReceiver_Player)), "hitPoints"), this.repairAmount)), 0, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(other.GetComponent(typeof(DamageReceiver_Player)), "maxHitPoints"))));
            // Copies the new hit points into Logic_GUI.armor so the on-screen value follows the
            // heal.
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "armor", UnityScript.Lang.UnityRuntimeServices.GetProperty(other.GetComponent(typeof(DamageReceiver_Player)), "hitPoints"));
            // lastRepair stores the next allowed repair time, not the time of the last repair.
            this.lastRepair = UnityEngine.Time.time + this.repairRate;
        }
    }

    public virtual System.Collections.IEnumerator Respawn() {
        // When money is below respawnCost, the coroutine waits one second and broadcasts "Respawn"
        // to this object and its children instead of spawning.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "money"), this.respawnCost))) {
            yield return new UnityEngine.WaitForSeconds(1);
            this.BroadcastMessage("Respawn");
        } else {
            // Money is deducted before the chopper is created.
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "money", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(this.logic.GetComponent(typeof(Logic_GUI)), "money"), this.respawnCost));
            UnityEngine.Object.Instantiate(this.chopperPrefab, this.transform.position, this.transform.rotation);
        }
    }
}
