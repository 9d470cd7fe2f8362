/*
 * Creates projectile at this transform every reloadTime seconds. reloadTime shrinks, never below
 * maxSpawnRate, after batches of spawns and whenever ReduceSpawnTime is received.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
	public GameObject projectile;
	public float reloadTime = 8.0f;
	public int spawnedCount;
	public float lastShot;
	
	public int spawnsToUpgrade = 15;
	public float upgradeAmount = 0.1f;
	public int upgradeSpawns;
	public float maxSpawnRate = 1.0f;
	
	public int spawnsToUpgradeIncrease = 5;
	
	public void ReduceSpawnTime()
	{
		reloadTime = Mathf.Clamp(reloadTime-0.1f, maxSpawnRate, Mathf.Infinity);
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if( Time.time > reloadTime + lastShot ) 
		{
			Instantiate(projectile,transform.position,transform.rotation);
			lastShot = Time.time;
			spawnedCount++;
			
			upgradeSpawns++;
			// The counter must go past spawnsToUpgrade, and each upgrade raises it, so upgrades
			// come after 16 spawns, then 21, then 26.
			if( upgradeSpawns > spawnsToUpgrade ) 
			{
				upgradeSpawns = 0;
				spawnsToUpgrade += spawnsToUpgradeIncrease;
				reloadTime = Mathf.Clamp(reloadTime-upgradeAmount, maxSpawnRate, Mathf.Infinity);
			}
		}
	}
}
