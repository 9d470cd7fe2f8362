/*
 * Passes any damage it receives up to its parent objects as DamageFromChildren, so a parent can
 * collect hits on its children.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class ChildDamage : MonoBehaviour
{
	public ChildDamage ()
	{
	}
	
	public virtual void ApplyDamage (float damage)
	{
		SendMessageUpwards("DamageFromChildren", damage, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Main ()
	{
	}
}
