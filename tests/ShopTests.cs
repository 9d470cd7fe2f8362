/*
 * Checks the upgrade shop. Purchases charge money, raise a level, reprice the next level linearly
 * or by doubling, and pass the new stat to the chopper, pads and base that the Shop helper builds.
 * The tests also cover one-time unlocks and the labels that show prices. Purchases are made by
 * sending Upgrades a message named after the upgrade, and reflection reads the matching Cost,
 * Level and Amount fields.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
	[Fact]
	public void TargetedTextUpdateShowsTheUpgradeItsFieldNames()
	{
		Upgrades upgrades = Upgrades();
		upgrades.turretCost = 30;
		GameObject label = Make("TurretDiscountLabel");
		label.AddComponent<SpriteText>();
		// upgradeToFind names a field of Upgrades, so the label is expected to read turretCost and
		// show it as "$ 30".
		label.AddComponent<TargetedTextUpdate>().upgradeToFind = "turretCost";

		Host.Frame();

		Assert.Equal("$ 30", label.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void TheGenericUpgradeLabelShowsCostAndNextLevel()
	{
		Upgrades();
		GameObject label = Make("BaseArmorLabel");
		label.AddComponent<SpriteText>();
		label.AddComponent<TargetedTextUpdate_Upgrades>().upgradeToFind = "baseArmor";

		Host.Frame();

		Assert.Equal("$500 Lvl1", label.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void BuyingTheFactoryChargesOnceAndBuildsItAtTheHomeBase()
	{
		Logic_GUI logic = Logic();
		logic.money = 4000;
		logic.income = 0;
		Make("HomeBase", "Base", 40, 2);
		GameObject factory = Host.Prefab(Make("Factory"));
		Upgrades upgrades = Upgrades();
		upgrades.factoryPrefab = factory;
		Host.Frame();

		// Buying the factory twice is expected to charge 1500 only once and to build one factory
		// at the HomeBase position.
		upgrades.Factory();
		upgrades.Factory();

		Assert.Equal(2500, logic.money);
		GameObject built = GameObject.Find("Factory(Clone)");
		Assert.Equal(new Vector3(40, 2, 0), built.transform.position);
	}

	/// <summary>
	/// Set by Shop and read by the tests and helpers below. xUnit makes a new test class instance
	/// for each test, so these never carry over between tests.
	/// </summary>
	Logic_GUI logic;
	Upgrades upgrades;

	/// <summary>
	/// Builds the objects an upgrade purchase reaches, with income 0 so that money changes only
	/// through purchases. Upgrades is created last, after everything it may look up.
	/// </summary>
	void Shop(float money)
	{
		logic = Logic();
		logic.income = 0;
		logic.money = money;
		Make("CivilianCounter").AddComponent<SpriteText>();
		Make("Main Camera", "MainCamera").AddComponent<ChopperCamera>().enabled = false;
		Make("MissilesText").AddComponent<SpriteText>();
		Make("ReloadBar").AddComponent<UIProgressBar>();
		GameObject chopper = Make("Chopper", "Player", 0, 50);
		chopper.AddComponent<Rigidbody>();
		chopper.AddComponent<Player_Health>();
		chopper.AddComponent<Player_HelicopterControl>().enabled = false;
		Child(chopper, "MissileLauncher").AddComponent<PlayerMissileLauncher>();
		Make("RepairPad").AddComponent<RepairPad>();
		Make("HomeBase", "Base").AddComponent<Base_Health>();
		upgrades = Upgrades();
	}

	[Fact]
	public void APurchaseChargesRaisesTheStatAndReachesThePlayerPadAndBase()
	{
		Shop(1000);
		upgrades.playerMaxHealthAmount = 10;
		upgrades.baseRepairRateAmount = 2;
		upgrades.playerTorqueAmount = 30;
		Host.Frame();

		// Max health costs 50 here: level 1, next price 100, the chopper's healthUpgrade 10, and
		// armorMax 110.
		upgrades.SendMessage("PlayerMaxHealth");
		Assert.Equal(950, logic.money);
		Assert.Equal(1, upgrades.playerMaxHealthLevel);
		Assert.Equal(100, upgrades.playerMaxHealthCost);
		Assert.Equal(10, GameObject.Find("Chopper").GetComponent<Player_Health>().healthUpgrade);
		Assert.Equal(110, logic.armorMax);

		// The repair rate costs 250 and doubles to 500. Its amount of 2 reaches both the repair
		// pad and the base.
		upgrades.SendMessage("BaseRepairRate");
		Assert.Equal(700, logic.money);
		Assert.Equal(500, upgrades.baseRepairRateCost);
		Assert.Equal(2, GameObject.Find("RepairPad").GetComponent<RepairPad>().repairUpgrade);
		Assert.Equal(2, GameObject.Find("HomeBase").GetComponent<Base_Health>().regenUpgrade);

		upgrades.SendMessage("PlayerTorque");
		Assert.Equal(30, GameObject.Find("Chopper").GetComponent<Player_HelicopterControl>().torqueUpgrade);
		// With money equal to the 500 price, the purchase is expected to be refused: no charge,
		// and the level stays at 1.
		logic.money = 500;
		upgrades.SendMessage("BaseRepairRate");
		Assert.Equal(500, logic.money);
		Assert.Equal(1, upgrades.baseRepairRateLevel);
	}

	/// <summary>
	/// Upgrades whose price rises by the base price each level: c, then 2c, then 3c.
	/// </summary>
	static readonly string[] linear = {
		"PlayerCannonDamage", "PlayerCannonSpread", "PlayerCannonFireRate", "PlayerMaxHealth", "PlayerMissileDamage",
		"PlayerMissileClipCapacity", "PlayerMissileReloadRate", "PlayerMissileGuidance", "PlayerTurningSpeed", "PlayerTorque",
		"TurretMaxHealth", "TurretDamage", "TurretFireRate", "BaseHealth", "FactoryManufactureSpeed", "FactoryPileSize" };

	/// <summary>
	/// Upgrades whose price doubles each level: c, then 2c, then 4c.
	/// </summary>
	static readonly string[] doubling = {
		"PlayerArmorRating", "PlayerRegenRate", "TurretCost", "TurretFireRange", "TurretRegenRate", "BaseArmor", "BaseRepairRate" };

	/// <summary>
	/// Unboxes the field straight to float, so every field read this way must be declared as a
	/// float.
	/// </summary>
	float Field(string name) { return (float)typeof(Upgrades).GetField(name).GetValue(upgrades); }

	[Fact]
	public void EveryUpgradeRepricesLinearlyOrByDoublingAndSetsLevelTimesAmount()
	{
		Shop(1000000);
		Host.Frame();
		foreach (string upgrade in linear) CheckTwoPurchases(upgrade, 3);
		foreach (string upgrade in doubling) CheckTwoPurchases(upgrade, 4);
	}

	void CheckTwoPurchases(string upgrade, float costAfterTwo)
	{
		// Derives the field names from the message name by lowercasing its first letter, for
		// example "PlayerTorque" gives playerTorque, playerTorqueCost, playerTorqueAmount and
		// playerTorqueLevel.
		string stat = char.ToLower(upgrade[0]) + upgrade.Substring(1);
		float cost = Field(stat + "Cost");
		// With the amount set to 1.5, two levels make the stat exactly 2 × 1.5 = 3, whatever its
		// starting value.
		typeof(Upgrades).GetField(stat + "Amount").SetValue(upgrades, 1.5f);
		float money = logic.money;
		upgrades.SendMessage(upgrade);
		upgrades.SendMessage(upgrade);
		// Both ways the second level costs twice the first; they part at the third price.
		Assert.True(cost * costAfterTwo == Field(stat + "Cost"), upgrade);
		Assert.True(money - cost * 3 == logic.money, upgrade);
		Assert.True(Field(stat) == 3, upgrade);
		Assert.True(Field(stat + "Level") == 2, upgrade);
	}

	[Fact]
	public void OneTimeUnlocksAndTheFlightModeToggle()
	{
		Shop(2500);
		Host.Frame();
		// The flight unlock is bought only once: the two messages together cost 1000.
		upgrades.SendMessage("Player3Dflight");
		upgrades.SendMessage("Player3Dflight");
		Assert.True(upgrades.player3DFlight);
		Assert.Equal(1500, logic.money);

		// Each ToggleEZFly flips the chopper's ezFlight, which starts true here.
		upgrades.SendMessage("ToggleEZFly");
		Assert.False(GameObject.Find("Chopper").GetComponent<Player_HelicopterControl>().ezFlight);
		upgrades.SendMessage("ToggleEZFly");
		Assert.True(GameObject.Find("Chopper").GetComponent<Player_HelicopterControl>().ezFlight);
	}

	[Fact]
	public void EachUpgradeLabelShowsTheNextPriceAndLevel()
	{
		Shop(1000000);
		// Each entry gives a label script, the upgrade message it follows, and its first price.
		// The label object is named after the message so that it can be found again.
		Tuple<Type, string, float>[] labels = {
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_BaseArmor), "BaseArmor", 500f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_BaseHealth), "BaseHealth", 150f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_HeliAccuracy), "PlayerCannonSpread", 100f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_HeliArmor), "PlayerArmorRating", 350f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_HeliFireRate), "PlayerCannonFireRate", 150f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_HeliMissileClipCapacity), "PlayerMissileClipCapacity", 350f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_HeliMissileDamage), "PlayerMissileDamage", 500f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_HeliRegenRate), "PlayerRegenRate", 450f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_HeliThrust), "PlayerTorque", 250f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_HeliTurningSpeed), "PlayerTurningSpeed", 100f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_RepairPad), "BaseRepairRate", 250f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_TurretCost), "TurretCost", 350f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_TurretDamage), "TurretDamage", 500f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_TurretFireRange), "TurretFireRange", 450f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_TurretMaxHealth), "TurretMaxHealth", 450f),
			Tuple.Create(typeof(TargetedTextUpdate_Upgrades_TurretRegenRate), "TurretRegenRate", 550f) };
		foreach (Tuple<Type, string, float> label in labels) {
			GameObject go = Make(label.Item2 + "Label");
			go.AddComponent<SpriteText>();
			go.AddComponent(label.Item1);
		}
		Host.Frame();
		Assert.Equal("$500 Lvl1", GameObject.Find("BaseArmorLabel").GetComponent<SpriteText>().Text);

		foreach (Tuple<Type, string, float> label in labels) upgrades.SendMessage(label.Item2);
		Host.Frame();
		foreach (Tuple<Type, string, float> label in labels) {
			// After one purchase of each upgrade, every label is expected to show twice its first
			// price at level 2. This holds for both linear and doubling upgrades.
			Assert.Equal("$" + label.Item3 * 2 + " Lvl2", GameObject.Find(label.Item2 + "Label").GetComponent<SpriteText>().Text);
		}
	}
}
