/*
 * Turns this object about its z axis from the Artillery input axis, and keeps a fire flag that
 * UpdateFire flips.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class ArtilleryRotatorScript : MonoBehaviour
{
	public float rotateSpeed;
	
	public bool fire;
	
	public UnityScript.Lang.Array artilleryTurrets;
	
	public ArtilleryRotatorScript ()
	{
		rotateSpeed = 0.7f;
		artilleryTurrets = new UnityScript.Lang.Array();
	}
	
	public virtual void Update ()
	{
		// Adds axis input times rotateSpeed degrees each frame; with the default 0.7 and full
		// input of 1, z advances 0.7 degrees per frame.
		float newZ = transform.eulerAngles.z + Input.GetAxis("Artillery") * rotateSpeed;
		Vector3 angles = transform.eulerAngles;
		angles.z = newZ;
		transform.eulerAngles = angles;
	}
	
	public virtual void UpdateFire ()
	{
		if (fire) {
			fire = false;
		} else {
			fire = true;
		}
	}
	
	public virtual void Main ()
	{
	}
}
