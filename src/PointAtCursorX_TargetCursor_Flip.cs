/*
 * Sets this object's local z rotation each frame from targetTransform's local x, with no easing.
 */
using System;
using UnityEngine;

[Serializable]
public class PointAtCursorX_TargetCursor_Flip : MonoBehaviour
{
	public Transform targetTransform;

	public float targetRotation;

	public float turnSpeed;

	public PointAtCursorX_TargetCursor_Flip()
	{
		this.turnSpeed = 5f;
	}

	public virtual void Update()
	{
		// Negative x flips it: -0.5 gives 90, -1 or less gives 180, and any x of 0 or more gives
		// 0.
		this.targetRotation = Mathf.Clamp(-this.targetTransform.localPosition.x, 0f, 1f) * 180f;
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		localEulerAngles.z = this.targetRotation;
		base.transform.localEulerAngles = localEulerAngles;
	}

	public virtual void Main()
	{
	}
}
