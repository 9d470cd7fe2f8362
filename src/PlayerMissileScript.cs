/*
 * Steers a missile in the XY plane towards the enemy-tagged object nearest the ShootingCursor at
 * spawn time and drives it with physics forces. Awake picks the target once and lowers the
 * smoothing time by the guidance upgrade. Update eases the z rotation towards the angle from
 * leadingPoint to the target. FixedUpdate turns that heading into thrust, subtracts a per-axis
 * braking force above maxSpeed and a gravity force, and clears the rotation quaternion's x and y
 * components. On collision, damage is broadcast to the hit object and to the missile's own
 * hierarchy.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlayerMissileScript : MonoBehaviour
{
    public Transform closestTarget;
    public Transform leadingPoint;
    public Transform targetTransform;
    public Vector3 targetRotation = Vector3.zero;
    public Vector3 targetPosition = Vector3.zero;
    public Vector3 targetVelocity = Vector3.zero;
    public Vector3 velocity = Vector3.zero;
    public Vector3 forceOver = Vector3.zero;
    public Vector3 forceAdded = Vector3.zero;
    public float turnSpeed = 4.5f;
    public int missileForce = 85;
    public int maxSpeed = 45;
    public float gravity = 9.98f;
    public float smooth = 2;
    public float guidanceUpgrade;
    public GameObject upgrades;
    public int damage = 10;
    public float upgradeDamage;

    public virtual void Awake()
    {
        // The cursor anchors the closest-enemy search, so the chosen target is the enemy nearest
        // the aim point, not the nearest to the missile.
        targetTransform = GameObject.Find("ShootingCursor").transform;
        GameObject closestEnemy = FindClosestEnemy();
        if (closestEnemy != null)
            closestTarget = closestEnemy.transform;
        if (upgrades == null)
            upgrades = GameObject.Find("Upgrades");
        // Example: smooth 2 with guidance 0.5 gives 1.5, a shorter damping time and so a quicker
        // turn.
        smooth = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", smooth, UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerMissileGuidance")));
        upgradeDamage = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerMissileDamage"));
    }

    public virtual void Update()
    {
        if (closestTarget)
        {
            Vector3 relative = closestTarget.transform.position - leadingPoint.transform.position;
            // Atan2 gives the heading from the +x axis, so a target straight above yields 90
            // degrees.
            targetRotation.z = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;
        }
        else
        {
            targetRotation.z = transform.eulerAngles.z;
        }
        // turnSpeed is passed by ref as SmoothDampAngle's current angular velocity, so it is
        // overwritten each frame; 4.5 is only its starting value.
        float newZ = Mathf.SmoothDampAngle(transform.eulerAngles.z, targetRotation.z, ref turnSpeed, smooth);
        Vector3 rotTemp = transform.eulerAngles;
        rotTemp.z = newZ;
        transform.eulerAngles = rotTemp;
    }

    public virtual void FixedUpdate()
    {
        targetVelocity = new Vector3(0, 0, 0);
        // Thrust of missileForce along the current heading; dividing by Rad2Deg converts the
        // angle to radians.
        targetVelocity.y = missileForce * Mathf.Sin(transform.eulerAngles.z / Mathf.Rad2Deg);
        targetVelocity.x = missileForce * Mathf.Cos(transform.eulerAngles.z / Mathf.Rad2Deg);
        velocity = rigidbody.velocity;
        // The excess over maxSpeed divided by 0.02 times mass is the force that would remove it in
        // one 0.02 s step; vx 50, maxSpeed 45 and mass 1 give 250.
        forceOver.x = ((Mathf.Sqrt(velocity.x * velocity.x) - maxSpeed) / 0.02f) * rigidbody.mass;
        forceOver.x = Mathf.Clamp(forceOver.x, 0, 1000000);
        // Clamping velocity to -1..1 gives the sign of travel, so the brake opposes motion; below
        // maxSpeed the earlier clamp has already made it zero.
        forceOver.x = forceOver.x * Mathf.Clamp(velocity.x, -1, 1);
        forceOver.y = ((Mathf.Sqrt(velocity.y * velocity.y) - maxSpeed) / 0.02f) * rigidbody.mass;
        forceOver.y = Mathf.Clamp(forceOver.y, 0, 1000000);
        forceOver.y = forceOver.y * Mathf.Clamp(velocity.y, -1, 1);
        forceAdded = targetVelocity;
        forceAdded.x -= forceOver.x;
        // Adds a downward force of gravity times mass on top of thrust and braking.
        forceAdded.y += -gravity * rigidbody.mass - forceOver.y;
        forceAdded.z = 0;
        var rotTemp = transform.rotation;
        rotTemp.x = 0;
        transform.rotation = rotTemp;
        rotTemp = transform.rotation;
        rotTemp.y = 0;
        transform.rotation = rotTemp;

        rigidbody.AddForce(forceAdded);
    }

    public virtual GameObject FindClosestEnemy()
    {
        GameObject[] gos = null;
        gos = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject closest = null;
        float distance = float.PositiveInfinity;
        var position = targetTransform.position;
        for (int i = 0, goLength = gos.Length; i < goLength; i++)
        {
            Vector3 diff = gos[i].transform.position - position;
            float curDistance = diff.sqrMagnitude;
            // The strict comparison keeps the first of equally distant enemies; with no enemies it
            // returns null and closestTarget stays unset.
            if (!(curDistance >= distance))
            {

                closest = gos[i];
                distance = curDistance;
            }

        }
        return closest;
    }

    public virtual void OnCollisionEnter(Collision col)
    {
        col.gameObject.BroadcastMessage("ApplyDamage", damage + upgradeDamage, SendMessageOptions.DontRequireReceiver);
        // Also sends the damage through the missile's own hierarchy, so its own components can
        // react to the hit.
        BroadcastMessage("ApplyDamage", damage + upgradeDamage, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main()
    {
    }
}
