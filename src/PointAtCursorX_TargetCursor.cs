/*
 * Each physics step yaws this object toward an angle set by targetTransform's local x, turning at
 * most turnSpeed degrees per step.
 */
using System;
using UnityEngine;

[Serializable]
public class PointAtCursorX_TargetCursor : MonoBehaviour
{
	public Transform targetTransform;

	public float targetRotation;

	public float turnSpeed;

	public PointAtCursorX_TargetCursor()
	{
		this.turnSpeed = 5f;
	}

	public virtual void FixedUpdate()
	{
		// Local x from 0 to 0.5 maps to 0..180 degrees: 0.25 gives 90, and negative x gives 0.
		this.targetRotation = Mathf.Clamp(this.targetTransform.localPosition.x, 0f, 0.5f) * 360f;
		float newY = base.transform.localEulerAngles.y + Mathf.Clamp(this.targetRotation - base.transform.localEulerAngles.y, -this.turnSpeed, this.turnSpeed);
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		localEulerAngles.y = newY;
		base.transform.localEulerAngles = localEulerAngles;
	}

	public virtual void Main()
	{
	}
}
