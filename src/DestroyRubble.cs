using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DestroyRubble : MonoBehaviour
{
	public float maxTime;

	public ParticleEmitter[] particleEmitters;

	public float time;

	public DestroyRubble()
	{
		maxTime = 3;
	}

	public virtual System.Collections.IEnumerator Start()
	{
		// Emission stops after time seconds, and the object is destroyed maxTime seconds later.
		yield return new WaitForSeconds(time);
		for (int i = 0; i < particleEmitters.Length; i++)
		{
			particleEmitters[i].emit = false;
		}
		yield return new WaitForSeconds(maxTime);
		UnityEngine.Object.Destroy(gameObject);
	}
}
