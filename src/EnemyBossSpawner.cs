/*
 * Counts BaseDestroyed messages and creates the boss at this transform once the count reaches
 * numberOfBases.
 */
using UnityEngine;

public class EnemyBossSpawner : MonoBehaviour
{
	public GameObject boss;
	public int numberOfBases = 18;
	public int numberDestroyed;
	
	
	public void BaseDestroyed()
	{
		numberDestroyed++;
		if(numberDestroyed >= numberOfBases)
			SpawnBoss();
	}
	
	public void SpawnBoss()
	{
		Instantiate(boss, transform.position, transform.rotation );
	}
}
