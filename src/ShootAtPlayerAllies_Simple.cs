using System;
using UnityEngine;

/// <summary>
/// Turret behaviour. Every searchDelay seconds it picks a target, turns its z rotation to face it,
/// and sends Fire or StopFire up and down the hierarchy.
/// </summary>
[Serializable]
public class ShootAtPlayerAllies_Simple : MonoBehaviour
{
	public float rotationSpeed = 5.0f;
	public float shootRange = 15.0f;
	public float shootAngle = 4.0f;
	public float delayShootTime = 0.35f;
	public float targetRotation = 0.0f;
	public Transform target;
	
	//player targeting search
	public float searchTimeOut = 0.3f;
	public float searchDelay = 0.5f;
	public float projectileSpeed = 20.0f;
	public bool ifGravity = true;
	public bool lob = false;
	
	public float currentRotationNegative;
	public float barrelCompensationX;
	public float barrelCompensationY;
	public Vector3 compensatedPosition = Vector3.zero;
	
	//local vars
	float lastSearch = -10;
	float lastShot = -10;
	
	
	public void Start()
	{
		if (target==null)
			if(GameObject.FindWithTag("Base"))
			{
				target = GameObject.FindWithTag("Base").transform;
			}
	}
	
	public void Update()
	{
		//periodically search for targets and aim for them
		GameObject closest = Time.time >= lastSearch + searchDelay ? FindClosestEnemy() : null;
		if (closest)
		{
			// FindClosestEnemy returns null when there is no Base tag; the target is then kept.
			// lastSearch is never updated, so after the first frame this search runs every frame.
			target = closest.transform;
		
			// Both directions are sent so that parents and children can react to the new target.
			// DontRequireReceiver keeps objects without the method from raising errors.
			SendMessageUpwards("AquireTarget", target, SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("AquireTarget", target, SendMessageOptions.DontRequireReceiver);
			
		}
		
		// With no target found yet, or the last one gone, there is nothing to aim at.
		if (!target)
			return;
		RotateTowards(target.transform.position);
		
		Vector3 distance = target.transform.position - transform.position;
		
		//dist is close enough, and if player is visible on raycast, then shoot
		if (distance.magnitude < shootRange && CanSeeTarget())
		{
			// Fire goes to both parents and children. Listeners see one call from each direction
			// on the same frame.
			SendMessageUpwards("Fire", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
		}
		else if (distance.magnitude < shootRange && lob)
		{
			SendMessageUpwards("Fire", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessageUpwards("StopFire", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("StopFire", SendMessageOptions.DontRequireReceiver);
		}

		// The Base is fired at whenever it is in range, without a line-of-sight check. In that
		// case a second Fire can follow the first on the same frame.
		if (target.tag == "Base")
		{
			if (distance.magnitude < shootRange)
			{
				SendMessageUpwards("Fire", SendMessageOptions.DontRequireReceiver);
				BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Returns true only when the first collider on the line belongs to the target's own transform.
	/// A hit on one of the target's child colliders counts as blocked.
	/// </summary>
	public bool CanSeeTarget() 
	{
		if (Vector3.Distance(transform.position, target.position) > shootRange) 
		{
			return false;
		}
	       
		RaycastHit hit;
		return(Physics.Linecast(transform.position, target.position, out hit) && hit.transform == target);
	}
	
	/// <summary>
	/// The priority is Player in range, then the nearest Ally in range, then the Base. The Base is
	/// returned whatever its distance, and may be null.
	/// </summary>
	public GameObject FindClosestEnemy()
	{
		GameObject[] allObjects;
		GameObject closest;	
		float distance = Mathf.Infinity;
		Vector3 position = transform.position;
		
		if (GameObject.FindWithTag("Player"))
			if (Vector3.Distance(GameObject.FindWithTag("Player").transform.position, transform.position) < shootRange)
				return GameObject.FindWithTag("Player");
		
		//Player not avaliable
		allObjects = null;
		
		//check for allies
		if (GameObject.FindGameObjectsWithTag("Ally")==null)
			return GameObject.FindWithTag("Base");
		
		allObjects = GameObject.FindGameObjectsWithTag("Ally");
		closest = null;
       
		//find the closest one with sqrMagnitude
       	foreach (GameObject obj in allObjects)
       	{
           	Vector3 diff = obj.transform.position - position;
           	// Squared distance keeps the ordering the same and avoids a square root. For example,
           	// 3 squared is 9, which is less than 4 squared, 16.
           	float curDistance = diff.sqrMagnitude;
           	
           	if (curDistance < distance)
           	{
               closest = obj;
               distance = curDistance;
           	}
       	}
       	
       
       	
       	//make sure its close enough...otherwise its the base
       	if (closest != null && Vector3.Distance(closest.transform.position, transform.position) < shootRange)
       	{
       		return closest;
       	}
       	
       		return GameObject.FindWithTag("Base");
	}
	
	public void Shoot()
	{
		SendMessage("Fire");		
	}
	
	public void RotateTowards(Vector3 position)
	{
		Vector3 offset = position - transform.position;
		// The square root of magnitude squared is just magnitude, so this equals distance /
		// projectileSpeed. For example, 10 / 20 is 0.5 s. The value is never used.
		float timeToTarget = Mathf.Sqrt(offset.magnitude * offset.magnitude) / projectileSpeed;
		
		// Below 0.1 units the direction is too short for a stable angle, so the current rotation
		// is kept.
		if (offset.magnitude < 0.1f) {
			return;
		}
		
		//attempt to just set rotation because i'm lazy
		targetRotation = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
		
		Vector3 angles = transform.eulerAngles;
		angles.z = targetRotation;
		transform.eulerAngles = angles;
	}
	
	public void Main () {}
}
