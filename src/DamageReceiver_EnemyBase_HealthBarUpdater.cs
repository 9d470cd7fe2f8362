/*
 * Each frame copies rootObject's DamageReceiver_EnemyBase hitPointPercent into this object's
 * UIProgressBar.
 */
using UnityEngine;

public class DamageReceiver_EnemyBase_HealthBarUpdater : MonoBehaviour
{
	public GameObject rootObject;
	
	public void Update()
	{
		((UIProgressBar)gameObject.GetComponent(typeof(UIProgressBar))).Value = ((DamageReceiver_EnemyBase)rootObject.GetComponent(typeof(DamageReceiver_EnemyBase))).hitPointPercent;
	}
}
