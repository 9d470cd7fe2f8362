/*
 * Moves a civilian with a character controller toward the Player-tagged object when it is within
 * searchRadius; otherwise the goal is the civilian itself, which gives no horizontal push. The
 * goal is re-checked every checkForNewTargetPeriod seconds and broadcast as AquireTarget. On
 * touching the player, it sends AddCivilian to the player and destroys itself.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class CivilianAI : MonoBehaviour
{
	public Transform goal;
	
	public float speed;
	
	public float jumpSpeed;
	
	public float gravity;
	
	public float checkForNewTargetPeriod;
	
	public float lastSearch;
	
	public float searchRadius;
	
	private Vector3 moveDirection;
	
	public CivilianAI ()
	{
		speed = 6f;
		jumpSpeed = 8f;
		gravity = 20f;
		checkForNewTargetPeriod = 1.5f;
		searchRadius = 15f;
		moveDirection = Vector3.zero;
	}
	
	public virtual void Awake ()
	{
		FindPlayerTarget();
		BroadcastMessage("AquireTarget", goal, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Update ()
	{
		if (!(Time.time <= lastSearch + checkForNewTargetPeriod)) {
			FindPlayerTarget();
			lastSearch = Time.time;
			BroadcastMessage("AquireTarget", goal, SendMessageOptions.DontRequireReceiver);
		}
		CharacterController controller = ((CharacterController)(GetComponent(typeof(CharacterController))));
		// Direction is recomputed only on the ground; in the air the previous velocity carries
		// over while gravity accumulates.
		if (controller.isGrounded == true) {
			// Only x is negated, then each axis is clamped to ±1 and rotated into world space; for
			// example, a goal 10 units to the right gives x = 1, which becomes 6 units per second
			// at the default speed.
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
		// Gravity is subtracted every frame, so downward speed grows until the controller reports
		// grounded.
		moveDirection.y = moveDirection.y - (gravity * Time.deltaTime);
		controller.Move(moveDirection * Time.deltaTime);
	}
	
	public virtual void FindPlayerTarget ()
	{
		// The distance test is strict, so a player exactly searchRadius away is not chosen.
		if (GameObject.FindWithTag("Player") && !(Vector3.Distance(GameObject.FindWithTag("Player").transform.position, transform.position) >= searchRadius)) {
			goal = GameObject.FindWithTag("Player").transform;
		} else {
			goal = transform;
		}
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Player") {
			col.gameObject.BroadcastMessage("AddCivilian", SendMessageOptions.DontRequireReceiver);
			GameObject.Destroy(gameObject);
		}
	}
	
	public virtual void Main ()
	{
	}
}
