/*
 * On Awake, adds totalCivilians to the civilians counter on GameLogic. Then, while a Player stays
 * in its trigger, it spawns one civilian every civilianSpawnTime seconds until its count runs out.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class CivilianSpawner : MonoBehaviour
{
	public int totalCivilians;
	
	public float lastCivilianSpawn;
	
	public float civilianSpawnTime;
	
	public Transform spawnPosition;
	
	public GameObject civilianPrefab;
	
	public GameObject logic;
	
	public CivilianSpawner ()
	{
		totalCivilians = 5;
		civilianSpawnTime = 1f;
	}
	
	public virtual void Awake ()
	{
		if (logic == null) {
			logic = GameObject.Find("GameLogic");
		}
		RuntimeServices.SetProperty(logic.GetComponent(typeof(Logic_GUI)), "civilians", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(logic.GetComponent(typeof(Logic_GUI)), "civilians"), totalCivilians));
	}
	
	public virtual void OnTriggerStay (Collider other)
	{
		// lastCivilianSpawn holds the next allowed spawn time; it starts at 0, so the first spawn
		// can happen at once.
		if ((other.gameObject.tag == "Player" && !(Time.time <= lastCivilianSpawn)) && totalCivilians > 0) {
			UnityEngine.Object.Instantiate(civilianPrefab, spawnPosition.position, spawnPosition.rotation);
			lastCivilianSpawn = Time.time + civilianSpawnTime;
			// The check for a count above zero keeps this subtraction from going below zero.
			totalCivilians = checked(totalCivilians - 1);
		}
	}
	
	public virtual void Main ()
	{
	}
}
