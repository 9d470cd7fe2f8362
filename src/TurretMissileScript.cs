/*
 * Steers a rigidbody missile toward the nearest Enemy-tagged object in the XY plane. Update picks
 * a target when none is held, takes the angle from leadingPoint to that target and eases the z
 * rotation toward it. FixedUpdate thrusts along the current heading with missileForce and applies
 * gravity by hand. It also adds braking on any axis whose speed exceeds maxSpeed.
 */
using UnityEngine;

public class TurretMissileScript : MonoBehaviour {
	
	public Transform closestTarget;
	public Transform leadingPoint;
	
	public Vector3 targetRotation = Vector3.zero;
	public Vector3 targetPosition = Vector3.zero;
	public Vector3 targetVelocity = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public Vector3 forceOver = Vector3.zero;
	public Vector3 forceAdded = Vector3.zero;
	
	public float turnSpeed = 4.5f;
	public int missileForce = 85; //adjusts acceleration.
	public int maxSpeed = 45;
	public float gravity = 9.98f;	
	
	public float smooth = 2.0f;
	
	public float seekTime = 1.0f;
	public float lastSeek = 0.0f;
	
	
	void Awake () {
		GameObject closest = FindClosestEnemy();
		if(closest)
			closestTarget = closest.transform;
	}

	void Update () {
		// With lastSeek left at 0, a new search happens only once Time.time reaches seekTime, and
		// only while no target is held.
		if(!closestTarget && !(seekTime > lastSeek + Time.time)){
			GameObject closest = FindClosestEnemy();
			if(closest)
				closestTarget = closest.transform;
		}
		
		if(closestTarget){
			var relative = closestTarget.transform.position - leadingPoint.transform.position;
			targetRotation.z = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;
		} else {
			targetRotation.z = transform.eulerAngles.z;
		}
		Vector3 angles = transform.eulerAngles;
		// turnSpeed is the velocity ref of SmoothDampAngle, so each frame overwrites it with the
		// current angular velocity.
		angles.z = Mathf.SmoothDampAngle(transform.eulerAngles.z, targetRotation.z, ref turnSpeed, smooth);
		transform.eulerAngles = angles;
		 
	}
	
	void FixedUpdate () {
		targetVelocity = new Vector3(0, 0, 0);
		targetVelocity.y = missileForce * Mathf.Sin(transform.eulerAngles.z / Mathf.Rad2Deg);
		targetVelocity.x = missileForce * Mathf.Cos(transform.eulerAngles.z / Mathf.Rad2Deg);
		
		velocity = rigidbody.velocity;
		
		// Speed over maxSpeed, divided by a 0.02 s step and multiplied by mass, is the force that
		// removes the excess in one step; e.g. vx 50 with mass 1 gives (50-45)/0.02 = 250.
		forceOver.x = (Mathf.Sqrt(velocity.x * velocity.x) - maxSpeed)/0.02f*rigidbody.mass;
		forceOver.x = Mathf.Clamp(forceOver.x, 0, 1000000);
		// Multiplying by the clamped velocity gives the sign that opposes motion; above maxSpeed
		// the clamp always yields ±1.
		forceOver.x = forceOver.x * Mathf.Clamp(velocity.x, -1, 1);
		
		forceOver.y = (Mathf.Sqrt(velocity.y * velocity.y) - maxSpeed)/0.02f*rigidbody.mass;
		forceOver.y = Mathf.Clamp(forceOver.y, 0, 1000000);
		forceOver.y = forceOver.y * Mathf.Clamp(velocity.y, -1, 1);
		
		forceAdded = targetVelocity;
		forceAdded.x = forceAdded.x - forceOver.x;
		// Adds a downward force of gravity × mass together with the thrust and the braking.
		forceAdded.y = forceAdded.y + (-gravity * rigidbody.mass) - forceOver.y;
		
		forceAdded.z = 0;
		
		// Clears the quaternion's x and then its y component, writing each back, so only the z and
		// w parts remain.
		Quaternion rotation = transform.rotation;
		rotation.x = 0;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.y = 0;
		transform.rotation = rotation;
		
		rigidbody.AddForce(forceAdded);
	}
	
	/// <summary>
	/// Scans the enemies linearly by squared distance, which avoids square roots. It returns null
	/// when no Enemy exists, and on a tie it keeps the first one found.
	/// </summary>
	public virtual GameObject FindClosestEnemy() {
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject closest = null;
		float distance = Mathf.Infinity;
		Vector3 position = transform.position;
	    for(int i = 0; i < gos.Length; i++)
	    {
	        Vector3 diff = (gos[i].transform.position - position);
	        float curDistance = diff.sqrMagnitude;
	        if (curDistance < distance)
	        {
	            closest = gos[i];
	            distance = curDistance;
	        }
	    }
	    return closest;
	}
	
}
