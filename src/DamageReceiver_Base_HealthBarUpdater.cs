/*
 * Each frame, copies hitPointPercent from rootObject's Base_Health into this object's
 * UIProgressBar Value, so the bar shows health as a fraction between 0 and 1.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class DamageReceiver_Base_HealthBarUpdater : MonoBehaviour
{
	public GameObject rootObject;
	
	public DamageReceiver_Base_HealthBarUpdater ()
	{
	}
	
	public virtual void Update ()
	{
		RuntimeServices.SetProperty(gameObject.GetComponent(typeof(UIProgressBar)), "Value", UnityRuntimeServices.GetProperty(rootObject.GetComponent(typeof(Base_Health)), "hitPointPercent"));
	}
	
	public virtual void Main ()
	{
	}
}
