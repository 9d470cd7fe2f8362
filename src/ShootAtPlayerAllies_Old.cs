using UnityEngine;
[System.Serializable]
public class ShootAtPlayerAllies_Old : MonoBehaviour {

public float rotationSpeed = 5f;
 
public float shootRange = 15f;
public float attackRange = 30f;
 
public float shootAngle = 4f;
 
public float delayShootTime = 0.35f;

// Keep a record of targetRotation
public float targetRotation;
 
// Keep a reference to the target
public Transform target;
 
public float searchTimeOut = 0.3f;
 
// How long should the tower wait before searching again
public float searchDelay = 0.5f;
 
// The projectile's speed, used to work out the angle to shoot at the target
public float projectileSpeed = 20f;

// Projectile is affected by gravity?
public bool ifGravity = true;

// Shoot in a lob arcing???
public bool lob;

public float currentRotationNegative;
   
private float lastSearch = -10f;

private float lastShot = -10f;

public virtual void Start () {
  // When the scene first starts this script will search for the base and try to focus on it
	if (target == null && GameObject.FindWithTag("Base"))
		target = GameObject.FindWithTag("Base").transform;
}

/////////////////////////////////////////////////
// here we search for a target and then rotate the 
// catapult to aim at that target
public virtual void Update ()
{
	// lastSearch is never updated, so the target is chosen again every frame.
	GameObject closest = Time.time >= lastSearch + searchDelay ? FindClosestEnemy() : null;
	if (closest)
		target = closest.transform;
	if (!target)
		return;
	
	RotateTowards(target.transform.position);

	// Fires in range when the target is in sight or the shot is lobbed; otherwise stops firing.
	if ((target.transform.position - transform.position).magnitude < shootRange && (CanSeeTarget() || lob))
    {
		SendMessageUpwards("Fire", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
    }
    else
    {
		SendMessageUpwards("StopFire", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("StopFire", SendMessageOptions.DontRequireReceiver);
    }
}

public virtual bool CanSeeTarget () {
	if (Vector3.Distance(transform.position, target.position) > attackRange)
		return false;
		
	RaycastHit hit;
	return (Physics.Linecast (transform.position, target.position, out hit) && hit.transform == target);
}

public virtual GameObject FindClosestEnemy () {
    GameObject[] gos;
    GameObject closest;
    float distance;
    Vector3 position;
    Vector3 diff;
    float curDistance; 
    
    // A Player within shootRange wins over any Ally or the Base.
    if (GameObject.FindWithTag("Player") && Vector3.Distance(GameObject.FindWithTag("Player").transform.position, transform.position) < shootRange)
    {
        return GameObject.FindWithTag("Player");
    }
    else
    {
        gos = null;
        if (GameObject.FindGameObjectsWithTag("Ally").Length == 0)
        {
            return GameObject.FindWithTag("Base");
        }
        else
        {
            gos = GameObject.FindGameObjectsWithTag("Ally");

            closest = null; 
            distance = Mathf.Infinity; 
            position = transform.position; 
        
            // Iterate through them and find the closest one
            foreach (GameObject go in gos)
            { 
                diff = (go.transform.position - position);
                curDistance = diff.sqrMagnitude; 
                if (curDistance < distance)
                {
                    closest = go; 
                    distance = curDistance;
                } 
            }
            
            // Allies are kept out to attackRange (30), wider than the Player's shootRange (15).
            if (Vector3.Distance(closest.transform.position, transform.position) < attackRange)
            {
                return closest;
            }
            else
            {
                return GameObject.FindWithTag("Base");
            }
        }
    }
}
public virtual void Shoot () {
    SendMessage("Fire");
}

public virtual void RotateTowards (Vector3 position) {
    
    SendMessage("TargetAquired", 0f, SendMessageOptions.DontRequireReceiver);
        
    Vector3 distanceXZ = position - transform.position;
    
    float eta = Mathf.Sqrt(distanceXZ.magnitude * distanceXZ.magnitude) / projectileSpeed;
    
    if(distanceXZ.magnitude >= 0.1f)
    {
        targetRotation = Mathf.Atan2(distanceXZ.y, distanceXZ.x) * Mathf.Rad2Deg;
        
        // This allows gravity to be taken into account, therefore the projectile will make a parabolic trajectory.
        if (ifGravity && lob == false)
        {
            // Behind on X, the correction is negated so the barrel lifts toward the far side.
            if (targetRotation > 90 || targetRotation < -90)
            {
                targetRotation += .5f * Mathf.Asin(Physics.gravity.magnitude * -1 * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            else
            {
                // Flat shot: half of asin(g*d/v^2); g 9.81, d 20, v 20 adds about 14.7 degrees.
                targetRotation += .5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            
            // Out of reach the asin gives NaN; NaN fails this test and the angle resets to 0.
            if (!(targetRotation > -360))
            {
                targetRotation = 0;
            }
        }
            
        // Begin lobbing arced shot
        if (lob)
        {
            if (targetRotation > 90 || targetRotation < -90)
            {
                // Steep solution for a target behind: 90 plus the flat correction.
                targetRotation = 90 - .5f * Mathf.Asin(Physics.gravity.magnitude * -1 * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            else
            {
                // Steep solution for a target ahead: 90 minus the flat correction.
                targetRotation = 90 - .5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            
            if (!(targetRotation > -360))
            {
                targetRotation = 0;
            }
        }
        
        // The projectile has to flip or return when it reaches the peak of its arc and begins falling again or is already falling
        if (targetRotation > 90 || targetRotation < -90)
        {
            SendMessageUpwards("Flip", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards("Return", SendMessageOptions.DontRequireReceiver);
        }
        transform.eulerAngles = new Vector3(0, 0, targetRotation);
    }
}
}
