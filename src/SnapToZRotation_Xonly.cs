/*
 * Each frame zeroes the x component of this object's rotation quaternion and writes it back.
 */
using System;
using UnityEngine;

[Serializable]
public class SnapToZRotation_Xonly : MonoBehaviour
{
	public void Update()
	{
		Quaternion rotation = transform.rotation;
		rotation.x = 0;
		transform.rotation = rotation;
	}
	
	public void Main()
	{
		return;
	}

}
