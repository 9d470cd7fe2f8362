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
		// Points away from the target: the vector runs from target to self.
		this.targetPosition = base.transform.position - this.targetTransform.position;
		base.transform.rotation = Quaternion.LookRotation(this.targetPosition);
	}

	public virtual void Main()
	{
	}
}
