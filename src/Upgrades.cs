/*
 * Keeps the price, purchase count and resulting stat value for each upgradeable property of the
 * player, missiles, flight, turrets, the home base and a factory, and sells them against the money
 * held by a Logic_GUI component on the logic object. Awake fills in any scene references left
 * unassigned, by name or tag. Each stat purchase checks and deducts money, raises the level, grows
 * the price, recomputes the stat as level times step, then calls UpdateUpgrades. UpdateUpgrades
 * broadcasts an UpdateUpgrades message through the player, repair pad and base hierarchies so
 * their components can reread these public fields. Buying the factory instead spawns its prefab at
 * the base.
 */
using System;
using UnityEngine;

[Serializable]
public class Upgrades:MonoBehaviour
{
	/// <summary>
	/// Each upgrade uses four fields: the current stat value, the price of the next purchase
	/// (Cost), how many purchases were made (Level) and the stat gained per level (Amount). Every
	/// stat purchase method sets the stat to Level * Amount.
	/// </summary>
	public float playerCannonDamage;

	public float playerCannonDamageCost;

	public float playerCannonDamageLevel;

	public float playerCannonDamageAmount;

	public float playerCannonSpread;

	public float playerCannonSpreadCost;

	public float playerCannonSpreadLevel;

	public float playerCannonSpreadAmount;

	public float playerCannonFireRate;

	public float playerCannonFireRateCost;

	public float playerCannonFireRateLevel;

	public float playerCannonFireRateAmount;

	public float playerMaxHealth;

	public float playerArmorRating;

	public float playerRegenRate;

	public float playerMaxHealthCost;

	public float playerArmorRatingCost;

	public float playerRegenRateCost;

	public float playerMaxHealthLevel;

	public float playerArmorRatingLevel;

	public float playerRegenRateLevel;

	public float playerMaxHealthAmount;

	public float playerArmorRatingAmount;

	public float playerRegenRateAmount;

	public float playerMissileDamage;

	public float playerMissileClipCapacity;

	public float playerMissileReloadRate;

	public float playerMissileGuidance;

	public float playerMissileDamageCost;

	public float playerMissileClipCapacityCost;

	public float playerMissileReloadRateCost;

	public float playerMissileGuidanceCost;

	public float playerMissileDamageLevel;

	public float playerMissileClipCapacityLevel;

	public float playerMissileReloadRateLevel;

	public float playerMissileGuidanceLevel;

	public float playerMissileDamageAmount;

	public float playerMissileClipCapacityAmount;

	public float playerMissileReloadRateAmount;

	public float playerMissileGuidanceAmount;

	public float playerTurningSpeed;

	public float playerTorque;

	/// <summary>
	/// playerEZFlight starts true and ToggleEZFly flips it at no charge, while player3DFlight is
	/// bought once through Player3Dflight.
	/// </summary>
	public bool playerEZFlight;

	public bool player3DFlight;

	public float playerTurningSpeedCost;

	public float playerTorqueCost;

	public float player3DFlightCost;

	public float playerTurningSpeedLevel;

	public float playerTorqueLevel;

	public float playerTurningSpeedAmount;

	public float playerTorqueAmount;

	public float turretMaxHealth;

	public float turretDamage;

	public float turretCost;

	public float turretFireRate;

	public float turretFireRange;

	public float turretRegenRate;

	public float turretMaxHealthCost;

	public float turretDamageCost;

	public float turretCostCost;

	public float turretFireRateCost;

	public float turretFireRangeCost;

	public float turretRegenRateCost;

	public float turretMaxHealthLevel;

	public float turretDamageLevel;

	public float turretCostLevel;

	public float turretFireRateLevel;

	public float turretFireRangeLevel;

	public float turretRegenRateLevel;

	public float turretMaxHealthAmount;

	public float turretDamageAmount;

	public float turretCostAmount;

	public float turretFireRateAmount;

	public float turretFireRangeAmount;

	public float turretRegenRateAmount;

	public float baseHealth;

	public float baseArmor;

	public float baseRepairRate;

	public float baseHealthCost;

	public float baseArmorCost;

	public float baseRepairRateCost;

	public float baseHealthLevel;

	public float baseArmorLevel;

	public float baseRepairRateLevel;

	public float baseHealthAmount;

	public float baseArmorAmount;

	public float baseRepairRateAmount;

	/// <summary>
	/// Set once the factory is bought, and Factory refuses further purchases while it is true.
	/// </summary>
	public bool factory;

	public float factoryManufactureSpeed;

	public float factoryPileSize;

	public int factoryCost;

	public float factoryManufactureSpeedCost;

	public float factoryPileSizeCost;

	public float factoryManufactureSpeedLevel;

	public float factoryPileSizeLevel;

	public float factoryManufactureSpeedAmount;

	public float factoryPileSizeAmount;

	/// <summary>
	/// Must carry a Logic_GUI component, because every purchase dereferences
	/// GetComponent&lt;Logic_GUI&gt;() without a check.
	/// </summary>
	public GameObject logic;

	public float money;

	/// <summary>
	/// The player, repairPad and base objects receive the UpdateUpgrades broadcast, and base is
	/// also where the factory spawns.
	/// </summary>
	public GameObject player;

	public GameObject repairPad;

	public GameObject @base;

	public GameObject factoryPrefab;

	/// <summary>
	/// Sets starting prices, plus the per-level step for cannon damage, spread and fire rate only.
	/// Every other Amount field starts at 0, so its stat stays 0 after purchases unless a
	/// serialized Inspector value supplies a step. Serialized values also replace any of these
	/// defaults.
	/// </summary>
	public Upgrades()
	{
		playerCannonDamageCost = 500f;
		playerCannonDamageAmount = 2f;
		playerCannonSpreadCost = 100f;
		playerCannonSpreadAmount = 0.25f;
		playerCannonFireRateCost = 150f;
		playerCannonFireRateAmount = 1f;
		playerMaxHealthCost = 50f;
		playerArmorRatingCost = 350f;
		playerRegenRateCost = 450f;
		playerMissileDamageCost = 500f;
		playerMissileClipCapacityCost = 350f;
		playerMissileReloadRateCost = 500f;
		playerMissileGuidanceCost = 400f;
		playerEZFlight = true;
		playerTurningSpeedCost = 100f;
		playerTorqueCost = 250f;
		player3DFlightCost = 1000f;
		turretMaxHealthCost = 450f;
		turretDamageCost = 500f;
		turretCostCost = 350f;
		turretFireRateCost = 450f;
		turretFireRangeCost = 450f;
		turretRegenRateCost = 550f;
		baseHealthCost = 150f;
		baseArmorCost = 500f;
		baseRepairRateCost = 250f;
		factoryCost = 1500;
		factoryManufactureSpeedCost = 500f;
		factoryPileSizeCost = 250f;
	}

	/// <summary>
	/// Looks up each reference only when the Inspector left it empty. A failed lookup leaves it
	/// null, and UpdateUpgrades then needs repairPad and base to be non-null.
	/// </summary>
	public virtual void Awake()
	{
		if (logic == null)
		{
			logic = GameObject.Find("GameLogic");
		}
		if (player == null)
		{
			player = GameObject.FindWithTag("Player");
		}
		if (repairPad == null)
		{
			repairPad = GameObject.Find("RepairPad");
		}
		if (@base == null)
		{
			@base = GameObject.Find("HomeBase");
		}
	}

	/// <summary>
	/// The broadcast lets receivers pick up the new flag right away.
	/// </summary>
	public virtual void ToggleEZFly()
	{
		if (playerEZFlight)
		{
			playerEZFlight = false;
		}
		else
		{
			playerEZFlight = true;
		}
		UpdateUpgrades();
	}

	public virtual void PlayerCannonDamage()
	{
		// Money must exceed the price, so having exactly the price is not enough, and nothing
		// changes when the check fails.
		if (logic.GetComponent<Logic_GUI>().money > playerCannonDamageCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerCannonDamageCost;
			playerCannonDamageLevel++;
			// Level is incremented first, so the divisor is at least 1. Adding price / level makes
			// the price grow linearly, as starting price * (level + 1): 500 becomes 1000 at level
			// 1, 1500 at level 2 (1000 + 1000/2) and 2000 at level 3.
			playerCannonDamageCost += playerCannonDamageCost / playerCannonDamageLevel;
			// Recomputed from the level rather than added to. With Amount 2, level 3 gives damage
			// 6.
			playerCannonDamage = playerCannonDamageLevel * playerCannonDamageAmount;
			// Notifies the player, repair pad and base so they read the new values.
			UpdateUpgrades();
		}
	}

	public virtual void PlayerCannonSpread()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerCannonSpreadCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerCannonSpreadCost;
			playerCannonSpreadLevel++;
			playerCannonSpreadCost += playerCannonSpreadCost / playerCannonSpreadLevel;
			// With the 0.25 step, two purchases give a spread of 0.5.
			playerCannonSpread = playerCannonSpreadLevel * playerCannonSpreadAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerCannonFireRate()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerCannonFireRateCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerCannonFireRateCost;
			playerCannonFireRateLevel++;
			// Same linear rule from 150: the price runs 300, 450, 600.
			playerCannonFireRateCost += playerCannonFireRateCost / playerCannonFireRateLevel;
			playerCannonFireRate = playerCannonFireRateLevel * playerCannonFireRateAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerMaxHealth()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerMaxHealthCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerMaxHealthCost;
			playerMaxHealthLevel++;
			// From 50 the price runs 100, 150, 200.
			playerMaxHealthCost += playerMaxHealthCost / playerMaxHealthLevel;
			playerMaxHealth = playerMaxHealthLevel * playerMaxHealthAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerArmorRating()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerArmorRatingCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerArmorRatingCost;
			playerArmorRatingLevel++;
			// Adding the price to itself doubles it on each purchase instead of growing linearly:
			// 350, 700, 1400, 2800.
			playerArmorRatingCost += playerArmorRatingCost;
			playerArmorRating = playerArmorRatingLevel * playerArmorRatingAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerRegenRate()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerRegenRateCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerRegenRateCost;
			playerRegenRateLevel++;
			// Also doubles: 450, 900, 1800.
			playerRegenRateCost += playerRegenRateCost;
			playerRegenRate = playerRegenRateLevel * playerRegenRateAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerMissileDamage()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerMissileDamageCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerMissileDamageCost;
			playerMissileDamageLevel++;
			// Linear from 500: 1000, 1500, 2000.
			playerMissileDamageCost += playerMissileDamageCost / playerMissileDamageLevel;
			playerMissileDamage = playerMissileDamageLevel * playerMissileDamageAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerMissileClipCapacity()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerMissileClipCapacityCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerMissileClipCapacityCost;
			playerMissileClipCapacityLevel++;
			// From 350 the next prices are 700 and 1050.
			playerMissileClipCapacityCost += playerMissileClipCapacityCost / playerMissileClipCapacityLevel;
			playerMissileClipCapacity = playerMissileClipCapacityLevel * playerMissileClipCapacityAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerMissileReloadRate()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerMissileReloadRateCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerMissileReloadRateCost;
			playerMissileReloadRateLevel++;
			playerMissileReloadRateCost += playerMissileReloadRateCost / playerMissileReloadRateLevel;
			playerMissileReloadRate = playerMissileReloadRateLevel * playerMissileReloadRateAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerMissileGuidance()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerMissileGuidanceCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerMissileGuidanceCost;
			playerMissileGuidanceLevel++;
			// From 400: 800, 1200, 1600.
			playerMissileGuidanceCost += playerMissileGuidanceCost / playerMissileGuidanceLevel;
			playerMissileGuidance = playerMissileGuidanceLevel * playerMissileGuidanceAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerTurningSpeed()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerTurningSpeedCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerTurningSpeedCost;
			playerTurningSpeedLevel++;
			// From 100: 200, 300, 400.
			playerTurningSpeedCost += playerTurningSpeedCost / playerTurningSpeedLevel;
			playerTurningSpeed = playerTurningSpeedLevel * playerTurningSpeedAmount;
			UpdateUpgrades();
		}
	}

	public virtual void PlayerTorque()
	{
		if (logic.GetComponent<Logic_GUI>().money > playerTorqueCost)
		{
			logic.GetComponent<Logic_GUI>().money -= playerTorqueCost;
			playerTorqueLevel++;
			// From 250: 500, 750, 1000.
			playerTorqueCost += playerTorqueCost / playerTorqueLevel;
			playerTorque = playerTorqueLevel * playerTorqueAmount;
			UpdateUpgrades();
		}
	}

	public virtual void TurretMaxHealth()
	{
		if (logic.GetComponent<Logic_GUI>().money > turretMaxHealthCost)
		{
			logic.GetComponent<Logic_GUI>().money -= turretMaxHealthCost;
			turretMaxHealthLevel++;
			// From 450: 900, 1350.
			turretMaxHealthCost += turretMaxHealthCost / turretMaxHealthLevel;
			turretMaxHealth = turretMaxHealthLevel * turretMaxHealthAmount;
			UpdateUpgrades();
		}
	}

	public virtual void TurretDamage()
	{
		if (logic.GetComponent<Logic_GUI>().money > turretDamageCost)
		{
			logic.GetComponent<Logic_GUI>().money -= turretDamageCost;
			turretDamageLevel++;
			// Linear from 500: 1000, 1500.
			turretDamageCost += turretDamageCost / turretDamageLevel;
			turretDamage = turretDamageLevel * turretDamageAmount;
			UpdateUpgrades();
		}
	}

	public virtual void TurretCost()
	{
		if (logic.GetComponent<Logic_GUI>().money > turretCostCost)
		{
			logic.GetComponent<Logic_GUI>().money -= turretCostCost;
			turretCostLevel++;
			// This upgrade's own price doubles: 350, 700, 1400. The stored turretCost is level *
			// turretCostAmount.
			turretCostCost += turretCostCost;
			turretCost = turretCostLevel * turretCostAmount;
			UpdateUpgrades();
		}
	}

	public virtual void TurretFireRate()
	{
		if (logic.GetComponent<Logic_GUI>().money > turretFireRateCost)
		{
			logic.GetComponent<Logic_GUI>().money -= turretFireRateCost;
			turretFireRateLevel++;
			turretFireRateCost += turretFireRateCost / turretFireRateLevel;
			turretFireRate = turretFireRateLevel * turretFireRateAmount;
			UpdateUpgrades();
		}
	}

	public virtual void TurretFireRange()
	{
		if (logic.GetComponent<Logic_GUI>().money > turretFireRangeCost)
		{
			logic.GetComponent<Logic_GUI>().money -= turretFireRangeCost;
			turretFireRangeLevel++;
			// Doubles from 450: 900, 1800.
			turretFireRangeCost += turretFireRangeCost;
			turretFireRange = turretFireRangeLevel * turretFireRangeAmount;
			UpdateUpgrades();
		}
	}

	public virtual void TurretRegenRate()
	{
		if (logic.GetComponent<Logic_GUI>().money > turretRegenRateCost)
		{
			logic.GetComponent<Logic_GUI>().money -= turretRegenRateCost;
			turretRegenRateLevel++;
			// Doubles from 550: 1100, 2200.
			turretRegenRateCost += turretRegenRateCost;
			turretRegenRate = turretRegenRateLevel * turretRegenRateAmount;
			UpdateUpgrades();
		}
	}

	public virtual void BaseHealth()
	{
		if (logic.GetComponent<Logic_GUI>().money > baseHealthCost)
		{
			logic.GetComponent<Logic_GUI>().money -= baseHealthCost;
			baseHealthLevel++;
			// Linear from 150: 300, 450.
			baseHealthCost += baseHealthCost / baseHealthLevel;
			baseHealth = baseHealthLevel * baseHealthAmount;
			UpdateUpgrades();
		}
	}

	public virtual void BaseArmor()
	{
		if (logic.GetComponent<Logic_GUI>().money > baseArmorCost)
		{
			logic.GetComponent<Logic_GUI>().money -= baseArmorCost;
			baseArmorLevel++;
			// Doubles from 500: 1000, 2000.
			baseArmorCost += baseArmorCost;
			baseArmor = baseArmorLevel * baseArmorAmount;
			UpdateUpgrades();
		}
	}

	public virtual void BaseRepairRate()
	{
		if (logic.GetComponent<Logic_GUI>().money > baseRepairRateCost)
		{
			logic.GetComponent<Logic_GUI>().money -= baseRepairRateCost;
			baseRepairRateLevel++;
			// Doubles from 250: 500, 1000.
			baseRepairRateCost += baseRepairRateCost;
			baseRepairRate = baseRepairRateLevel * baseRepairRateAmount;
			UpdateUpgrades();
		}
	}

	public virtual void FactoryManufactureSpeed()
	{
		// The factory flag is not checked, so this and FactoryPileSize can be bought before a
		// factory exists.
		if (logic.GetComponent<Logic_GUI>().money > factoryManufactureSpeedCost)
		{
			logic.GetComponent<Logic_GUI>().money -= factoryManufactureSpeedCost;
			factoryManufactureSpeedLevel++;
			// Linear from 500: 1000, 1500.
			factoryManufactureSpeedCost += factoryManufactureSpeedCost / factoryManufactureSpeedLevel;
			factoryManufactureSpeed = factoryManufactureSpeedLevel * factoryManufactureSpeedAmount;
			UpdateUpgrades();
		}
	}

	public virtual void FactoryPileSize()
	{
		if (logic.GetComponent<Logic_GUI>().money > factoryPileSizeCost)
		{
			logic.GetComponent<Logic_GUI>().money -= factoryPileSizeCost;
			factoryPileSizeLevel++;
			// Linear from 250: 500, 750.
			factoryPileSizeCost += factoryPileSizeCost / factoryPileSizeLevel;
			factoryPileSize = factoryPileSizeLevel * factoryPileSizeAmount;
			UpdateUpgrades();
		}
	}

	public virtual void Factory()
	{
		// Compares against the integer factoryCost. The flag makes this a one-time purchase, and
		// the price is never raised.
		if (logic.GetComponent<Logic_GUI>().money > factoryCost && !factory)
		{
			logic.GetComponent<Logic_GUI>().money -= factoryCost;
			factory = true;
			// Spawns the factory instead of calling UpdateUpgrades, so no broadcast follows this
			// purchase.
			SpawnFactory();
		}
	}

	public virtual void Player3Dflight()
	{
		// One-time unlock at a fixed price of 1000. Once the flag is set, later calls do nothing.
		if (logic.GetComponent<Logic_GUI>().money > player3DFlightCost && !player3DFlight)
		{
			logic.GetComponent<Logic_GUI>().money -= player3DFlightCost;
			player3DFlight = true;
			UpdateUpgrades();
		}
	}

	public virtual void UpdateUpgrades()
	{
		// Unity treats destroyed objects as null, so the player is looked up again by tag if it
		// was destroyed or never found. repairPad and base get no such retry.
		if (player == null)
		{
			player = GameObject.FindWithTag("Player");
		}
		// DontRequireReceiver lets the message pass objects that have no UpdateUpgrades method
		// without error. BroadcastMessage reaches the object and its children.
		player.BroadcastMessage("UpdateUpgrades", SendMessageOptions.DontRequireReceiver);
		repairPad.BroadcastMessage("UpdateUpgrades", SendMessageOptions.DontRequireReceiver);
		@base.BroadcastMessage("UpdateUpgrades", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SpawnFactory()
	{
		// The factory copies the base's position and rotation, and the new instance is neither
		// parented nor stored here.
		Instantiate(factoryPrefab, @base.transform.position, @base.transform.rotation);
	}
}
