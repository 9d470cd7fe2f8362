/*
 * Steers a missile in the XY plane toward a target chosen once in Awake and drives it with forces.
 * Update turns the z angle toward the target with SmoothDampAngle. FixedUpdate turns that heading
 * into thrust, brakes each axis moving faster than maxSpeed, adds a downward force and keeps
 * rotation about z only. FindClosestEnemy picks the Player if within shootRange, then the nearest
 * Ally within shootRange, otherwise a Base-tagged object.
 */
using UnityEngine;

public class EnemyMissileScript : MonoBehaviour
{	
	public Transform closestTarget;
	public Transform leadingPoint;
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
	public float smooth = 2.0f;
	public float shootRange = 20.0f; //range before we seek target
	
	public virtual void Awake ()
	{
		GameObject closest = FindClosestEnemy();
		if (closest)
			closestTarget = closest.transform;
	}
	
	public virtual void Update()
	{
		if( closestTarget ) {
			Vector3 targetVector = closestTarget.transform.position - leadingPoint.transform.position;
			// Heading angle in degrees; Rad2Deg converts radians to degrees.
			targetRotation.z = Mathf.Atan2( targetVector.y, targetVector.x ) * Mathf.Rad2Deg;
		}
		else {
			// With no target, the wanted angle is the current one, so the missile keeps its
			// heading.
			targetRotation.z = transform.eulerAngles.z;
		}
			
		// turnSpeed is passed by ref, so SmoothDampAngle overwrites it each frame with the current
		// angular velocity; the inspector value only sets the starting velocity.
		float newZ = Mathf.SmoothDampAngle( transform.eulerAngles.z, targetRotation.z, ref turnSpeed, smooth );
		Vector3 newRotation = transform.eulerAngles;
		newRotation.z = newZ;
		transform.eulerAngles = newRotation;
	}

	public virtual void FixedUpdate () 
	{
		targetVelocity = new Vector3(0,0,0);
		// Dividing degrees by Rad2Deg gives radians; e.g. z = 90 gives thrust (0, missileForce),
		// and z = 0 gives (missileForce, 0).
		targetVelocity.y = missileForce * Mathf.Sin( transform.eulerAngles.z/Mathf.Rad2Deg );
		targetVelocity.x = missileForce * Mathf.Cos( transform.eulerAngles.z/Mathf.Rad2Deg );
		
		velocity = rigidbody.velocity;
		// Overspeed on each axis is scaled by mass and clamped so only speed above maxSpeed
		// counts, then signed by the direction of travel; e.g. vx 50 with maxSpeed 45 gives 250
		// times mass, which is then subtracted to brake.
		forceOver.x = ( Mathf.Sqrt(velocity.x*velocity.x) - maxSpeed ) / 0.02f * rigidbody.mass;
		forceOver.x = Mathf.Clamp( forceOver.x, 0, 1000000 );
		forceOver.x *= Mathf.Clamp( velocity.x, -1, 1 );
		
		forceOver.y = ( Mathf.Sqrt(velocity.y*velocity.y) - maxSpeed ) / 0.02f * rigidbody.mass;
		forceOver.y = Mathf.Clamp( forceOver.y, 0, 1000000 );
		forceOver.y *= Mathf.Clamp( velocity.y, -1, 1 );
		
		forceAdded = targetVelocity;
		forceAdded.x -= forceOver.x;
		// Gravity is applied as mass times gravity, so the downward acceleration is the same for
		// any mass.
		forceAdded.y += -gravity*rigidbody.mass - forceOver.y;
		forceAdded.z = 0;
		
		Quaternion newRot = transform.rotation;
		// Zeroing the quaternion's x and y parts removes rotation about those axes, so only
		// rotation about z is left.
		newRot.x = 0;
		transform.rotation = newRot;
		newRot = transform.rotation;
		newRot.y = 0;
		transform.rotation = newRot;
		rigidbody.AddForce( forceAdded );
	}
	
	public virtual GameObject FindClosestEnemy ()
	{
		// The player is chosen only inside shootRange; otherwise allies and then the base are
		// tried.
		if( GameObject.FindWithTag("Player") 
			&& Vector3.Distance( GameObject.FindWithTag("Player").transform.position, transform.position) < shootRange  ) 
		{
			return GameObject.FindWithTag("Player");
		}
		else
		{
			GameObject[] gos; 
			gos = null;
			if( GameObject.FindGameObjectsWithTag("Ally") == null ) 
			{
				return GameObject.FindWithTag("Base");
			}	
			else 
			{
				gos = GameObject.FindGameObjectsWithTag("Ally"); 
				GameObject closest; 
				closest = null; 
				float distance = Mathf.Infinity; 
				Vector3 position = transform.position; 
				foreach (GameObject go in gos) 
				{ 
					Vector3 diff = go.transform.position - position; 
					// Squared distances sort the same way as real distances and need no square
					// root.
					float curDistance = diff.sqrMagnitude; 
					if (curDistance < distance) 
					{ 
						closest = go; 
						distance = curDistance; 
					} 
				} 
				
				// If there is no ally, or the nearest is outside shootRange, the first Base-tagged
				// object is used; FindWithTag gives null when none exists.
				if(closest == null || Vector3.Distance( closest.transform.position, transform.position) >= shootRange)
					return GameObject.FindWithTag("Base");
				else
					return closest;
			}
		}
	}
}
