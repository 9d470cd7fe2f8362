/*
 * Each frame copies rootObject's DamageReceiver_Simple hitPointPercent into this object's
 * UIProgressBar.
 */
using UnityEngine;

public class DamageReceiver_Simple_HealthBarUpdater : MonoBehaviour
{
	public GameObject rootObject;
	
	public void Update()
	{
		((UIProgressBar)gameObject.GetComponent(typeof(UIProgressBar))).Value = ((DamageReceiver_Simple)rootObject.GetComponent(typeof(DamageReceiver_Simple))).hitPointPercent;
	}
}
