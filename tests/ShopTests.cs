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

		upgrades.Factory();
		upgrades.Factory();

		Assert.Equal(2500, logic.money);
		GameObject built = GameObject.Find("Factory(Clone)");
		Assert.Equal(new Vector3(40, 2, 0), built.transform.position);
	}
}
