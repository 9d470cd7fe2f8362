/*
 * Each frame turns this transform about its local z toward the mouse cursor, projected onto z = 0
 * and shifted by the ChopperCamera's raiseHeight. The aim is then clamped between minRotation and
 * maxRotation. The angle is measured in world space and the parent's z rotation is subtracted, so
 * the object needs a parent, and the tagged main camera needs a ChopperCamera.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PointAtCursor : MonoBehaviour
{
	public float zDistance;

	public Vector3 targetPosition;

	public float xzDistance;

	public float minRotation;

	public float maxRotation;

	public Camera cameraTarget;

	public float cameraRaise;

	public PointAtCursor()
	{
		this.targetPosition = Vector3.zero;
		this.maxRotation = 45f;
	}

	public virtual void Awake()
	{
		if (this.cameraTarget == null && GameObject.FindWithTag("MainCamera"))
		{
			this.cameraTarget = GameObject.FindWithTag("MainCamera").camera;
		}
	}

	public virtual void Update()
	{
		// Read every frame, so the cursor offset follows the camera as it rises.
		this.cameraRaise = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.cameraTarget.GetComponent(typeof(ChopperCamera)), "raiseHeight"));
		Vector3 mousePosition = Input.mousePosition;
		Vector3 cursorPoint = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 0f));
		float depth = cursorPoint.z;
		// The world z from the first projection becomes the depth of the second.
		cursorPoint = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, depth));
		cursorPoint.z = 0f;
		cursorPoint.y = cursorPoint.y - this.cameraRaise * 0.376f + 0.5f;
		this.targetPosition = cursorPoint - base.transform.position;
		this.xzDistance = Mathf.Sqrt(this.targetPosition.x * this.targetPosition.x + this.targetPosition.z * this.targetPosition.z);
		// Atan2 gives degrees counter-clockwise from +x: a cursor up and to the left gives 135,
		// minus the parent's z, and with the default limits that clamps to 45.
		float angle = Mathf.Atan2(this.targetPosition.y, this.targetPosition.x) * Mathf.Rad2Deg - base.transform.parent.eulerAngles.z;
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		localEulerAngles.z = angle;
		base.transform.localEulerAngles = localEulerAngles;
		// Euler z reads back in 0..360, so it is taken back to -180..180 first: a -10 degree aim
		// reads 350 and clamps as -10.
		float clampedAngle = Mathf.Clamp(Mathf.DeltaAngle(0f, base.transform.localEulerAngles.z), this.minRotation, this.maxRotation);
		localEulerAngles = base.transform.localEulerAngles;
		localEulerAngles.z = clampedAngle;
		base.transform.localEulerAngles = localEulerAngles;
	}

	public virtual void Main()
	{
	}
}
