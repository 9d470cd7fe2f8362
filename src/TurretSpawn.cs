/*
 * Places a turret prefab here when no collider overlaps a small sphere at this position and
 * GameLogic's money covers the price. The price is cost minus the upgrade discount, with a floor
 * of 25.
 */
using UnityEngine;

public class TurretSpawn : MonoBehaviour {
	public GameObject logic;
	public GameObject cubePrefab;
	public float cost = 100.0f;
	public GameObject upgrades;
	public float costUpgrade = 0.0f;
	public float checkRadius = 0.25f;
	public Vector3 checkTransfrom = Vector3.zero;
	// Use this for initialization

	void Awake () {
		if(logic == null){
			logic = GameObject.Find("GameLogic");
		}
		if(upgrades == null){
			upgrades = GameObject.Find("Upgrades");
		}
		checkTransfrom = transform.position;
	}
	
	void SpawnCube () {
		if (!Physics.CheckSphere(transform.position, checkRadius)) {
			costUpgrade = upgrades.GetComponent<Upgrades>().turretCost;
			// E.g. cost 100 with turretCost 90 gives 10, which the clamp raises to 25; the same
			// clamped amount is then deducted.
			if(logic.GetComponent<Logic_GUI>().money >= Mathf.Clamp(cost - costUpgrade, 25, Mathf.Infinity)){
				logic.GetComponent<Logic_GUI>().money -= Mathf.Clamp(cost - costUpgrade, 25, Mathf.Infinity);
				Instantiate(cubePrefab, transform.position, transform.rotation);
			}
		}
	}
}
