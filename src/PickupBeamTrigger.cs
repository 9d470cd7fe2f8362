/*
 * Runs a pickup beam trigger that pulls turrets and drop pods, found by their clone names, and
 * swaps each for its other form. A deployed turret inside the beam is destroyed at once and
 * replaced by a drop pod at its position, carrying its hitPoints as tempHealth. A drop pod is
 * pulled until it is within pickupConnectDistance below the beam, then destroyed and replaced by a
 * drop at spawnLocation hinged to chopperRoot, carrying that tempHealth on. Health thus passes
 * from turret to pod to drop through the TurretDropPod tempHealth value.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PickupBeamTrigger : MonoBehaviour
{
    /// <summary>
    /// Multiplies the unnormalized offset to the beam, so the pull grows with distance: 2 units
    /// away gives a force of 300 with the default 150.
    /// </summary>
    public int pickupBeamForce;
    /// <summary>
    /// The vertical gap, beam height minus pod height, below which a pod is taken in; with the beam
    /// at y 10, a pod at 9 (gap 1) is picked up and one at 8.5 (gap 1.5) keeps being pulled.
    /// </summary>
    public float pickupConnectDistance;
    /// <summary>
    /// These names are compared exactly to collider names, so they must include Unity's "(Clone)"
    /// suffix on instantiated objects; renaming a prefab breaks the matching.
    /// </summary>
    public string machineGunTurretName;
    public string cannonTurretName;
    public string missileTurretName;
    public string artilleryTurretName;
    public string machineGunPodName;
    public string cannonPodName;
    public string missilePodName;
    public string artilleryPodName;
    /// <summary>
    /// The body each spawned drop's HingeJoint is connected to, so the drop hangs from it.
    /// </summary>
    public Rigidbody chopperRoot;
    public Transform spawnLocation;
    /// <summary>
    /// Prefabs come in pairs per turret kind: the Drop one is spawned on pickup and needs a
    /// HingeJoint plus a TurretDropPod on itself or a child, and the DropPod one is spawned on
    /// packup with a TurretDropPod on its root.
    /// </summary>
    public Rigidbody machineGunDrop;
    public Rigidbody machineGunDropPod;
    public Rigidbody cannonDrop;
    public Rigidbody cannonDropPod;
    public Rigidbody missileDrop;
    public Rigidbody missileDropPod;
    public Rigidbody artilleryDrop;
    public Rigidbody artilleryDropPod;
    /// <summary>
    /// Rotation passed to Instantiate for every packed-up pod.
    /// </summary>
    public Quaternion zeroRot;

    public PickupBeamTrigger()
    {
        pickupBeamForce = 150;
        pickupConnectDistance = 1.2f;
        machineGunTurretName = "MachineGunTurret(Clone)";
        cannonTurretName = "CannonTurret(Clone)";
        missileTurretName = "MissileTurret(Clone)";
        artilleryTurretName = "ArtilleryTurret(Clone)";
        machineGunPodName = "MachineGun_DropPod(Clone)";
        cannonPodName = "Cannon_DropPod(Clone)";
        missilePodName = "Missile_DropPod(Clone)";
        artilleryPodName = "Artillery_DropPod(Clone)";
        zeroRot = new Quaternion(0, 0, 0, 0);
    }

    /// <summary>
    /// Called on every physics step while a collider stays inside, so the pull is applied
    /// repeatedly; the ifs are separate, but the names differ, so at most one branch matches a
    /// collider.
    /// </summary>
    public virtual void OnTriggerStay(Collider col)
    {
        if (col.name == machineGunTurretName)
        {
            col.rigidbody.AddForce((transform.position - col.transform.position) * pickupBeamForce);
            // Destroy is deferred until the end of the frame, so the Turret_Health read and the
            // position on the next line still come from the live turret.
            Destroy(col.transform.gameObject);
            PackupMachineGunTurret(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(col.transform.gameObject.GetComponent(typeof(Turret_Health)), "hitPoints")), col.transform.position);
        }

        if (col.name == machineGunPodName)
        {
            col.rigidbody.AddForce((transform.position - col.transform.position) * pickupBeamForce);

            // This is also true when the pod is above the beam, since the gap is then negative.
            if (!(transform.position.y - col.transform.position.y >= pickupConnectDistance))
            {
                // Health is read before Destroy and kept in a local, then unboxed to float for the
                // spawn call.
                object podHealth = UnityRuntimeServices.GetProperty(col.gameObject.GetComponent(typeof(TurretDropPod)), "tempHealth");
                Destroy(col.gameObject);
                PickupMachineGunTurret(RuntimeServices.UnboxSingle(podHealth));
            }
        }

        if (col.name == cannonTurretName)
        {
            col.rigidbody.AddForce((transform.position - col.transform.position) * pickupBeamForce);
            Destroy(col.transform.gameObject);
            PackupCannonTurret(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(col.transform.gameObject.GetComponent(typeof(Turret_Health)), "hitPoints")), col.transform.position);
        }

        if (col.name == cannonPodName)
        {
            col.rigidbody.AddForce((transform.position - col.transform.position) * pickupBeamForce);

            if (!(transform.position.y - col.transform.position.y >= pickupConnectDistance))
            {
                object podHealth = UnityRuntimeServices.GetProperty(col.gameObject.GetComponent(typeof(TurretDropPod)), "tempHealth");
                Destroy(col.gameObject);
                PickupCannonTurret(RuntimeServices.UnboxSingle(podHealth));
            }
        }

        if (col.name == missileTurretName)
        {
            col.rigidbody.AddForce((transform.position - col.transform.position) * pickupBeamForce);
            Destroy(col.transform.gameObject);
            PackupMissileTurret(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(col.transform.gameObject.GetComponent(typeof(Turret_Health)), "hitPoints")), col.transform.position);
        }

        if (col.name == missilePodName)
        {
            col.rigidbody.AddForce((transform.position - col.transform.position) * pickupBeamForce);

            if (!(transform.position.y - col.transform.position.y >= pickupConnectDistance))
            {
                object podHealth = UnityRuntimeServices.GetProperty(col.gameObject.GetComponent(typeof(TurretDropPod)), "tempHealth");
                Destroy(col.gameObject);
                PickupMissileTurret(RuntimeServices.UnboxSingle(podHealth));
            }
        }

        if (col.name == artilleryTurretName)
        {
            col.rigidbody.AddForce((transform.position - col.transform.position) * pickupBeamForce);
            Destroy(col.transform.gameObject);
            PackupArtilleryTurret(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(col.transform.gameObject.GetComponent(typeof(Turret_Health)), "hitPoints")), col.transform.position);
        }

        if (col.name == artilleryPodName)
        {
            col.rigidbody.AddForce((transform.position - col.transform.position) * pickupBeamForce);

            if (!(transform.position.y - col.transform.position.y >= pickupConnectDistance))
            {
                object podHealth = UnityRuntimeServices.GetProperty(col.gameObject.GetComponent(typeof(TurretDropPod)), "tempHealth");
                Destroy(col.gameObject);
                PickupArtilleryTurret(RuntimeServices.UnboxSingle(podHealth));
            }
        }
    }

    public virtual void PickupMachineGunTurret(float healthFromTurret)
    {
        // The drop spawns at spawnLocation with the beam's own rotation, not the pod's.
        Rigidbody drop = (Rigidbody)Instantiate(machineGunDrop, spawnLocation.position, transform.rotation);
        RuntimeServices.SetProperty(drop.GetComponent(typeof(HingeJoint)), "connectedBody", chopperRoot);
        // GetComponentInChildren finds the TurretDropPod on the drop or on one of its children,
        // unlike the packup path, which reads it from the pod's root.
        RuntimeServices.SetProperty(drop.GetComponentInChildren(typeof(TurretDropPod)), "tempHealth", healthFromTurret);
    }

    /// <summary>
    /// Spawns a pod where the turret stood; the health given here is what a later pickup reads
    /// back.
    /// </summary>
    public virtual void PackupMachineGunTurret(float tempHealth, Vector3 spawnPoint)
    {
        Rigidbody pod = (Rigidbody)Instantiate(machineGunDropPod, spawnPoint, zeroRot);
        RuntimeServices.SetProperty(pod.GetComponent(typeof(TurretDropPod)), "tempHealth", tempHealth);
    }

    public virtual void PickupCannonTurret(float healthFromTurret)
    {
        Rigidbody drop = (Rigidbody)Instantiate(cannonDrop, spawnLocation.position, transform.rotation);
        RuntimeServices.SetProperty(drop.GetComponent(typeof(HingeJoint)), "connectedBody", chopperRoot);
        RuntimeServices.SetProperty(drop.GetComponentInChildren(typeof(TurretDropPod)), "tempHealth", healthFromTurret);
    }

    public virtual void PackupCannonTurret(float tempHealth, Vector3 spawnPoint)
    {
        Rigidbody pod = (Rigidbody)Instantiate(cannonDropPod, spawnPoint, zeroRot);
        RuntimeServices.SetProperty(pod.GetComponent(typeof(TurretDropPod)), "tempHealth", tempHealth);
    }

    public virtual void PickupMissileTurret(float healthFromTurret)
    {
        Rigidbody drop = (Rigidbody)Instantiate(missileDrop, spawnLocation.position, transform.rotation);
        RuntimeServices.SetProperty(drop.GetComponent(typeof(HingeJoint)), "connectedBody", chopperRoot);
        RuntimeServices.SetProperty(drop.GetComponentInChildren(typeof(TurretDropPod)), "tempHealth", healthFromTurret);
    }

    public virtual void PackupMissileTurret(float tempHealth, Vector3 spawnPoint)
    {
        Rigidbody pod = (Rigidbody)Instantiate(missileDropPod, spawnPoint, zeroRot);
        RuntimeServices.SetProperty(pod.GetComponent(typeof(TurretDropPod)), "tempHealth", tempHealth);
    }

    public virtual void PickupArtilleryTurret(float healthFromTurret)
    {
        Rigidbody drop = (Rigidbody)Instantiate(artilleryDrop, spawnLocation.position, transform.rotation);
        RuntimeServices.SetProperty(drop.GetComponent(typeof(HingeJoint)), "connectedBody", chopperRoot);
        RuntimeServices.SetProperty(drop.GetComponentInChildren(typeof(TurretDropPod)), "tempHealth", healthFromTurret);
    }

    public virtual void PackupArtilleryTurret(float tempHealth, Vector3 spawnPoint)
    {
        Rigidbody pod = (Rigidbody)Instantiate(artilleryDropPod, spawnPoint, zeroRot);
        RuntimeServices.SetProperty(pod.GetComponent(typeof(TurretDropPod)), "tempHealth", tempHealth);
    }

    public virtual void Main()
    {
    }
}
