/*
 * Follows the Player-tagged object, falls back to the Base-tagged object when no player exists,
 * and switches back as soon as a player appears. Each frame it places x ahead of the target by its
 * horizontal speed and pulls z back further at higher speed. It then matches the target's height
 * and looks at a point offset ahead and below.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class ChopperCamera : MonoBehaviour
{
	public Transform target;
	
	public float maxHeight;
	
	public float distancez;
	
	public float raiseHeight;
	
	private Vector3 targetOffset;
	
	public float distanceToGround;
	
	public ChopperCamera ()
	{
		maxHeight = 10;
		distancez = 5;
		targetOffset = Vector3.zero;
	}
	
	public virtual void Update ()
	{
		if (((GameObject.FindWithTag("Player") == null) || (target == null))) {
			target = GameObject.FindWithTag("Base").transform;
		}
		if ((target.gameObject.tag == "Base" && GameObject.FindWithTag("Player"))) {
			target = GameObject.FindWithTag("Player").transform;
		}
		// Nothing in this script sets distanceToGround; half of it, capped at maxHeight, lowers
		// the look-at point.
		raiseHeight = Mathf.Clamp(distanceToGround * .5f, 0, maxHeight);
		targetOffset = target.position;
		if (target.rigidbody) {
			targetOffset.x = targetOffset.x + Mathf.Clamp(target.rigidbody.velocity.x * .2f, -25, 25);
		}
		targetOffset.y = targetOffset.y - raiseHeight;
		// The lead is 0.2 seconds of x velocity, capped at 25 units; the target needs a rigidbody
		// here.
		float x = target.position.x + Mathf.Clamp(target.rigidbody.velocity.x * .2f, -25, 25);
		Vector3 cameraPosition = new Vector3(x, transform.position.y, transform.position.z);
		transform.position = cameraPosition;
		// Sqrt of the square is the absolute x speed; the extra distance is half of it minus 3,
		// clamped to 0–25, so a speed of 20 adds 7 beyond distancez.
		float z = target.position.z + distancez + Mathf.Clamp(Mathf.Sqrt(target.rigidbody.velocity.x * target.rigidbody.velocity.x) * .5f - 3, 0, 25);
		cameraPosition = new Vector3(transform.position.x, transform.position.y, z);
		transform.position = cameraPosition;
		float y = target.position.y;
		cameraPosition = new Vector3(transform.position.x, y, transform.position.z);
		transform.position = cameraPosition;
		transform.LookAt(targetOffset);
	}
	
	public virtual void Main ()
	{
	}
}
