/*
 * On any collision, broadcasts ApplyDamage with the fixed damage to this object and its children,
 * not to the object that was hit.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class CrappyCollisionDamageOnSelf : MonoBehaviour
{
	public int damage;
	
	public CrappyCollisionDamageOnSelf ()
	{
		damage = 10;
	}
	
	public virtual void OnCollisionEnter (Collision col)
	{
		BroadcastMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Main ()
	{
	}
}
