/*
 * Each frame yaws this object toward 0 degrees when the cursor is left of it and 180 when right,
 * turning at most turnSpeed degrees a frame.
 */
using System;
using UnityEngine;

[Serializable]
public class PointAtCursorX : MonoBehaviour
{
	public float zDistance;

	public float targetRotation;

	public float turnSpeed;

	public PointAtCursorX()
	{
		this.turnSpeed = 5f;
	}

	public virtual void Update()
	{
		Vector3 mousePosition = Input.mousePosition;
		Vector3 cursorPoint = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 0f));
		float depth = cursorPoint.z;
		cursorPoint = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, depth));
		cursorPoint -= base.transform.position;
		// The mapping is linear across one unit: an offset of -0.5 or less gives 0, an offset of 0
		// gives 90, and +0.5 or more gives 180.
		this.targetRotation = Mathf.Clamp(cursorPoint.x + 0.5f, 0f, 1f) * 180f;
		float newY = base.transform.localEulerAngles.y + Mathf.Clamp(this.targetRotation - base.transform.localEulerAngles.y, -this.turnSpeed, this.turnSpeed);
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		localEulerAngles.y = newY;
		base.transform.localEulerAngles = localEulerAngles;
	}

	public virtual void Main()
	{
	}
}
