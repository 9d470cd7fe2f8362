/*
 * Each frame points this transform's forward axis at the mouse cursor, projected and shifted as in
 * PointAtCursor, but with a full look rotation and no clamping. It needs a tagged main camera that
 * carries a ChopperCamera.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PointAtCursor_2 : MonoBehaviour
{
	public float zDistance;

	public Vector3 targetPosition;

	public float xzDistance;

	public float minRotation;

	public float maxRotation;

	public Camera cameraTarget;

	public float cameraRaise;

	public PointAtCursor_2()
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
		this.cameraRaise = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.cameraTarget.GetComponent(typeof(ChopperCamera)), "raiseHeight"));
		Vector3 mousePosition = Input.mousePosition;
		Vector3 cursorPoint = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 0f));
		float depth = cursorPoint.z;
		cursorPoint = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, depth));
		cursorPoint.z = 0f;
		cursorPoint.y = cursorPoint.y - this.cameraRaise * 0.376f + 0.5f;
		this.targetPosition = cursorPoint - base.transform.position;
		// LookRotation keeps world up as the up direction while forward points at the cursor.
		base.transform.rotation = Quaternion.LookRotation(this.targetPosition);
	}

	public virtual void Main()
	{
	}
}
