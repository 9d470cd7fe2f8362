/*
 * Each frame copies the hitPointPercent of the Turret_Health on rootObject into this object's
 * UIProgressBar Value.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Turret_Health_Bar : MonoBehaviour
{
	public GameObject rootObject;

	public virtual void Update()
	{
		UnityEngine.Object progressBar = gameObject.GetComponent(typeof(UIProgressBar));
		object hitPointPercent = UnityRuntimeServices.GetProperty(rootObject.GetComponent(typeof(Turret_Health)), "hitPointPercent");
		RuntimeServices.SetProperty(progressBar, "Value", hitPointPercent);
	}
}
