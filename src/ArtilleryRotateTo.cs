/*
 * Copies another transform's world rotation onto this object every frame, so it turns in step with
 * that source.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class ArtilleryRotateTo : MonoBehaviour
{
	public Transform targetRotation;
	
	public virtual void Update ()
	{
		transform.rotation = targetRotation.rotation;
	}
	
	public virtual void Main ()
	{
		// Searches by name only when no target was assigned and the named object exists.
		if ((targetRotation == null) && GameObject.Find("ArtilleryRotator")) {
			targetRotation = GameObject.Find("ArtilleryRotator").transform;
		}
	}
}
