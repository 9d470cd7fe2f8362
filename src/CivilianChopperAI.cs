/*
 * Walks a civilian with a character controller toward the Base-tagged object. On entering a
 * Base-tagged trigger, it adds 1 to income and civiliansSaved and subtracts 1 from civilians on
 * the GameLogic's Logic_GUI. It then destroys itself.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class CivilianChopperAI : MonoBehaviour
{
	public Transform goal;
	
	public float speed;
	
	public float jumpSpeed;
	
	public float gravity;
	
	public GameObject logic;
	
	private Vector3 moveDirection;
	
	public CivilianChopperAI ()
	{
		speed = 6f;
		jumpSpeed = 8f;
		gravity = 20f;
		moveDirection = Vector3.zero;
	}
	
	public virtual void Awake ()
	{
		// The goal is looked up once, and a goal assigned in the inspector is kept.
		if ((goal == null) && GameObject.FindWithTag("Base")) {
			goal = GameObject.FindWithTag("Base").transform;
		}
		if (logic == null) {
			logic = GameObject.Find("GameLogic");
		}
	}
	
	public virtual void Update ()
	{
		CharacterController controller = ((CharacterController)(GetComponent(typeof(CharacterController))));
		if (controller.isGrounded == true) {
			// The offset has x negated, each axis is clamped to ±1, and the result is rotated into
			// world space and scaled by speed, giving at most 6 units per second per axis by
			// default.
			moveDirection = transform.position - goal.position;
			moveDirection.x = moveDirection.x * -1;
			moveDirection.x = Mathf.Clamp(moveDirection.x, -1, 1);
			moveDirection.y = Mathf.Clamp(moveDirection.y, -1, 1);
			moveDirection.z = Mathf.Clamp(moveDirection.z, -1, 1);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			if (Input.GetButton("Jump") == true) {
				moveDirection.y = jumpSpeed;
			}
		}
		// Gravity builds while the civilian is airborne, because the direction is only reset on
		// the ground.
		moveDirection.y = moveDirection.y - (gravity * Time.deltaTime);
		controller.Move(moveDirection * Time.deltaTime);
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Base") {
			// The counters are read and written by property name at runtime, so logic must hold a
			// Logic_GUI component.
			RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "income", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "income"), 1));
			RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "civiliansSaved", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "civiliansSaved"), 1));
			// Lowering civilians here offsets the amount that spawners add to that counter.
			RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "civilians", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "civilians"), 1));
			GameObject.Destroy(gameObject);
		}
	}
	
	public virtual void Main ()
	{
	}
}
