/*
 * Stores the transform passed to TargetEnemy, and each frame computes the vector from this object
 * toward it; target must be set before Update runs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class BarrelAimFix : MonoBehaviour
{
	public Transform target;
	
	public virtual void TargetEnemy (Transform aquiredTarget)
	{
		target = aquiredTarget;
	}
	
	public virtual void Update ()
	{
		Vector3 directionVector = target.position - transform.position;
	}
	
	public virtual void Main ()
	{
	}
}
