/*
 * On any collision, broadcasts ApplyDamage with the fixed damage to the object hit and all its
 * children, invoked late-bound through the runtime; objects without a receiver are skipped.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class CrappyCollisionDamage : MonoBehaviour
{
	public int damage;
	
	public CrappyCollisionDamage ()
	{
		damage = 10;
	}
	
	public virtual void OnCollisionEnter (Collision col)
	{
		UnityRuntimeServices.Invoke(col.gameObject, "BroadcastMessage", new object[] {"ApplyDamage", damage, SendMessageOptions.DontRequireReceiver}, typeof(UnityEngine.MonoBehaviour));
	}
	
	public virtual void Main ()
	{
	}
}
