/*
 * Spends money held in the logic object's Logic_GUI to drop turrets and bombs from the helicopter,
 * and shows a pickup beam. Update polls buttons and calls the spawn and bomb methods. Each turret
 * spawn reads the discount from the Upgrades component and checks money, a per-session count, the
 * global turret cap in Logic_GUI and the chopper's height above ground. Only if all pass does it
 * charge, raise both counters and instantiate a drop hinged to chopperRoot. DropBomb reuses
 * whatever discount a turret spawn last read. Awake must run before any spawn, so that logic and
 * upgrades are resolved.
 */
using UnityEngine;


public class Helichopter_TurretSpawn:MonoBehaviour{
    private Rigidbody attachedObject;
    public Rigidbody chopperRoot;
    public UnityScript.Lang.Array arr=new UnityScript.Lang.Array();
    public GameObject logic;

    public Rigidbody projectile;
    public Transform spawnLocation;
    public float connectionLifeAfterDisconnect=3;

    public Rigidbody machineGunDrop;
    public Rigidbody cannonDrop;
    public Rigidbody missileDrop;
    public Rigidbody artilleryDrop;
    public Rigidbody bombDrop;

    public Rigidbody machineGunDropPod;
    public Rigidbody cannonDropPod;
    public Rigidbody missileDropPod;
    public Rigidbody artilleryDropPod;



    /// <summary>
    /// These are base prices before the Upgrades discount; the price actually charged never falls
    /// below 25.
    /// </summary>
    public float machineGunCost=100;
    public float cannonCost=150;
    public float missileCost=200;
    public float artilleryCost=1200;
    public GameObject upgrades;
    /// <summary>
    /// Refreshed from Upgrades.turretCost on every turret spawn attempt, whether or not it
    /// succeeds; DropBomb reads the last value it held.
    /// </summary>
    public float costUpgrade;

    /// <summary>
    /// This cap applies per session and is reset by Jump; it is separate from the global cap in
    /// Logic_GUI.
    /// </summary>
    public int maxTurrets=5;
    public int turretsSpawned=0;

    public int bombCost=25;
    /// <summary>
    /// Minimum seconds between bombs; lastBomb holds the Time.time of the last bomb dropped.
    /// </summary>
    public float bombRate=0.5f;
    public float lastBomb;

    /// <summary>
    /// The beam's y scale while PickupTurrets is held.
    /// </summary>
    public float pickupDistance=5;
    public Transform pickupBeam;
    public int pickupBeamForce =150;
    public float pickupConnectDistance = 1.2f;

    public string machineGunTurretName = "MachineGunTurret(Clone)";
    public string cannonTurretName = "CannonTurret(Clone)";
    public string missileTurretName = "MissileTurret(Clone)";
    public string artilleryTurretName = "ArtilleryTurret(Clone)";
    public string machineGunPodName = "MachineGun_DropPod(Clone)";
    public string cannonPodName = "Cannon_DropPod(Clone)";
    public string missilePodName = "Missile_DropPod(Clone)";
    public string artilleryPodName = "Artillery_DropPod(Clone)";

    public Quaternion zeroRot = new Quaternion (0, 0, 0, 0);

    /// <summary>
    /// The chopper's Player_HelicopterControl.distanceToGround must exceed this before a turret can
    /// spawn.
    /// </summary>
    public float distanceFromGroundToSpawn=3;

    void Awake(){

        // Falls back to objects named GameLogic and Upgrades when these are not set in the
        // inspector; the spawn and bomb methods need both to be found.
        if (logic == null)
            logic = GameObject.Find ("GameLogic");

        if (upgrades == null)
            upgrades = GameObject.Find ("Upgrades");
    }

    void Update (){
        // Jump resets only the per-session count, so maxTurrets more may be dropped as long as
        // Logic_GUI.turrets stays under its own cap.
        if (Input.GetButtonDown ("Jump"))
            turretsSpawned=0;
        if(Input.GetButtonDown("SpawnMachineGunKey"))
            SpawnMachineGunTurret();
        if(Input.GetButtonDown("SpawnCannonKey"))
            SpawnCannonTurret();
        if(Input.GetButtonDown("SpawnMissileKey"))
            SpawnMissileTurret();
        if(Input.GetButtonDown("SpawnArtilleryKey"))
            SpawnArtilleryTurret();
        if(Input.GetButtonDown("DropBombs"))
            DropBomb();
        // While the button is held, the beam is stretched to pickupDistance. Its local z angle is
        // set to the negation of the chopper's world z angle, so a roll of 20° gives -20°.
        if(Input.GetButton("PickupTurrets")){
            pickupBeam.localScale=new Vector3(1, pickupDistance, 1);
            float z=-(chopperRoot).transform.eulerAngles.z;
            Vector3 beamAngles=pickupBeam.localEulerAngles;
            beamAngles.z=z;
            pickupBeam.localEulerAngles=beamAngles;
        }else{
            // Otherwise the beam shrinks to zero scale at its parent's origin.
            pickupBeam.localPosition=Vector3.zero;
            pickupBeam.localScale=Vector3.zero;
        }

    }
    public void SpawnMachineGunTurret(){
        costUpgrade=((Upgrades)upgrades.GetComponent(typeof(Upgrades))).turretCost;
        // Money must strictly exceed the price. A cost of 100 with a discount of 30 gives 70, and
        // money of exactly 70 fails; a discount of 90 would give 10, which is raised to 25.
        if (((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money > Mathf.Clamp (machineGunCost - costUpgrade, 25, Mathf.Infinity) &&            turretsSpawned<maxTurrets && ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).turrets < ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).maxTurrets && ((Player_HelicopterControl)chopperRoot.gameObject.GetComponent (typeof(Player_HelicopterControl))).distanceToGround > distanceFromGroundToSpawn){
            turretsSpawned+=1;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).turrets += 1;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money -= (int)Mathf.Clamp (machineGunCost - costUpgrade, 25, Mathf.Infinity);
            // The drop prefab must carry a HingeJoint; connecting the joint to chopperRoot makes
            // the drop hang from the helicopter.
            Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (machineGunDrop, spawnLocation.position, transform.rotation);
            ((HingeJoint)instantiatedProjectile.GetComponent(typeof(HingeJoint))).connectedBody = chopperRoot;
            attachedObject=instantiatedProjectile;
        }
        
    }
    /// <summary>
    /// Creates the same hinged drop as SpawnMachineGunTurret, but with no cost, counter or height
    /// checks.
    /// </summary>
    public void PickupMachineGunTurret(){
        Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (machineGunDrop, spawnLocation.position, transform.rotation);
        ((HingeJoint)instantiatedProjectile.GetComponent(typeof(HingeJoint))).connectedBody = chopperRoot;
        attachedObject = instantiatedProjectile;
    }
    /// <summary>
    /// Spawns a machine gun drop pod at spawnPoint and passes tempHealth to its TurretDropPod
    /// component.
    /// </summary>
    public void PackupMachineGunTurret(float tempHealth, Vector3 spawnPoint){
        Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (machineGunDropPod, spawnPoint, zeroRot);
        ((TurretDropPod)instantiatedProjectile.GetComponent (typeof(TurretDropPod))).tempHealth = tempHealth;
    }

    /// <summary>
    /// Uses the same checks and charges as SpawnMachineGunTurret, priced from cannonCost.
    /// </summary>
    public void SpawnCannonTurret(){
        costUpgrade=((Upgrades)upgrades.GetComponent(typeof(Upgrades))).turretCost;
        if (((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money > Mathf.Clamp (cannonCost - costUpgrade, 25, Mathf.Infinity) &&            turretsSpawned<maxTurrets && ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).turrets < ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).maxTurrets && ((Player_HelicopterControl)chopperRoot.gameObject.GetComponent (typeof(Player_HelicopterControl))).distanceToGround > distanceFromGroundToSpawn){
            turretsSpawned+=1;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).turrets += 1;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money -= (int)Mathf.Clamp (cannonCost - costUpgrade, 25, Mathf.Infinity);
            Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (cannonDrop, spawnLocation.position, transform.rotation);
            ((HingeJoint)instantiatedProjectile.GetComponent(typeof(HingeJoint))).connectedBody = chopperRoot;
            attachedObject=instantiatedProjectile;
        }
    }
    /// <summary>
    /// Uses the same checks and charges as SpawnMachineGunTurret, priced from missileCost.
    /// </summary>
    public void SpawnMissileTurret(){
        costUpgrade=((Upgrades)upgrades.GetComponent(typeof(Upgrades))).turretCost;
        if (((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money > Mathf.Clamp (missileCost - costUpgrade, 25, Mathf.Infinity) &&            turretsSpawned<maxTurrets && ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).turrets < ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).maxTurrets && ((Player_HelicopterControl)chopperRoot.gameObject.GetComponent (typeof(Player_HelicopterControl))).distanceToGround > distanceFromGroundToSpawn){
            turretsSpawned+=1;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).turrets += 1;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money -= (int)Mathf.Clamp (missileCost - costUpgrade, 25, Mathf.Infinity);
            Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (missileDrop, spawnLocation.position, transform.rotation);
            ((HingeJoint)instantiatedProjectile.GetComponent(typeof(HingeJoint))).connectedBody = chopperRoot;
            attachedObject=instantiatedProjectile;
        }
    }
    /// <summary>
    /// Uses the same checks and charges as SpawnMachineGunTurret, priced from artilleryCost.
    /// </summary>
    public void SpawnArtilleryTurret(){
        costUpgrade=((Upgrades)upgrades.GetComponent(typeof(Upgrades))).turretCost;
        if (((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money > Mathf.Clamp (artilleryCost - costUpgrade, 25, Mathf.Infinity) &&            turretsSpawned<maxTurrets && ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).turrets < ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).maxTurrets && ((Player_HelicopterControl)chopperRoot.gameObject.GetComponent (typeof(Player_HelicopterControl))).distanceToGround > distanceFromGroundToSpawn){
            turretsSpawned+=1;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).turrets += 1;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money -= (int)Mathf.Clamp (artilleryCost - costUpgrade, 25, Mathf.Infinity);
            Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (artilleryDrop, spawnLocation.position, transform.rotation);
            ((HingeJoint)instantiatedProjectile.GetComponent(typeof(HingeJoint))).connectedBody = chopperRoot;
            attachedObject=instantiatedProjectile;
        }
    }
    public void DropBomb(){
        // Requires money above bombCost minus the discount, and at least bombRate seconds since
        // lastBomb. With a cost of 25 and no discount, money of 25 fails and 26 pays 25. A
        // discount larger than bombCost makes the charge 0.
        if(((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money>(bombCost-costUpgrade) && !(Time.time<=lastBomb+bombRate)){
            lastBomb=Time.time;
            ((Logic_GUI)logic.GetComponent (typeof(Logic_GUI))).money-=(int)Mathf.Clamp(bombCost-costUpgrade,0,Mathf.Infinity);
            Rigidbody instantiatedProjectile = (Rigidbody)Instantiate (bombDrop, spawnLocation.position, transform.rotation);
            // The bomb starts with the chopper's velocity instead of from rest.
            instantiatedProjectile.velocity = chopperRoot.velocity;
        }
    }
}
