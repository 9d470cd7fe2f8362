/*
 * On collision, applies damage scaled by this body's squared speed and its mass to both the object
 * hit and this object itself.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class CrappyCollisionDamage_Velocity : MonoBehaviour
{
	public int damage;
	
	public CrappyCollisionDamage_Velocity ()
	{
		damage = 10;
	}
	
	public virtual void OnCollisionEnter (Collision col)
	{
		// The amount is damage × speed² × mass; for example, 10 × 3² × 2 = 180.
		UnityRuntimeServices.Invoke(col.gameObject, "BroadcastMessage", new object[] {"ApplyDamage", (damage * rigidbody.velocity.magnitude * rigidbody.velocity.magnitude) * rigidbody.mass, SendMessageOptions.DontRequireReceiver}, typeof(UnityEngine.MonoBehaviour));
		// The same amount is applied to this object.
		BroadcastMessage("ApplyDamage", (damage * rigidbody.velocity.magnitude * rigidbody.velocity.magnitude) * rigidbody.mass, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Main ()
	{
	}
}
