/*
 * Scene tests for spending money from the helicopter. Level builds the shared scene and stores its
 * pieces in the fields: the money, a turret cost upgrade of 30, a chopper at height 10, and a
 * turret spawner wired to five drop prefabs and a pickup beam. Each test calls Level first. It
 * then buys through the button relay, direct spawner calls or held input buttons, and checks the
 * money left, the turret counts and the clones that appear.
 */
using UnityEngine;
using Xunit;

public class TurretShopTests : SceneTest
{
	Logic_GUI logic;
	Upgrades upgrades;
	GameObject chopper;
	Helichopter_TurretSpawn spawner;

	/// <summary>
	/// Builds a drop prefab with a gravity-free rigidbody, a hinge joint and a collider; the first
	/// test reads the hinge of a clone to see that it hangs from the chopper's body.
	/// </summary>
	static Rigidbody Drop(string name)
	{
		GameObject drop = Make(name);
		drop.AddComponent<Rigidbody>().useGravity = false;
		drop.AddComponent<HingeJoint>();
		drop.AddComponent<Collider>();
		return Host.Prefab(drop).rigidbody;
	}

	void Level(float money)
	{
		logic = Logic();
		// Income is zeroed so the money asserted later, even after timed runs, changes only
		// through purchases.
		logic.income = 0;
		logic.money = money;
		upgrades = Upgrades();
		upgrades.turretCost = 30;
		Ground();
		Make("CivilianCounter").AddComponent<SpriteText>();
		Make("Main Camera", "MainCamera").AddComponent<ChopperCamera>().enabled = false;
		chopper = Make("Chopper", "Player", 0, 10);
		chopper.AddComponent<Rigidbody>();
		chopper.AddComponent<Player_HelicopterControl>().chopperSound = chopper.AddComponent<AudioSource>();
		Input.SetAxis("Vertical", 0.14f);
		spawner = Make("TurretSpawner").AddComponent<Helichopter_TurretSpawn>();
		spawner.chopperRoot = chopper.rigidbody;
		spawner.spawnLocation = chopper.transform;
		spawner.machineGunDrop = Drop("MachineGunDrop");
		spawner.cannonDrop = Drop("CannonDrop");
		spawner.missileDrop = Drop("MissileDrop");
		spawner.artilleryDrop = Drop("ArtilleryDrop");
		spawner.bombDrop = Drop("Bomb");
		// The pickup checks read the beam's scale: (1, 5, 1) while PickupTurrets is held and zero
		// after release.
		spawner.pickupBeam = Child(chopper, "PickupBeam").transform;
	}

	[Fact]
	public void TurretsAreBoughtAtTheDiscountedPriceAndHungFromTheChopper()
	{
		Level(1700);
		RelayBuy button = Make("BuyButton").AddComponent<RelayBuy>();
		GameObject price = Make("MachineGunPrice");
		price.AddComponent<SpriteText>();
		TargetedTextUpdate_Buy label = price.AddComponent<TargetedTextUpdate_Buy>();
		label.spawningObject = Make("CubeSpawner", "Untagged", 50, 20);
		TurretSpawn cubeSpawner = label.spawningObject.AddComponent<TurretSpawn>();
		cubeSpawner.cubePrefab = Host.Prefab(Make("Cube"));
		cubeSpawner.cubePrefab.AddComponent<Collider>();
		Host.Frame();
		// With the cost upgrade of 30 the machine gun label reads 70, the amount the purchase
		// below takes from 1700 to leave 1630.
		Assert.Equal("$ 70", price.GetComponent<SpriteText>().Text);

		button.SpawnMachineGunTurret();
		Assert.Equal(1630, logic.money);
		Assert.Equal(1, logic.turrets);
		Assert.Equal(chopper.rigidbody, GameObject.Find("MachineGunDrop(Clone)").GetComponent<HingeJoint>().connectedBody);
		button.SpawnCannonTurret();
		button.SpawnMissileTurret();
		Input.SetButton("SpawnArtilleryKey", true);
		Host.Frame();
		// Cannon, missile and artillery cost 120, 170 and 1170, so 170 remains after the four
		// buys; the bomb dropped below leaves that amount in place.
		Assert.Equal(1630 - 120 - 170 - 1170, logic.money);
		Assert.Equal(4, spawner.turretsSpawned);
		Assert.NotNull(GameObject.Find("ArtilleryDrop(Clone)"));

		// The first bomb waits bombRate from the start.
		Host.Run(0.5f);
		chopper.rigidbody.velocity = new Vector3(4, 0, 0);
		Input.SetButton("DropBombs", true);
		Host.Frame();
		Assert.Equal(4, GameObject.Find("Bomb(Clone)").rigidbody.velocity.x, 3);
		Assert.Equal(170, logic.money);

		Input.SetButton("PickupTurrets", true);
		Host.Frame();
		Assert.Equal(new Vector3(1, 5, 1), spawner.pickupBeam.localScale);
		Input.SetButton("PickupTurrets", false);
		Host.Frame();
		Assert.Equal(Vector3.zero, spawner.pickupBeam.localScale);

		// The cloned cube carries a collider, so it fills the spot at (50, 20) and the second call
		// is refused; the money falls by one price only, from 170 to 100.
		cubeSpawner.SendMessage("SpawnCube");
		cubeSpawner.SendMessage("SpawnCube");
		Assert.Equal(100, logic.money);
		Near(new Vector3(50, 20, 0), GameObject.Find("Cube(Clone)").transform.position);
	}

	[Fact]
	public void EachOfTheFourChecksCanRefuseATurret()
	{
		// Each block below trips one check and leaves the turret count unchanged: money of 70, the
		// spawner's own limit, the level's limit, and a chopper held low.
		Level(70);
		Host.Frame();
		spawner.SpawnMachineGunTurret();
		Assert.Equal(0, logic.turrets);

		logic.money = 1000;
		spawner.maxTurrets = 1;
		spawner.SpawnMachineGunTurret();
		spawner.SpawnMachineGunTurret();
		Assert.Equal(1, logic.turrets);
		Input.SetButton("Jump", true);
		Host.Frame();
		Assert.Equal(0, spawner.turretsSpawned);

		logic.maxTurrets = 1;
		spawner.SpawnMachineGunTurret();
		Assert.Equal(1, logic.turrets);
		logic.maxTurrets = 25;

		// At height 2 the purchase is refused; only the one buy of 70 was charged, so 1000 became
		// 930.
		chopper.transform.position = new Vector3(0, 2, 0);
		Host.Frame();
		spawner.SpawnMachineGunTurret();
		Assert.Equal(1, logic.turrets);
		Assert.Equal(930, logic.money);
	}

	[Fact]
	public void BombsWaitTheirRateAndCubesNeedAClearSpotAndMoney()
	{
		// The money of 24 is short of the bomb price. The run of 0.52 passes the bomb rate, and
		// with costUpgrade zeroed a bomb and a cube each cost 25 below.
		Level(24);
		GameObject spot = Make("CubeSpawner", "Untagged", 50, 20);
		TurretSpawn cubeSpawner = spot.AddComponent<TurretSpawn>();
		cubeSpawner.cubePrefab = Host.Prefab(Make("Cube"));
		upgrades.turretCost = 90;
		Host.Run(0.52f);
		spawner.costUpgrade = 0;

		spawner.DropBomb();
		Assert.Null(GameObject.Find("Bomb(Clone)"));
		logic.money = 100;
		// The second drop comes within the bomb rate of the first and is refused, so 100 falls
		// only to 75.
		spawner.DropBomb();
		spawner.DropBomb();
		Assert.Equal(75, logic.money);

		cubeSpawner.SendMessage("SpawnCube");
		Assert.Equal(50, logic.money);
		// A collider on the spawn point makes the spot count as taken, so the next cube is refused
		// and the money stays at 50.
		spot.AddComponent<Collider>();
		cubeSpawner.SendMessage("SpawnCube");
		Assert.Equal(50, logic.money);
	}
}
