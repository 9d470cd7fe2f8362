/*
 * While Fire3 is held, broadcasts Fire every frame down this object's hierarchy, skipping objects
 * that have no Fire receiver.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class ArtilleryFireScript : MonoBehaviour
{
	public ArtilleryFireScript ()
	{
	}
	
	public virtual void Update ()
	{
		if (Input.GetButton("Fire3")) {
			BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void Main ()
	{
	}
}
