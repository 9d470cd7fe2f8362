/*
 * Each frame, copies hitPointPercent from rootObject's DamageReceiver_Boss into this object's
 * UIProgressBar Value, reading the property by name at runtime.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class DamageReceiver_Boss_HealthBarUpdater : MonoBehaviour
{
	public GameObject rootObject;
	
	public DamageReceiver_Boss_HealthBarUpdater ()
	{
	}
	
	public virtual void Update ()
	{
		RuntimeServices.SetProperty(gameObject.GetComponent(typeof(UIProgressBar)), "Value", UnityRuntimeServices.GetProperty(rootObject.GetComponent(typeof(DamageReceiver_Boss)), "hitPointPercent"));
	}
	
	public virtual void Main ()
	{
	}
}
