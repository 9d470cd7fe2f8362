/*
 * Scene tests for turrets in three classes: aiming and firing, turret health, and artillery. The
 * static helpers build the common pieces. These are a gravity-free shot prefab tagged Shot,
 * enemies tagged Enemy with a collider and a damage receiver, upgrades of range 20, damage 5 and
 * fire rate 0.2, and a gun child yawed toward +x. Each test steps the scene with Host.Frame or
 * Host.Run. It then checks aim angles, shot counts found by tag, and hit points.
 */
using UnityEngine;
using Xunit;

public class TurretTests : SceneTest
{
	/// <summary>
	/// Tagged Shot so the tests can count live shots; the damage component goes on the prefab, so
	/// each clone carries it.
	/// </summary>
	static Turret_RigidbodyShotDamage Shot()
	{
		GameObject shot = Make("Shot", "Shot");
		shot.AddComponent<Rigidbody>().useGravity = false;
		shot.AddComponent<Collider>();
		return Host.Prefab(shot).AddComponent<Turret_RigidbodyShotDamage>();
	}

	static GameObject Enemy(string name, float x, float y)
	{
		GameObject enemy = Make(name, "Enemy", x, y);
		enemy.AddComponent<Collider>();
		enemy.AddComponent<DamageReceiver_Simple>();
		return enemy;
	}

	static Upgrades TurretUpgrades()
	{
		Logic();
		Upgrades upgrades = Upgrades();
		upgrades.turretFireRange = 20;
		upgrades.turretDamage = 5;
		upgrades.turretFireRate = 0.2f;
		return upgrades;
	}

	/// <summary>
	/// A yaw of 90 about y turns the child's forward from +z to +x, toward enemies placed at
	/// positive x.
	/// </summary>
	static GameObject Gun(GameObject turret)
	{
		GameObject gun = Child(turret, "Gun");
		gun.transform.localEulerAngles = new Vector3(0, 90, 0);
		return gun;
	}

	[Fact]
	public void ATurretAimsAtTheNearestEnemyInSightAndFiresUpgradedShots()
	{
		TurretUpgrades();
		GameObject tank = Enemy("Tank", 10, 0);
		// Tank at 10 is nearer than FarTank at 30, so the barrel locks on Tank.
		Enemy("FarTank", 30, 0);
		GameObject turret = Make("MachineGunTurret", "Ally");
		turret.AddComponent<Collider>();
		turret.AddComponent<Turret_YAimer>();
		GameObject gun = Gun(turret);
		gun.AddComponent<Turret_RigidbodyLauncher>().projectile = Shot();
		BarrelAimFix barrel = gun.AddComponent<BarrelAimFix>();

		Host.Frame();

		Assert.Equal(tank.transform, barrel.target);
		// Range upgrade 20 adds 2 to the assumed and the real shot speed.
		float angle = 0.5f * Mathf.Asin(9.81f * 10 / (22 * 22)) * Mathf.Rad2Deg;
		// Low solution of range = v² sin 2θ / g: 9.81 × 10 / 484 ≈ 0.203, asin ≈ 11.7°, half ≈
		// 5.85° of pitch on z.
		Assert.Equal(angle, turret.transform.eulerAngles.z, 2);
		GameObject[] shots = GameObject.FindGameObjectsWithTag("Shot");
		Assert.Single(shots);
		// The shot leaves along that pitch at the upgraded speed 22 and is set to ignore
		// collisions with the turret's own collider.
		Near(new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0) * 22, shots[0].rigidbody.velocity);
		Assert.True(Physics.GetIgnoreCollision(shots[0].collider, turret.collider));

		Hit(shots[0], tank);
		// One hit takes 15 of the tank's 100 hit points.
		Assert.Equal(85, tank.GetComponent<DamageReceiver_Simple>().hitPoints);
		// There is no second shot by 0.28 seconds but one by 0.32, so with the 0.2 upgrade the
		// firing interval lies between the two.
		Host.Run(0.28f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Shot"));
		Host.Run(0.04f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Shot").Length);

		// With both enemies moved out to 60 and 70, the turret adds no shot in a full second.
		tank.transform.position = new Vector3(60, 0, 0);
		GameObject.Find("FarTank").transform.position = new Vector3(70, 0, 0);
		Host.Run(1);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Shot").Length);
	}

	[Fact]
	public void AHiddenTargetIsShotOnlyWhenSightIsNotNeededOrTheTurretLobs()
	{
		TurretUpgrades();
		Enemy("Tank", 10, 0);
		// The wall at 5, tagged Terrain, stands between the turret at the origin and the tank at
		// 10, so the tank is not visible.
		Make("Wall", "Terrain", 5, 0).AddComponent<Collider>();
		Turret_YAimer aimer = Make("Turret", "Ally").AddComponent<Turret_YAimer>();
		ParticleEmitter emitter = Gun(aimer.gameObject).AddComponent<ParticleEmitter>();
		emitter.gameObject.AddComponent<Turret_FireScript_ParticleShooter>();

		Host.Frame();
		Assert.False(aimer.targetVisible);
		Assert.False(emitter.emit);
		aimer.needToSee = false;
		Host.Frame();
		Assert.True(emitter.emit);

		aimer.needToSee = true;
		aimer.optionalLob = true;
		// A lob takes the high solution of the same range equation: 90 less the low angle, about
		// 84.15° for the tank at 10. It fires over the wall.
		Host.Frame();
		Assert.True(aimer.lob);
		Assert.Equal(90 - 0.5f * Mathf.Asin(9.81f * 10 / (22 * 22)) * Mathf.Rad2Deg, aimer.transform.eulerAngles.z, 2);
		Assert.True(emitter.emit);
		// A lob at a target further below than aside takes the full distance.
		aimer.optionalLob = false;
		// The tank at (3, −8) is 3 aside and 8 below, so the lob uses the full distance √(9 + 64)
		// = √73 ≈ 8.54, even with optionalLob off.
		GameObject.Find("Tank").transform.position = new Vector3(3, -8, 0);
		Host.Frame();
		Assert.Equal(90 - 0.5f * Mathf.Asin(9.81f * Mathf.Sqrt(73) / (22 * 22)) * Mathf.Rad2Deg, aimer.transform.eulerAngles.z, 2);

		Object.Destroy(GameObject.Find("Tank"));
		Host.Frame();
		// With the tank gone, an aim reset to zero stays at zero for a second: the turret does not
		// turn without a target.
		aimer.transform.eulerAngles = Vector3.zero;
		Host.Run(1);
		Assert.Equal(0, aimer.transform.eulerAngles.z);
		Assert.True(emitter.emit);
	}

	[Fact]
	public void ParticleGunsTakeTheirUpgradesAndCountEachParticle()
	{
		TurretUpgrades();
		GameObject tank = Enemy("Tank", 10, 0);
		GameObject gun = Make("CannonGun");
		ParticleEmitter emitter = gun.AddComponent<ParticleEmitter>();
		emitter.emit = false;
		emitter.rndVelocity = new Vector3(0, 6, 0);
		emitter.minEmission = 4;
		emitter.maxEmission = 7;
		gun.AddComponent<Turret_ParticleDamage>();
		Turret_FireScript_ParticleShooter shooter = gun.AddComponent<Turret_FireScript_ParticleShooter>();
		shooter.clip = new AudioClip { length = 5 };
		GameObject shell = Make("Shell");
		shell.AddComponent<Turret_Damage>();
		Host.Frame();

		// The start-up upgrades cut the vertical spread from 6 to 4 and set the forward speed to
		// 37. They also lift both emission bounds, 4 and 7, to the same 7.2.
		Assert.Equal(4, emitter.rndVelocity.y, 4);
		Assert.Equal(37, emitter.localVelocity.z, 4);
		Assert.Equal(7.2f, emitter.minEmission, 4);
		Assert.Equal(7.2f, emitter.maxEmission, 4);

		Host.Run(0.2f);
		// Two Fire messages leave the emitter on and create a one-shot sound object; StopFire
		// turns emission off again.
		gun.SendMessage("Fire");
		gun.SendMessage("Fire");
		Assert.True(emitter.emit);
		Assert.NotNull(GameObject.Find("One shot audio"));
		gun.SendMessage("StopFire");
		Assert.False(emitter.emit);

		// A particle collision and a shell hit together take 30 of the tank's 100.
		gun.SendMessage("OnParticleCollision", tank);
		Hit(shell, tank);
		Assert.Equal(70, tank.GetComponent<DamageReceiver_Simple>().hitPoints);
	}

	[Fact]
	public void TurretMissilesSeekTheNearestEnemyAndExplosionsFallOff()
	{
		TurretUpgrades();
		GameObject tank = Enemy("Tank", 20, 20);
		tank.GetComponent<DamageReceiver_Simple>().hitPoints = 1000;
		GameObject missile = Make("TurretMissile");
		missile.AddComponent<Rigidbody>().useGravity = false;
		TurretMissileScript script = missile.AddComponent<TurretMissileScript>();
		script.leadingPoint = missile.transform;
		Host.Frame();

		// The tank at (20, 20) is 45° up from the missile at the origin, and after the first frame
		// the missile has 85 × 0.02 = 1.7 of x velocity.
		Assert.Equal(tank.transform, script.closestTarget);
		Assert.Equal(45, script.targetRotation.z, 0);
		Assert.Equal(85 * 0.02f, missile.rigidbody.velocity.x, 3);

		GameObject blast = Host.Prefab(Make("TurretExplosion"));
		blast.AddComponent<TurretExplosion>();
		Object.Instantiate(blast, new Vector3(20, 17, 0), Quaternion.identity);
		Host.Frame();
		// The tank's box is 2.5 away within a radius of 5: (1 - 0.5) x (100 + 5).
		Assert.Equal(1000 - 52.5f, tank.GetComponent<DamageReceiver_Simple>().hitPoints, 3);
		// The explosion is gone within 2.1 seconds.
		Host.Run(2.1f);
		Assert.Null(GameObject.Find("TurretExplosion(Clone)"));
	}

	[Fact]
	public void TheOlderAimersFaceTheirTargets()
	{
		GameObject tank = Enemy("Tank", 10, 0);
		Logic();
		ShootAtEnemy catapult = Make("Catapult").AddComponent<ShootAtEnemy>();
		Gun(catapult.gameObject).AddComponent<Turret_FireScript_ParticleShooter>().gameObject.AddComponent<ParticleEmitter>().emit = false;
		Quaternion_UpVector barrel = Make("Barrel", "Untagged", 0, -5).AddComponent<Quaternion_UpVector>();
		barrel.forwardTurret = tank.transform;

		Host.Frame();

		// At speed 20 the 10 units take 0.5 s and the drop is 9.81 × 0.25 / 2 ≈ 1.23, giving a
		// pitch of atan(1.23 / 10) ≈ 7.0°.
		Assert.Equal(tank.transform, catapult.target);
		// eta = 10 / 20: the aim is raised by g eta² / 2.
		Assert.Equal(Mathf.Atan2(9.81f * 0.125f, 10) * Mathf.Rad2Deg, catapult.transform.eulerAngles.z, 2);
		Assert.True(catapult.GetComponentInChildren(typeof(ParticleEmitter)).particleEmitter.emit);
		// The barrel at (0, −5) is pointed at the tank at (10, 0), so its forward is the unit
		// vector of (10, 5).
		Near(new Vector3(10, 5, 0).normalized, barrel.transform.TransformDirection(Vector3.forward));

		// With no enemy left the catapult waits for the next one.
		Object.Destroy(tank);
		// Two frames with no enemy must raise no exception, and a new enemy at −10 then becomes
		// the target.
		Host.Frame();
		Host.Frame();
		Assert.Empty(Host.exceptions);
		GameObject next = Enemy("NextTank", -10, 0);
		Host.Frame();
		Assert.Equal(next.transform, catapult.target);
	}
}

public class TurretHealthTests : SceneTest
{
	[Fact]
	public void ATurretHasUpgradedHealthRegeneratesAndLeavesAPointerWhenItDies()
	{
		Logic_GUI logic = Logic();
		logic.turrets = 3;
		Upgrades upgrades = Upgrades();
		upgrades.turretMaxHealth = 50;
		upgrades.turretRegenRate = 2;
		GameObject chopper = Make("Chopper", "Player", 100, 40);
		GameObject pointer = Make("DeathPointer");
		pointer.AddComponent<TurretDeathPointer>().targetTest = chopper.transform;
		pointer.AddComponent<TurretDeathIcon_FollowCamera>();
		GameObject turret = Make("MachineGunTurret", "Ally", 10, 0);
		turret.AddComponent<Rigidbody>().useGravity = false;
		Turret_Health health = turret.AddComponent<Turret_Health>();
		health.deathPointer = Host.Prefab(pointer);
		health.detonationDelay = 0.1f;
		GameObject bar = Make("TurretBar");
		bar.AddComponent<UIProgressBar>();
		bar.AddComponent<Turret_Health_Bar>().rootObject = turret;
		Host.Frame();
		// The upgrade of 50 gives the turret 150 hit points.
		Assert.Equal(150, health.hitPoints);

		turret.SendMessage("ApplyDamage", 75);
		Host.Frame();
		// With 75 of 150 left, the bar shows half.
		Assert.Equal(0.5f, bar.GetComponent<UIProgressBar>().Value);
		Host.Run(2);
		// Two seconds at regen rate 2 add 4: 75 + 4 = 79.
		Assert.Equal(79, health.hitPoints);

		// Two hits of 100 destroy the turret after the 0.1 detonation delay. This lowers the
		// level's turret count from 3 to 2 and leaves a pointer clone behind.
		turret.SendMessage("ApplyDamage", 100);
		turret.SendMessage("ApplyDamage", 100);
		Host.Run(0.2f);
		Assert.False(turret);
		Assert.Equal(2, logic.turrets);
		GameObject left = GameObject.Find("DeathPointer(Clone)");
		// The pointer turns its local y to the planar angle toward the chopper, and its icon is
		// kept within 25 across and 20 below the chopper.
		Near(new Vector3(75, 20, 0), left.transform.position);
		// From the chopper at (100, 40) the icon sits at 100 − 25 = 75 and 40 − 20 = 20, and the
		// angle is atan2(20, 25) ≈ 38.7°.
		Assert.Equal(Mathf.Atan2(20, 25) * Mathf.Rad2Deg, left.transform.localEulerAngles.y, 2);
	}
}

public class ArtilleryTests : SceneTest
{
	[Fact]
	public void TheRotatorTurnsTheGunsFollowAndShellsFlyWhileFireIsOn()
	{
		Logic();
		Upgrades().turretFireRate = 0.1f;
		GameObject shell = Make("Shell", "Shot");
		shell.AddComponent<Rigidbody>().useGravity = false;
		shell.AddComponent<Collider>();
		Turret_RigidbodyShotDamage shellDamage = Host.Prefab(shell).AddComponent<Turret_RigidbodyShotDamage>();
		ArtilleryRotatorScript rotator = Make("ArtilleryRotator").AddComponent<ArtilleryRotatorScript>();
		GameObject gun = Make("ArtilleryGun");
		gun.AddComponent<Collider>();
		gun.AddComponent<ArtilleryRotateTo>();
		gun.AddComponent<Turret_ArtilleryLauncher>().projectile = shellDamage;
		Input.SetAxis("Artillery", 1);

		// With the Artillery axis held at 1, the rotator reaches 7° in 0.2 s and the gun follows
		// to the same angle; no shell flies until fire is switched on.
		Host.Run(0.2f);
		Assert.Equal(7, rotator.transform.eulerAngles.z, 3);
		Assert.Equal(7, gun.transform.eulerAngles.z, 3);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Shot"));

		// The first UpdateFire switches fire on; the second one, below, switches it off.
		rotator.SendMessage("UpdateFire");
		// One shell at once, the next after fireRate 0.5 less the 0.1 upgrade.
		Host.Run(0.44f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Shot").Length);
		rotator.SendMessage("UpdateFire");
		Host.Run(1);
		// With fire off, no shell is added in a full second.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Shot").Length);
	}

	[Fact]
	public void Fire3FiresTheLaunchersUnderBothFireScripts()
	{
		Logic();
		Upgrades();
		GameObject shell = Make("Shell", "Shot");
		shell.AddComponent<Rigidbody>();
		shell.AddComponent<Collider>();
		Turret_RigidbodyShotDamage shellDamage = Host.Prefab(shell).AddComponent<Turret_RigidbodyShotDamage>();
		GameObject battery = Make("Battery");
		battery.AddComponent<Collider>();
		battery.AddComponent<ArtilleryFireScript>();
		Child(battery, "Gun").AddComponent<Turret_RigidbodyLauncher>().projectile = shellDamage;
		GameObject auto = Make("AutoBattery");
		auto.AddComponent<Collider>();
		auto.AddComponent<ArtilleryAutoFireScript>();
		Child(auto, "Gun").AddComponent<Turret_RigidbodyLauncher>().projectile = shellDamage;

		Host.Frame();
		// Nothing fires until Fire3. One press then fires the launchers under both
		// ArtilleryFireScript and ArtilleryAutoFireScript, one shell each.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Shot"));
		Input.SetButton("Fire3", true);
		Host.Frame();
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Shot").Length);
	}
}
