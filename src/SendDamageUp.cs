using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
public class SendDamageUp : MonoBehaviour
{
	/// <summary>
	/// Lets a child collider pass damage to the ApplyDamage receivers on its parents.
	/// </summary>
	public virtual void ApplyDamage(float damage)
	{
		transform.parent.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	}
}
