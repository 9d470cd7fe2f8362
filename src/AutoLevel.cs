/*
 * Measures the height above ground each physics step, and while autoActive is set, drives the
 * body's z angular velocity back toward level, clamped to autoLevelForce. It clears autoActive
 * once the body has been within 2 units of the ground for setupTime after its last impact.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class AutoLevel : MonoBehaviour
{
	public float autoLevelForce;
	
	public float targetRotation;
	
	public bool autoActive;
	
	public float impactTime;
	
	public float setupTime;
	
	public float distanceToGround;
	
	public AutoLevel ()
	{
		autoLevelForce = 2f;
		setupTime = 1f;
	}
	
	public virtual void FixedUpdate ()
	{
		RaycastHit hit;
		hit = default(RaycastHit);
		if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100, 9)) {
			distanceToGround = hit.distance;
		}
		targetRotation = 0;
		// Uses the z component of the rotation quaternion, not an Euler angle; for example, z =
		// 0.01 gives -1.2, which is inside the default clamp of ±2.
		targetRotation = (targetRotation - transform.rotation.z) * 120;
		if (autoActive) {
			float clampedSpin = Mathf.Clamp(targetRotation, -autoLevelForce, autoLevelForce);
			Vector3 angularVelocity = rigidbody.angularVelocity;
			angularVelocity.z = clampedSpin;
			rigidbody.angularVelocity = angularVelocity;
		}
		// While the body is more than 2 units up, impactTime keeps moving forward, so the
		// setupTime wait starts only once it is low.
		if (!(distanceToGround <= 2)) {
			impactTime = Time.time;
		}
		if (!(Time.time <= impactTime + setupTime) && !(distanceToGround >= 2)) {
			autoActive = false;
		}
	}
	
	public virtual void OnCollisionEnter ()
	{
		impactTime = Time.time;
	}
	
	public virtual void Main ()
	{
	}
}
