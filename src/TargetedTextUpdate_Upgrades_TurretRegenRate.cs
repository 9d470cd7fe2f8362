using UnityEngine;

public class TargetedTextUpdate_Upgrades_TurretRegenRate : MonoBehaviour {

	public GameObject upgrades;
	// Use this for initialization
	void Awake () {
		if(upgrades == null){
			upgrades = GameObject.Find("Upgrades");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilt every frame so the label follows purchases; shows the next level, so stored
		// level 0 reads "Lvl1".
		gameObject.GetComponent<SpriteText>().Text = "$" + upgrades.GetComponent<Upgrades>().turretRegenRateCost + " Lvl" + (upgrades.GetComponent<Upgrades>().turretRegenRateLevel+1);
	}
}
