/*
 * Each physics step points this transform's forward axis straight at targetTransform, keeping
 * world up as up; targetTransform must be assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class PointAtTargetCursor : MonoBehaviour
{
	public Transform targetTransform;

	public Vector3 targetPosition;

	public PointAtTargetCursor()
	{
		this.targetPosition = Vector3.zero;
	}

	public virtual void FixedUpdate()
	{
		this.targetPosition = this.targetTransform.position - base.transform.position;
		base.transform.rotation = Quaternion.LookRotation(this.targetPosition);
	}

	public virtual void Main()
	{
	}
}
