/*
 * Toggles a tethered projectile on each Jump press. The first press spawns a copy of projectile
 * hinged to this object's rigidbody, and the next press removes the hinge and starts the copy's
 * timed expiry.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class PickupConneterSpawner : MonoBehaviour
{
    /// <summary>
    /// Holds the last spawned copy; it is only read while spawned is true, so it is always set
    /// before a detach.
    /// </summary>
    private Rigidbody attachedObject;
    public bool spawned;
    public Array arr = new Array();
    public Rigidbody projectile;
    public Transform spawnLocation;
    public float connectionLifeAfterDisconnect = 3;

    public virtual void Update()
    {
        if (Input.GetButtonDown("Jump") && spawned)
        {
            // Sets deathTime to now plus connectionLifeAfterDisconnect (3 s after the press at the
            // default), then activates the timer before the hinge is removed.
            RuntimeServices.SetProperty(attachedObject.GetComponent(typeof(DieAfterTime_Activated)), "deathTime", Time.time + connectionLifeAfterDisconnect);
            RuntimeServices.SetProperty(attachedObject.GetComponent(typeof(DieAfterTime_Activated)), "activated", true);
            Object.Destroy(attachedObject.GetComponent(typeof(HingeJoint)));
            spawned = false;
        }
        else if (Input.GetButtonDown("Jump") && !spawned)
        {
            Rigidbody instantiatedProjectile = (Rigidbody)Object.Instantiate(projectile, spawnLocation.position, transform.rotation);
            RuntimeServices.SetProperty(instantiatedProjectile.GetComponent(typeof(HingeJoint)), "connectedBody", rigidbody);
            attachedObject = instantiatedProjectile;
            spawned = true;
        }
    }

    public virtual void Main()
    {
    }
}
