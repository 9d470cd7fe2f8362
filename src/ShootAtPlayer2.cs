using UnityEngine;
[System.Serializable]
public class ShootAtPlayer2 : MonoBehaviour {

public float rotationSpeed = 5f;
 
public float shootRange = 15f;
public float attackRange = 30f;
 
public float shootAngle = 4f;
 
public float delayShootTime = 0.35f;
 
// Keep a reference to the target
public Transform target;
 
public float searchTimeOut = 0.3f;
 
// How long should the tower wait before searching again
public float searchDelay = 0.5f;
 
// The projectile's speed, used to work out the angle to shoot at the target
public float projectileSpeed = 20f;

private float lastSearch = -10f;

private float lastShot = -10f;

public virtual void Start () {
  // When the scene first starts this script will search for a player and try to focus on it
	if (target == null && GameObject.FindWithTag("Player"))
		target = GameObject.FindWithTag("Player").transform;
}

/////////////////////////////////////////////////
// here we search for a target and then rotate the 
// catapult to aim at that target
public virtual void Update ()
{
	// lastSearch is never updated, so the search runs every frame.
	GameObject closest = Time.time >= lastSearch + searchDelay ? FindClosestEnemy() : null;
	if (closest)
		target = closest.transform;
	if (!target)
		return;
	
	RotateTowards(target.transform.position);

	// Fires on every frame the target is closer than shootRange.
	if ((target.transform.position - transform.position).magnitude < shootRange)
		BroadcastMessage("Fire");
}

public virtual bool CanSeeTarget () {
	if (Vector3.Distance(transform.position, target.position) > attackRange)
		return false;
		
	RaycastHit hit;
	// True only when the first collider on the line belongs to the target itself.
	return (Physics.Linecast (transform.position, target.position, out hit) && hit.transform == target);
}

public virtual GameObject FindClosestEnemy () {
    // Find all game objects with tag Player
    GameObject[] gos;
    // Despite the method's name, this searches objects tagged Player.
    gos = GameObject.FindGameObjectsWithTag("Player");

    GameObject closest = null; 
    float distance = Mathf.Infinity; 
    Vector3 position = transform.position; 
    
    // Iterate through them and find the closest one
    foreach (GameObject go in gos)
    { 
        Vector3 diff = (go.transform.position - position);
        float curDistance = diff.sqrMagnitude; 
        // Strict less-than keeps the first of two equally close objects.
        if (curDistance < distance)
        {
            closest = go; 
            distance = curDistance;
        } 
    }
    return closest; 
}

public virtual void Shoot () {
    BroadcastMessage("Fire");
}

public virtual void RotateTowards (Vector3 position) {
    // With no receiver for SetSpeed, SendMessage logs an error here.
    SendMessage("SetSpeed", 0f, SendMessageOptions.DontRequireReceiver);
    Vector3 distanceXZ = position - transform.position;
    
    // Flight time uses only the horizontal offset, e.g. x = 10 and speed 20 give eta 0.5.
    float eta = Mathf.Sqrt(distanceXZ.x * distanceXZ.x) / projectileSpeed;
    
    if(distanceXZ.magnitude >= 0.1f)
    {
        // Raises the aim point by the gravity drop over eta, so the turret aims above the target.
        distanceXZ.y += eta * eta * Physics.gravity.y * -1 / 2;
        transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(distanceXZ.y, distanceXZ.x) * Mathf.Rad2Deg);
    }
}
}
