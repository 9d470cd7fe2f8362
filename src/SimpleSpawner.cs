/*
 * Spawns a copy of projectile at this object's position and rotation every reloadTime seconds
 * while ammoCount is above zero. Each spawn is counted in spawnedCount.
 */
using System;
using UnityEngine;

[Serializable]
//Spawns a projectile with and initial velocity of nothing
public class SimpleSpawner : MonoBehaviour
{
	public GameObject projectile;
	public float initialSpeed = 1;
	public float reloadTime = 0.5f;
	public int ammoCount = 20;
	public int spawnedCount;
	
	float lastShot = -10;
	
	public void Update()
	{
		// lastShot starts at -10, so the first spawn happens on the first frame.
		if (Time.time <= reloadTime + lastShot || ammoCount <= 0)
			return;
		
		Instantiate (projectile, transform.position, transform.rotation);
		lastShot = Time.time;
		spawnedCount++;
	}
	
	public void Main () {}
	
}
