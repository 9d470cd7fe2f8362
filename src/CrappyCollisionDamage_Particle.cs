/*
 * Broadcasts ApplyDamage with the fixed amount to the object passed to OnParticleCollision and all
 * its children, skipping objects that have no receiver.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class CrappyCollisionDamage_Particle : MonoBehaviour
{
	public int damage;
	
	public CrappyCollisionDamage_Particle ()
	{
		damage = 10;
	}
	
	public virtual void OnParticleCollision (GameObject col)
	{
		col.BroadcastMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Main ()
	{
	}
}
