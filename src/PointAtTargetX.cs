/*
 * Yaws this object toward 0 or 180 degrees, plus rotOffset, depending on which side of it the
 * target lies, turning at most turnSpeed degrees a frame. The target defaults to the object tagged
 * Base and can be replaced through AquireTarget.
 */
using System;
using UnityEngine;

[Serializable]
public class PointAtTargetX : MonoBehaviour
{
	public float zDistance;

	public float targetRotation;

	public float turnSpeed;

	public Transform target;

	public float rotOffset;

	public PointAtTargetX()
	{
		this.turnSpeed = 5f;
	}

	public virtual void Awake()
	{
		if (this.target == null)
		{
			this.target = GameObject.FindWithTag("Base").transform;
		}
	}

	public virtual void AquireTarget(Transform aquiredTarget)
	{
		this.target = aquiredTarget;
	}

	public virtual void Update()
	{
		Vector3 offset;
		if (this.target)
		{
			offset = this.target.position - base.transform.position;
		}
		else
		{
			// Without a target the offset is zero, so the aim settles at 90 plus rotOffset.
			offset = Vector3.zero;
		}
		// As PointAtCursorX: a target to the right turns toward 180.
		this.targetRotation = Mathf.Clamp(offset.x + 0.5f, 0f, 1f) * 180f;
		float newY = base.transform.localEulerAngles.y + Mathf.Clamp(this.targetRotation + this.rotOffset - base.transform.localEulerAngles.y, -this.turnSpeed, this.turnSpeed);
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		localEulerAngles.y = newY;
		base.transform.localEulerAngles = localEulerAngles;
	}

	public virtual void Main()
	{
	}
}
