using UnityEngine;
[System.Serializable]
public class ShootAtPlayerAllies_Boss : MonoBehaviour {
    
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

public float barrelCompensationX;
public float barrelCompensationY;
public Vector3 compensatedPosition = Vector3.zero;

public float layerMask;

public Transform shotPoint;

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
	// lastSearch is never updated, so the target is chosen again every frame.
	GameObject closest = Time.time >= lastSearch + searchDelay ? FindClosestEnemy() : null;
	if (closest)
    {
		target = closest.transform;
        SendMessageUpwards("AquireTarget", target, SendMessageOptions.DontRequireReceiver);
    }
    if (!target)
        return;
    
    // targetVisible is never set in this class, so it stays false and optionalLob forces lob on.
    if (optionalLob && !targetVisible)
        lob = true;
    
    if (targetVisible && optionalLob)
        lob = false;
    
	RotateTowards(target.transform.position);

    // Range is measured from shotPoint rather than from the turret's pivot.
    Vector3 distance = target.transform.position - shotPoint.position;
    
	// Fires in range whatever the visibility; out of range tells children to stop.
	if (distance.magnitude < shootRange) {
		SendMessageUpwards("Fire", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
    }
    else
    {
		SendMessageUpwards("StopFire", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("StopFire", SendMessageOptions.DontRequireReceiver);
    }
}

public virtual GameObject FindClosestEnemy () {
    GameObject[] gos;
    GameObject closest;
    float distance;
    Vector3 position;
    Vector3 diff;
    float curDistance; 
    
    gos = null;
    // No allies falls back to the Base, which may be null if none is tagged Base.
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
            // Strict less-than keeps the first of two equally close allies.
            if (curDistance < distance)
            {
                closest = go; 
                distance = curDistance;
            } 
        }
            
        // The closest ally counts only inside shootRange, measured from the turret; otherwise the
        // Base.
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
public virtual void Shoot () {
    SendMessage("Fire");
}

public virtual void RotateTowards (Vector3 position) {
        
    SendMessage("TargetAquired", 0f, SendMessageOptions.DontRequireReceiver);
        
    // Aim offset starts at shotPoint, so the barrel tip, not the pivot, points at the target.
    Vector3 distanceXZ = position - shotPoint.position;
    
    float eta = Mathf.Sqrt(distanceXZ.magnitude * distanceXZ.magnitude) / projectileSpeed;
    
    if(distanceXZ.magnitude >= 0.1f)
    {
        targetRotation = Mathf.Atan2(distanceXZ.y, distanceXZ.x) * Mathf.Rad2Deg;
        
        if (ifGravity && lob == false)
        {
            if (targetRotation > 90 || targetRotation < -90)
            {
                // Behind on X, the gravity correction is negated so the barrel lifts toward the
                // far side.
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
            
        if (lob)
        {
            if (targetRotation > 90 || targetRotation < -90)
            {
                // Lobbed shot takes the steep solution, 90 minus the flat correction.
                targetRotation = 90 - .5f * Mathf.Asin(Physics.gravity.magnitude * -1 * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            else if (targetRotation < 0)
            {
                targetRotation = 90 - .5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            else
            {
                targetRotation = 90 - .5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(distanceXZ.x * distanceXZ.x + distanceXZ.y * distanceXZ.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
            }
            
            // The projectile has to flip or return when it reaches the peak of its arc and begins falling again or is already falling
            if (targetRotation > 90 || !(targetRotation >= -90))
            {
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
        transform.eulerAngles = new Vector3(0, 0, targetRotation);
    }
}
}
