using UnityEngine;

public class EnemySoldierAI : MonoBehaviour
{
	public Transform goal;
	public Transform shootingTarget;
	public float searchRadius = 15.0f;
	public float speed = 6.0f;
	public float gravity = 20.0f;
	public bool firing;
	
	private Vector3 moveDirection = Vector3.zero;
	public bool stopToShoot = true;
	
	/// <summary>
	/// Awake this instance.
	/// Finds base to go towards at start
	/// </summary>
	void Awake () 
	{
		if( goal==null && GameObject.FindWithTag("Base") ) 
		{
			goal = GameObject.FindWithTag("Base").transform;
		}
	}
	
	public void AquireTarget( Transform aquiredTarget)
	{
		shootingTarget = aquiredTarget;
	}
	
	/// <summary>
	/// Update this instance.
	/// Called once per frame
	/// Moves towards target and faces soldier to it as well
	/// </summary>
	void Update() 
	{
		CharacterController controller = (CharacterController) GetComponent( typeof(CharacterController) );

		if (controller.isGrounded)
		{
			// Stops while firing if stopToShoot is set; firing is cleared at the end of each
			// frame, so Fire must be called every frame to keep the soldier stopped.
			if( firing && stopToShoot )
				moveDirection = Vector3.zero;
			else 
				moveDirection  = goal ? transform.position-goal.position : Vector3.zero;
			
			// The direction is taken from goal to soldier, with x flipped and each axis clamped to
			// one before scaling by speed.
			moveDirection.x *= -1;
			moveDirection.x = Mathf.Clamp(moveDirection.x, -1, 1);
			moveDirection.z = Mathf.Clamp(moveDirection.z, -1, 1);
			moveDirection.y = 0;
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
		}
		
		// Gravity builds up while airborne because moveDirection is only reset when grounded.
		moveDirection.y = moveDirection.y - gravity * Time.deltaTime;
		
		controller.Move(moveDirection * Time.deltaTime);
		
		Vector3 rotation = transform.localEulerAngles;
		// Forces local Y rotation to zero each frame.
		rotation.y = 0;
		transform.localEulerAngles = rotation;
		firing = false;
	}

	public void Fire()
	{
		firing = true;
	}
}
