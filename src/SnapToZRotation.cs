/*
 * Each frame zeroes the rotation quaternion's x component and then its y component, writing the
 * rotation back after each step.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SnapToZRotation : MonoBehaviour
{
	public void Update()
	{
		Quaternion rotation = transform.rotation;
		rotation.x = 0;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.y = 0;
		transform.rotation = rotation;
	}
	
	public void Main()
	{
		return;
		
	}

}
