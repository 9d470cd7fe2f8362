/*
 * Aims a turret in the XY plane at a target and fires at it when in range. Each Update runs
 * FindClosestEnemy (the Player if within shootRange, else the nearest Ally if within shootRange,
 * else the Base) and tells parent objects about it. CanSeeTarget then refreshes targetVisible,
 * which decides whether optionalLob switches lob on. RotateTowards turns that into a Z angle,
 * adding gravity compensation for either a flat or a lobbed shot. Fire or StopFire messages then
 * go both up and down the hierarchy.
 */
using UnityEngine;
[System.Serializable]
public class ShootAtPlayerAllies : MonoBehaviour {
    
public float rotationSpeed = 5f;
 
public float shootRange = 15f;
 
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

// Shoot arcing lob depending on if target is visible?
public bool optionalLob;

public float currentRotationNegative;

// Compensate the barrel in the end of the cannon
public float barrelCompensationX;
public float barrelCompensationY;
public Vector3 compensatedPosition = Vector3.zero;

public float layerMask;

private bool targetVisible;
   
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
	// FindClosestEnemy can itself return null when there is no Player or Ally in range and no
	// Base, in which case the current target is kept.
	GameObject closest = Time.time >= lastSearch + searchDelay ? FindClosestEnemy() : null;
	if (closest)
    {
		target = closest.transform;
        // DontRequireReceiver lets the message go unhandled without an error.
        SendMessageUpwards("AquireTarget", target, SendMessageOptions.DontRequireReceiver);
    }
    if (!target)
        return;
    
    // This has to run before the lob choice below, because it updates targetVisible. When the ray
    // hits nothing, the previous value is kept.
    CanSeeTarget();
    
    // With optionalLob set, a hidden target gets a lobbed shot and a visible one a flat shot.
    // Without optionalLob, lob keeps its Inspector value.
    if (optionalLob && !targetVisible)
        lob = true;
    
    if (targetVisible && optionalLob)
        lob = false;
    
	RotateTowards(target.transform.position);

    Vector3 distance = target.transform.position - transform.position;
    
	// Because && binds tighter than ||, this fires when the target is in range and is either
	// visible or being lobbed at. For example, at distance 10 with shootRange 15, a hidden target
	// and lob false, StopFire is sent.
	if (distance.magnitude < shootRange && targetVisible || distance.magnitude < shootRange && lob) {
		SendMessageUpwards("Fire", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
    }
    else
    {
		SendMessageUpwards("StopFire", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("StopFire", SendMessageOptions.DontRequireReceiver);
    }
}

public virtual void CanSeeTarget () {
    // Layers 15, 2, 14 and 13 are OR-ed together and then inverted, so the ray hits every layer
    // except these four.
    int layer15Mask = 1 << 15;
    int layer2Mask = 1 << 2;
    int layer14Mask = 1 << 14;
    int layer13Mask = 1 << 13;
    
    int thisLayerMask = layer15Mask | layer2Mask | layer14Mask | layer13Mask;
    
    thisLayerMask = ~thisLayerMask;
    RaycastHit hit;
    
    Vector3 direction =  target.position - transform.position;
    // The ray has unlimited length; the target counts as visible only if it is the first thing the
    // ray hits.
    if (Physics.Raycast (transform.position, direction, out hit, Mathf.Infinity, thisLayerMask))
    {
        if (hit.transform == target)
            targetVisible = true;
        else
            targetVisible = false;
    }
}

public virtual GameObject FindClosestEnemy () {
    GameObject[] gos;
    GameObject closest;
    float distance;
    Vector3 position;
    Vector3 diff;
    float curDistance; 
    
    // The Player wins only when strictly closer than shootRange.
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
                // Comparing squared distances gives the same order as true distances without a
                // square root.
                if (curDistance < distance)
                {
                    closest = go; 
                    distance = curDistance;
                } 
            }
            
            // If the nearest ally is out of range, every ally is, so the Base is used.
            if (Vector3.Distance(closest.transform.position, transform.position) < shootRange)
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
    
    compensatedPosition = transform.localPosition;
    compensatedPosition.x = transform.localPosition.x + barrelCompensationX;
    compensatedPosition.y = transform.localPosition.y + barrelCompensationY;
    
    SendMessage("TargetAquired", 0f, SendMessageOptions.DontRequireReceiver);
        
    Vector3 distanceXZ = position - transform.position;
    
    float eta = Mathf.Sqrt(distanceXZ.magnitude * distanceXZ.magnitude) / projectileSpeed;
    
    if(distanceXZ.magnitude >= 0.1f)
    {
        // Atan2 gives the direct angle in the range -180..180. A target straight to the left (dx
        // -10, dy 0) gives 180.
        targetRotation = Mathf.Atan2(distanceXZ.y, distanceXZ.x) * Mathf.Rad2Deg;
        
        if (ifGravity && lob == false)
        {
            if (targetRotation > 90 || targetRotation < -90)
            {
                // For targets on the left the gravity term is negated. Taking the 7.1 degree
                // example below, 180 becomes 172.9, which still raises the barrel.
                targetRotation += .5f * Mathf.Asin(Physics.gravity.magnitude * -1 * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            else
            {
                // Half of asin(g·d/v²) is the low launch angle from the range equation. With g
                // 9.81, d 10 and v 20, that is asin(0.245) ≈ 14.2°, halved to 7.1°, so 0 becomes
                // 7.1.
                targetRotation += .5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            
            // If g·d/v² exceeds 1, Asin yields NaN. NaN > -360 is false, so the angle resets to 0.
            if (!(targetRotation > -360))
            {
                targetRotation = 0;
            }
        }
            
        if (lob)
        {
            if (targetRotation > 90 || targetRotation < -90)
            {
                // On the left side the asin is negative, so this gives 90 + 7.1 = 97.1, tilting
                // past vertical toward the target.
                targetRotation = 90 - .5f * Mathf.Asin(Physics.gravity.magnitude * -1 * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            else if (targetRotation < 0)
            {
                targetRotation = 90 - .5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            else
            {
                // This gives the steep complementary solution, for example 90 - 7.1 = 82.9.
                targetRotation = 90 - .5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            
            // The projectile has to flip or return when it reaches the peak of its arc and begins falling again or is already falling
            if (targetRotation > 90 || !(targetRotation >= -90))
            {
                // An angle of 97.1 sends Flip and 82.9 sends Return. A NaN angle also sends Flip,
                // because !(NaN >= -90) is true.
                SendMessageUpwards("Flip", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                SendMessageUpwards("Return", SendMessageOptions.DontRequireReceiver);
            }
            if (!(targetRotation > -360))
            {
                targetRotation = 0;
            }
        }
        // Only Z is set; the world X and Y rotation are forced to 0.
        transform.eulerAngles = new Vector3(0, 0, targetRotation);
    }
}
}
