/*
 * Checks the chopper's health and the pads that repair or replace it. Armour reduces each hit,
 * health regenerates up to the upgraded maximum, and damage arrives through child parts. RepairPad
 * heals on entry and then on a timer. On death the chopper breaks into debris and a paid
 * replacement appears at the pad, and the older Repair pad waits until money covers the
 * replacement.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	/// <summary>
	/// Registers a prefab named name that holds one component of the given type, so that a script's
	/// copy can be found later as "name(Clone)".
	/// </summary>
	static GameObject Prefab(string name, System.Type component)
	{
		GameObject go = Make(name);
		go.AddComponent(component);
		return Host.Prefab(go);
	}

	static GameObject Chopper()
	{
		GameObject chopper = Make("Chopper", "Player", 10, 5);
		chopper.AddComponent<Rigidbody>().useGravity = false;
		chopper.AddComponent<Collider>();
		return chopper;
	}

	[Fact]
	public void HitsTakeArmourThenTheChopperBreaksUpAndIsBoughtBackAtThePad()
	{
		Logic_GUI logic = Logic();
		logic.income = 0;
		Upgrades().playerArmorRating = 4;
		GameObject pad = Make("RepairPad", "HeliPad", -20, 0.1f);
		pad.AddComponent<RepairPad>().chopperPrefab = Prefab("Chopper", typeof(Collider));
		GameObject chopper = Chopper();
		chopper.rigidbody.velocity = new Vector3(3, 1, 0);
		chopper.rigidbody.angularVelocity = new Vector3(0, 0, 2);
		Player_Health health = chopper.AddComponent<Player_Health>();
		health.textDamage = Prefab("DamageText", typeof(SpriteText));
		health.numberSpawnLocation = chopper.transform;
		health.deadReplacement = Prefab("Debris", typeof(Rigidbody)).rigidbody;
		health.deadReplacement.useGravity = false;
		health.detonationDelay = 0.1f;
		Host.Frame();

		// With playerArmorRating 4, a hit of 30 is expected to cost 26, shown on the damage text,
		// and to copy the remaining 74 into logic.armor.
		chopper.SendMessage("ApplyDamage", 30);
		Assert.Equal(74, health.hitPoints);
		Assert.Equal(74, logic.armor);
		Assert.Equal("26", GameObject.Find("DamageText(Clone)").GetComponent<SpriteText>().Text);
		// A hit of 2 is below the armour rating of 4 and is still expected to cost 1.
		chopper.SendMessage("ApplyDamage", 2);
		Assert.Equal(73, health.hitPoints);

		// The chopper outlives the frame of the killing hit and is gone only after the 0.1 s
		// detonation delay.
		chopper.SendMessage("ApplyDamage", 500);
		Assert.Equal(0, logic.armor);
		Host.Frame();
		Assert.True(chopper);
		Host.Run(0.1f);

		Assert.False(chopper);
		// The debris is expected to take on the chopper's last velocity and spin. The replacement
		// costs the money drop to 75 and adds a death, and the new chopper appears at the pad.
		Rigidbody debris = GameObject.Find("Debris(Clone)").rigidbody;
		Near(new Vector3(3, 1, 0), debris.velocity);
		Near(new Vector3(0, 0, 2), debris.angularVelocity);
		Assert.Equal(75, logic.money);
		Assert.Equal(1, logic.deaths);
		Near(pad.transform.position, GameObject.Find("Chopper(Clone)").transform.position);
	}

	[Fact]
	public void HealthRegeneratesOncePerSecondUpToTheUpgradedMaximum()
	{
		Logic_GUI logic = Logic();
		Upgrades upgrades = Upgrades();
		upgrades.playerRegenRate = 2;
		upgrades.playerMaxHealth = 20;
		Player_Health health = Chopper().AddComponent<Player_Health>();
		// Two whole seconds pass in 2.1 s, so regeneration rate 2 is expected to add 4. The
		// max-health upgrade of 20 raises armorMax to 120.
		Host.Run(2.1f);
		Assert.Equal(104, health.hitPoints);
		Assert.Equal(120, logic.armorMax);

		health.SendMessage("ApplyHeal", 100);
		Assert.Equal(120, health.hitPoints);
		// Heals clamp to the range 0 to 120. A negative heal that reaches 0 is not expected to
		// kill the chopper.
		health.SendMessage("ApplyHeal", -500);
		Assert.Equal(0, health.hitPoints);
		Host.Run(0.5f);
		Assert.True(health);
	}

	[Fact]
	public void DamageFromAChildPartCountsWithoutANumber()
	{
		Logic();
		Upgrades().playerArmorRating = 4;
		GameObject chopper = Chopper();
		Player_Health health = chopper.AddComponent<Player_Health>();
		health.textDamage = Prefab("DamageText", typeof(SpriteText));
		GameObject tail = Child(chopper, "Tail");
		tail.AddComponent<ChildDamage>();
		Host.Frame();

		// Damage arriving through the ChildDamage on the tail still goes through the armour rating
		// (10 minus 4 gives 94), but shows no damage number.
		tail.SendMessage("ApplyDamage", 10);

		Assert.Equal(94, health.hitPoints);
		Assert.Null(GameObject.Find("DamageText(Clone)"));
	}

	[Fact]
	public void ThePadHealsAPlayerBodyOnEntryAndThenOncePerRepairRate()
	{
		Logic();
		Upgrades().baseRepairRate = 3;
		RepairPad pad = Make("RepairPad", "HeliPad").AddComponent<RepairPad>();
		GameObject chopper = Chopper();
		Player_Health health = chopper.AddComponent<Player_Health>();
		health.hitPoints = 50;
		GameObject bodyless = Make("Civilian", "Player");
		bodyless.AddComponent<Collider>();
		Host.Run(1.1f);

		// Entry heals 8 at once, and a stay in the same instant adds nothing. After 1.1 s the next
		// stay heals 8 again, even after a Player-tagged object without a rigidbody touched the
		// pad.
		Touch(pad.gameObject, chopper);
		Assert.Equal(58, health.hitPoints);
		Touch(pad.gameObject, chopper, "OnTriggerStay");
		Assert.Equal(58, health.hitPoints);
		Host.Run(1.1f);
		Touch(pad.gameObject, bodyless, "OnTriggerStay");
		Touch(pad.gameObject, chopper, "OnTriggerStay");
		Assert.Equal(66, health.hitPoints);
	}

	[Fact]
	public void TheOlderRepairPadWaitsForMoneyBeforeBuyingAChopper()
	{
		Logic_GUI logic = Logic();
		logic.income = 0;
		logic.money = 10;
		Upgrades();
		GameObject pad = Make("RepairPad", "HeliPad", -20, 0);
		Repair repair = pad.AddComponent<Repair>();
		repair.chopperPrefab = Prefab("Chopper", typeof(Rigidbody));
		GameObject chopper = Chopper();
		DamageReceiver_Player receiver = chopper.AddComponent<DamageReceiver_Player>();
		GameObject connector = Make("PickupConnecterTest(Clone)");
		connector.AddComponent<DieAfterTime_Activated>();
		GameObject bullets = Make("ChopperBullets");
		Host.Frame();

		// The older damage receiver copies its health into logic.armor, and a stay after 1.1 s on
		// the Repair pad is expected to add 5.
		receiver.SendMessage("ApplyDamage", 40);
		Assert.Equal(60, logic.armor);
		Host.Run(1.1f);
		Touch(pad, chopper, "OnTriggerStay");
		Assert.Equal(65, receiver.hitPoints);
		Assert.Equal(65, logic.armor);

		// On death, the chopper, the "ChopperBullets" object and any connector clone are expected
		// to be dealt with. The replacement chopper is not bought while money is 10.
		receiver.SendMessage("ApplyDamage", 100);
		Host.Run(0.2f);
		Assert.False(chopper);
		Assert.False(bullets);
		Assert.True(connector.GetComponent<DieAfterTime_Activated>().activated);
		Host.Run(2);
		Assert.Null(GameObject.Find("Chopper(Clone)"));
		Assert.Equal(10, logic.money);

		// Once money reaches 30, the pad buys the chopper within about a second for 25, leaving 5,
		// and the activated connector is expected to be gone.
		logic.money = 30;
		Host.Run(1.1f);
		Assert.NotNull(GameObject.Find("Chopper(Clone)"));
		Assert.Equal(5, logic.money);
		Assert.False(connector);
	}
}
