/*
 * Checks enemy spawning, soldier movement, aiming and missiles by stepping fixed frames and
 * comparing positions, angles and chosen targets. The gun tests use Body for collidable targets
 * and Barrel or Shooter for a particle emitter that starts off, so that its emit flag shows
 * whether the gun decided to fire. Target choice depends on tag order, range, height and any wall
 * in the way. The checks include flat and lobbed shots, with angles from half of asin(g d / v²) at
 * launch speed 20.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
	[Fact]
	public void SpawnsComeFasterAndTheBossFollowsTheLastBase()
	{
		EnemySpawner spawner = Make("EnemySpawner", "Untagged", 50, 1).AddComponent<EnemySpawner>();
		spawner.projectile = Host.Prefab(Make("Soldier", "Enemy"));
		spawner.reloadTime = 1;
		spawner.spawnsToUpgrade = 2;
		spawner.upgradeAmount = 0.5f;
		spawner.maxSpawnRate = 0.4f;
		EnemyBossSpawner bossSpawner = Make("EnemyBossSpawner", "Untagged", 300, 5).AddComponent<EnemyBossSpawner>();
		bossSpawner.boss = Host.Prefab(Make("Boss", "Enemy"));
		bossSpawner.numberOfBases = 2;

		Host.Run(3.1f);
		// Over 3.1 s with a reload of 1, three soldiers appear. After two spawns the reload drops
		// by 0.5, from 1 to 0.5, and spawnsToUpgrade becomes 7.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.Equal(0.5f, spawner.reloadTime);
		Assert.Equal(7, spawner.spawnsToUpgrade);
		Host.Run(0.5f);
		Assert.Equal(4, spawner.spawnedCount);
		spawner.SendMessage("ReduceSpawnTime");
		spawner.SendMessage("ReduceSpawnTime");
		// Each further reduction would take the reload below 0, so it stops at maxSpawnRate 0.4.
		Assert.Equal(0.4f, spawner.reloadTime);

		bossSpawner.SendMessage("BaseDestroyed");
		Assert.Null(GameObject.Find("Boss(Clone)"));
		// numberOfBases is 2, so the first report spawns nothing and the second puts the boss at
		// the spawner's position.
		bossSpawner.SendMessage("BaseDestroyed");
		Near(new Vector3(300, 5, 0), GameObject.Find("Boss(Clone)").transform.position);
	}

	[Fact]
	public void ASoldierWalksToTheBaseStopsToShootAndTurnsTowardItsTarget()
	{
		Ground();
		Make("HomeBase", "Base", -20, 1);
		GameObject player = Make("Chopper", "Player", 10, 5);
		GameObject soldier = Make("Soldier", "Enemy", 0, 1);
		soldier.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
		EnemySoldierAI ai = soldier.AddComponent<EnemySoldierAI>();
		Transform body = Child(soldier, "Body").transform;
		body.gameObject.AddComponent<PointAtTargetX>();
		Transform arm = Child(soldier, "Arm").transform;
		arm.gameObject.AddComponent<PointAtTarget_ArmFlip>();

		Host.Run(1);
		// The soldier walks 6 units a second toward the base at x -20 and keeps its height of 1.
		Assert.Equal(-6, soldier.transform.position.x, 1);
		Assert.Equal(1, soldier.transform.position.y, 2);
		Assert.Equal(0, body.localEulerAngles.y, 3);

		soldier.BroadcastMessage("AquireTarget", player.transform, SendMessageOptions.RequireReceiver);
		Assert.Equal(player.transform, ai.shootingTarget);
		float x = soldier.transform.position.x;
		for (int i = 0; i < 10; i++) {
			soldier.BroadcastMessage("Fire");
			Host.Frame();
		}
		// While firing, the soldier holds its x position; once firing stops, a single frame sets
		// it walking left again.
		Assert.Equal(x, soldier.transform.position.x, 3);
		// The player is to the right: the body turns toward 180 by 5 a frame, and the
		// mirrored arm stays at 0.
		Assert.Equal(50, body.localEulerAngles.y, 3);
		Assert.Equal(0, arm.localEulerAngles.z, 3);
		Host.Frame();
		Assert.True(soldier.transform.position.x < x);
	}

	[Fact]
	public void TheMirroredAimersTurnTheOtherWayAndThePopTurretPitchesOnlyOnceSearching()
	{
		Make("HomeBase", "Base", -20, 0);
		Make("Chopper", "Player", 1, 1);
		Transform right = Make("Right").transform;
		right.gameObject.AddComponent<PointAtTargetX_2>();
		Transform arm = Make("Arm").transform;
		arm.gameObject.AddComponent<PointAtTarget_ArmFlip>().target = GameObject.Find("HomeBase").transform;
		PopTurretYrotation pop = Make("PopTurret").AddComponent<PopTurretYrotation>();

		Host.Run(0.2f);
		Assert.Equal(0, right.localEulerAngles.y, 3);
		// The arm aims at the base on its left and turns 5 a frame for 10 frames, reaching 50. The
		// mirrored X aimer stays at 0 because it has no target yet.
		Assert.Equal(50, arm.localEulerAngles.z, 3);
		Assert.Equal(0, pop.transform.localEulerAngles.z, 3);

		pop.SendMessage("SearchForTarget");
		right.SendMessage("AquireTarget", pop.target);
		Host.Frame();
		// After SearchForTarget, the pop turret tilts to 315 toward the chopper above and to its
		// right. The X aimer turns 5 in the one frame after it gets a target.
		Assert.Equal(315, pop.transform.localEulerAngles.z, 3);
		Assert.Equal(5, right.localEulerAngles.y, 3);
	}

	static GameObject Body(string name, string tag, float x, float y)
	{
		GameObject go = Make(name, tag, x, y);
		go.AddComponent<Collider>();
		return go;
	}

	static ParticleEmitter Shooter(GameObject go)
	{
		ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
		// Emission starts off, so emit reading true proves that the gun switched it on.
		emitter.emit = false;
		go.AddComponent<Turret_FireScript_ParticleShooter>();
		return emitter;
	}

	static ParticleEmitter Barrel(GameObject gun) { return Shooter(Child(gun, "Barrel")); }

	[Fact]
	public void AnEnemyGunPicksItsTargetAimsABallisticShotAndFires()
	{
		GameObject homeBase = Body("HomeBase", "Base", -30, 0);
		GameObject player = Body("Chopper", "Player", 10, 0);
		GameObject ally = Body("Turret", "Ally", 0, 8);
		GameObject soldier = Make("Soldier", "Enemy");
		soldier.AddComponent<EnemySoldierAI>().enabled = false;
		GameObject gun = Child(soldier, "Gun");
		gun.AddComponent<ShootAtPlayerAllies>();
		ParticleEmitter barrel = Barrel(gun);

		Host.Frame();
		// The player, 10 units away at the same height, is chosen over the ally and the base, and
		// the barrel fires.
		Assert.Equal(player.transform, soldier.GetComponent<EnemySoldierAI>().shootingTarget);
		// Flat shot: half of asin(g d / v²) above the line to the target.
		Assert.Equal(0.5f * Mathf.Asin(9.81f * 10 / 400) * Mathf.Rad2Deg, gun.transform.eulerAngles.z, 2);
		Assert.True(barrel.emit);

		player.transform.position = new Vector3(40, 0, 0);
		Host.Frame();
		Assert.Equal(ally.transform, soldier.GetComponent<EnemySoldierAI>().shootingTarget);
		ally.transform.position = new Vector3(0, 20, 0);
		Host.Frame();
		// Moving the player to 40 shifts the target to the ally. Raising the ally to 20 falls back
		// to the base at -30, which is too far to shoot, so the barrel stops.
		Assert.Equal(homeBase.transform, soldier.GetComponent<EnemySoldierAI>().shootingTarget);
		Assert.False(barrel.emit);
	}

	[Fact]
	public void EachGunVariantKeepsItsOwnTargetOrder()
	{
		Body("HomeBase", "Base", -40, 0);
		GameObject player = Body("Chopper", "Player", 20, 0);
		GameObject ally = Body("Turret", "Ally", 0, 25);
		ShootAtPlayerAllies_Old old = Make("Old").AddComponent<ShootAtPlayerAllies_Old>();
		Barrel(old.gameObject);
		ShootAtPlayerAllies_Simple simple = Make("Simple").AddComponent<ShootAtPlayerAllies_Simple>();
		ParticleEmitter simpleBarrel = Barrel(simple.gameObject);
		ShootAtPlayerAllies_Boss boss = Make("Boss").AddComponent<ShootAtPlayerAllies_Boss>();
		boss.shotPoint = boss.transform;
		ShootAtPlayer2 second = Make("Second").AddComponent<ShootAtPlayer2>();
		Barrel(second.gameObject);
		Body("Wingman", "Player", 40, 0);
		ShootAtPlayer plain = Make("Plain", "Untagged", 10, -20).AddComponent<ShootAtPlayer>();

		Host.Frame();

		// Old keeps allies out to attackRange 30; the simple gun and the boss's only to 15.
		Assert.Equal(ally.transform, old.target);
		Assert.Equal("Base", simple.target.tag);
		Assert.Equal("Base", boss.target.tag);
		Assert.Equal(player.transform, second.target);
		// The plain gun at (10, -20) aims at the nearer Player at (20, 0) rather than the one at
		// 40: atan2(20, 10).
		Assert.Equal(Mathf.Atan2(20, 10) * Mathf.Rad2Deg, plain.transform.localEulerAngles.z, 3);
		// The Base at -40 is out of the simple gun's range, so it stops firing.
		Assert.False(simpleBarrel.emit);
		simple.shootRange = 50;
		Host.Frame();
		Assert.Equal(player.transform, simple.target);
		Assert.True(simpleBarrel.emit);
		// It turns to face the Player.
		Assert.Equal(0, simple.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void GunsWaitWithNothingToAimAtAndTheirTowersStopFiringWhenTheTargetLeaves()
	{
		ParticleEmitter oldTower = Shooter(Make("OldTower")), simpleTower = Shooter(Make("SimpleTower"));
		Child(oldTower.gameObject, "Old").AddComponent<ShootAtPlayerAllies_Old>();
		Child(simpleTower.gameObject, "Simple").AddComponent<ShootAtPlayerAllies_Simple>();
		ShootAtPlayer2 second = Make("Second").AddComponent<ShootAtPlayer2>();
		ShootAtPlayer plain = Make("Plain", "Untagged", 0, -10).AddComponent<ShootAtPlayer>();
		Host.Frame();
		// With no targets at all, the frame must run without any exception.
		Assert.Empty(Host.exceptions);

		GameObject player = Body("Chopper", "Player", 10, 0);
		GameObject wall = Body("Wall", "Untagged", 5, 0);
		Host.Frame();
		Assert.Equal(player.transform, second.target);
		Assert.Equal(45, plain.transform.localEulerAngles.z, 3);
		// The wall at x 5 stands between the tower and the player, so the old tower holds its
		// fire. Destroy takes effect only at the end of a frame, so a second frame is needed
		// before both towers fire.
		Assert.False(oldTower.emit);
		Object.Destroy(wall);
		Host.Frame();
		Host.Frame();
		Assert.True(oldTower.emit);
		Assert.True(simpleTower.emit);

		player.transform.position = new Vector3(40, 0, 0);
		Host.Frame();
		// At x 40 the player is out of range, and both towers stop.
		Assert.False(oldTower.emit);
		Assert.False(simpleTower.emit);

		Object.Destroy(player);
		Host.Frame();
		Body("Chopper", "Player", -10, 0);
		Host.Frame();
		// A new player at -10 is picked up, and the plain gun at (0, -10) turns to 135.
		Assert.Equal(135, plain.transform.localEulerAngles.z, 3);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LobbedAndOutOfReachShotsAndTargetsBehind()
	{
		GameObject homeBase = Body("HomeBase", "Base", 10, 0);
		GameObject wall = Body("Wall", "Untagged", 5, 0);
		ShootAtPlayerAllies gun = Make("Gun").AddComponent<ShootAtPlayerAllies>();
		gun.optionalLob = true;
		Barrel(gun.gameObject);
		ShootAtPlayerAllies_Boss boss = Make("Boss").AddComponent<ShootAtPlayerAllies_Boss>();
		boss.shotPoint = boss.transform;
		boss.lob = true;

		Host.Frame();
		Assert.True(gun.lob);
		// The wall blocks the flat shot, so the gun lobs: 90 less the flat angle, with the emitter
		// firing.
		Assert.Equal(90 - 0.5f * Mathf.Asin(9.81f * 10 / 400) * Mathf.Rad2Deg, gun.targetRotation, 2);
		Assert.True(gun.GetComponentInChildren(typeof(ParticleEmitter)).particleEmitter.emit);

		Object.Destroy(wall);
		Host.Frame();
		Host.Frame();
		// Once the wall is gone (two frames for the destroy), the gun goes back to a flat shot.
		Assert.False(gun.lob);
		homeBase.transform.position = new Vector3(-10, 0, 0);
		Host.Frame();
		// A target to the left mirrors the flat angle to 180 less it.
		Assert.Equal(180 - 0.5f * Mathf.Asin(9.81f * 10 / 400) * Mathf.Rad2Deg, gun.targetRotation, 2);
		gun.shootRange = 100;
		homeBase.transform.position = new Vector3(60, 0, 0);
		Host.Frame();
		// At 60 units, g d / v² = 9.81 × 60 / 400 is above 1 and asin has no angle, so the target
		// rotation stays 0.
		Assert.Equal(0, gun.targetRotation);

		// A lob at a target further below than aside takes the full distance.
		gun.optionalLob = false;
		gun.lob = true;
		homeBase.transform.position = new Vector3(3, -8, 0);
		Host.Frame();
		// The target at (3, -8) is more below than aside, so the full distance √(9 + 64) = √73 is
		// used for both the gun and the boss.
		float steep = 90 - 0.5f * Mathf.Asin(9.81f * Mathf.Sqrt(73) / 400) * Mathf.Rad2Deg;
		Assert.Equal(steep, gun.targetRotation, 2);
		Assert.Equal(steep, boss.targetRotation, 2);
	}

	[Fact]
	public void AnEnemyMissileTurnsToItsTargetAndThrustsUnderTheSpeedCap()
	{
		Make("HomeBase", "Base", -50, 0);
		Make("Chopper", "Player", 10, 10);
		GameObject missile = Make("EnemyMissile");
		missile.AddComponent<Rigidbody>().useGravity = false;
		EnemyMissileScript script = missile.AddComponent<EnemyMissileScript>();
		script.leadingPoint = missile.transform;
		Host.Frame();

		Assert.Equal("Player", script.closestTarget.tag);
		// The player at (10, 10) is chosen, giving an aim of 45. The first frame's velocity is one
		// 0.02 s step of thrust along x and a net downward push along y.
		Assert.Equal(45, script.targetRotation.z, 0);
		Assert.True(missile.transform.eulerAngles.z > 0);
		Vector3 velocity = missile.rigidbody.velocity;
		Assert.Equal(85 * 0.02f, velocity.x, 3);
		Assert.Equal(-9.98f * 0.02f, velocity.y, 3);

		missile.rigidbody.velocity = new Vector3(50, 0, 0);
		missile.transform.rotation = Quaternion.identity;
		Host.Frame();
		// At 50, above the speed cap, the x velocity loses (85 - 250) × 0.02 in one step.
		Assert.Equal(50 + (85 - 250) * 0.02f, missile.rigidbody.velocity.x, 2);

		GameObject second = Object.Instantiate(Host.Prefab(Make("FarMissile")), new Vector3(100, 0, 0), Quaternion.identity) as GameObject;
		Assert.Null(second.GetComponent<EnemyMissileScript>());
		EnemyMissileScript far = second.AddComponent<EnemyMissileScript>();
		// The clone made from the bare prefab has no missile script. The script added to it at x
		// 100 picks the base instead.
		Assert.Equal("Base", far.closestTarget.tag);
	}
}
