using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
public class SendDamageUp : MonoBehaviour
{
	/// <summary>
	/// Lets a child collider pass damage to an ApplyDamage receiver on itself or its parents.
	/// </summary>
	public virtual void ApplyDamage(float damage)
	{
		SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	}
}
