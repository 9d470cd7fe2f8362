/*
 * Counts the civilians aboard, adds one for each AddCivilian message, and shows the count on
 * CivilianCounter. While touching a HeliPad-tagged collider, it unloads one civilian every
 * civilianSpawnTime seconds.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class CiviliansOnBoard : MonoBehaviour
{
	public int civiliansOnBoard;
	
	public Transform spawnPosition;
	
	public GameObject civilianPrefab;
	
	public float lastCivilianSpawn;
	
	public float civilianSpawnTime;
	
	public SpriteText civilianCounter;
	
	public Quaternion zeroRot;
	
	public CiviliansOnBoard ()
	{
		civilianSpawnTime = 1f;
		zeroRot = new Quaternion(0, 0, 0, 0);
	}
	
	public virtual void Awake ()
	{
		// Requires an object named CivilianCounter with a SpriteText; the text reads like "x 3".
		civilianCounter = ((SpriteText)(GameObject.Find("CivilianCounter").GetComponent(typeof(SpriteText))));
		civilianCounter.Text = RuntimeServices.op_Addition("x ", civiliansOnBoard);
	}
	
	public virtual void AddCivilian ()
	{
		civiliansOnBoard = checked(civiliansOnBoard + 1);
		civilianCounter.Text = RuntimeServices.op_Addition("x ", civiliansOnBoard);
	}
	
	public virtual void OnCollisionStay (Collision col)
	{
		// lastCivilianSpawn is the next allowed time, and the count test stops unloading at zero.
		if (RuntimeServices.EqualityOperator(col.gameObject.tag, "HeliPad") == true && !(Time.time <= lastCivilianSpawn) && civiliansOnBoard > 0) {
			UnityEngine.Object.Instantiate(civilianPrefab, spawnPosition.position, zeroRot);
			lastCivilianSpawn = Time.time + civilianSpawnTime;
			civiliansOnBoard = checked(civiliansOnBoard - 1);
			// The text is refreshed after each change so the display matches the count.
			civilianCounter.Text = RuntimeServices.op_Addition("x ", civiliansOnBoard);
		}
	}
	
	public virtual void Main ()
	{
	}
}
