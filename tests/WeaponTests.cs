/*
 * Scene tests for the player's weapons and plain launchers. They cover the particle cannon with
 * its upgrades and shot sounds, and the missile launcher with its clip, reload bar, homing and
 * explosion. They also cover the rigidbody launchers and the simple spawner. Cannon and
 * MissileLevel build the shared pieces, and Count tallies untagged objects by name, chiefly the
 * one-shot sound objects. Tests step the scene with Host.Frame and Host.Run and check emitter
 * settings, fired velocities, ammo text and hit points.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : SceneTest
{
	static int Count(string name) { return GameObject.FindGameObjectsWithTag("Untagged").Count(go => go.name == name); }

	/// <summary>
	/// Adds a child named ChopperBullets with emission off, a vertical spread of 6 and emission
	/// from minEmission to 7; the clip length sets how long each shot sound object lives.
	/// </summary>
	static GameObject Cannon(GameObject parent, float minEmission, float clipLength)
	{
		GameObject cannon = Child(parent, "ChopperBullets");
		ParticleEmitter emitter = cannon.AddComponent<ParticleEmitter>();
		emitter.emit = false;
		emitter.rndVelocity = new Vector3(0, 6, 0);
		emitter.minEmission = minEmission;
		emitter.maxEmission = 7;
		cannon.AddComponent<FireScript_ParticleShooter>().clip = new AudioClip { length = clipLength };
		return cannon;
	}

	[Fact]
	public void TheCannonFiresWhileHeldWithUpgradedSpreadRateAndDamage()
	{
		Upgrades upgrades = Upgrades();
		upgrades.playerCannonSpread = 2;
		upgrades.playerCannonFireRate = 3;
		upgrades.playerCannonDamage = 2.5f;
		GameObject chopper = Make("Chopper", "Player");
		chopper.AddComponent<FireScript>();
		GameObject cannon = Cannon(chopper, 7, 0.5f);
		cannon.AddComponent<PlayerCannonDamage_Particles>();
		DamageReceiver_Simple tank = Make("Tank", "Enemy").AddComponent<DamageReceiver_Simple>();
		Logic();
		ParticleEmitter emitter = cannon.particleEmitter;

		// Spread upgrade 2 cuts the spread from 6 to 4, and fire-rate upgrade 3 lifts both
		// emission bounds to 10.
		Host.Frame();
		Assert.Equal(4, emitter.rndVelocity.y);
		Assert.Equal(10, emitter.minEmission);
		Assert.Equal(10, emitter.maxEmission);

		Input.SetButton("Fire1", true);
		Host.Run(0.2f);
		Assert.True(emitter.emit);
		AudioSource shot = GameObject.Find("One shot audio").audio;
		Assert.True(shot.isPlaying);
		Assert.Equal(0.3f, shot.volume);

		Input.SetButton("Fire1", false);
		Host.Frame();
		Assert.False(emitter.emit);
		// The 0.5 s clip has ended, so its sound object is gone.
		Host.Run(0.5f);
		Assert.Equal(0, Count("One shot audio"));

		cannon.SendMessage("OnParticleCollision", tank.gameObject);
		// One particle hit with damage upgrade 2.5 takes 12.5 of 100.
		Assert.Equal(87.5f, tank.hitPoints);
	}

	[Fact]
	public void ShotSoundsWaitOneOverMinEmissionButNoLessThanAFloor()
	{
		GameObject slowTurret = Make("SlowTurret");
		slowTurret.AddComponent<FireScript_OnUpdate>();
		// A minEmission of 4 gives 3 sounds in a second, but 20 gives only 10, so the gap between
		// sounds is held to a floor; the 10 s clips keep every sound alive to be counted.
		Cannon(slowTurret, 4, 10);
		Host.Run(1);
		Assert.Equal(3, Count("One shot audio"));

		// The reset clears the scene, so the second count sees only the fast turret's sounds.
		Host.Reset();
		GameObject fastTurret = Make("FastTurret");
		fastTurret.AddComponent<FireScript_OnUpdate>();
		Cannon(fastTurret, 20, 10);
		Host.Run(1);
		Assert.Equal(10, Count("One shot audio"));
	}

	static PlayerMissileLauncher MissileLevel(Upgrades upgrades)
	{
		Make("MissilesText").AddComponent<SpriteText>();
		GameObject bar = Make("ReloadBar");
		bar.AddComponent<UIProgressBar>();
		bar.AddComponent<ReloadTimeBar_Updater>();
		Make("ShootingCursor", "Untagged", 30, 10);
		GameObject missile = Make("PlayerMissile");
		missile.AddComponent<Rigidbody>().useGravity = false;
		missile.AddComponent<Collider>();
		missile.AddComponent<PlayerMissileScript>().leadingPoint = Child(missile, "Nose").transform;
		GameObject chopper = Make("Chopper", "Player", 0, 10);
		chopper.AddComponent<Collider>();
		chopper.AddComponent<FireScript>();
		GameObject launcher = Child(chopper, "MissileLauncher");
		// A yaw of 90 points the launcher along +x, so missiles leave at (20, 0, 0).
		launcher.transform.eulerAngles = new Vector3(0, 90, 0);
		PlayerMissileLauncher missiles = launcher.AddComponent<PlayerMissileLauncher>();
		missiles.projectile = Host.Prefab(missile).rigidbody;
		return missiles;
	}

	[Fact]
	public void MissilesEmptyTheClipThenReloadWhileTheBarDrains()
	{
		Upgrades upgrades = Upgrades();
		upgrades.playerMissileReloadRate = 0.5f;
		upgrades.playerMissileClipCapacity = 1.5f;
		PlayerMissileLauncher missiles = MissileLevel(upgrades);
		SpriteText text = GameObject.Find("MissilesText").GetComponent<SpriteText>();
		UIProgressBar bar = GameObject.Find("ReloadBar").GetComponent<UIProgressBar>();
		Input.SetButton("Fire2", true);

		Host.Frame();
		Assert.Equal("x 1", text.Text);
		Rigidbody fired = GameObject.Find("PlayerMissile(Clone)").rigidbody;
		Near(new Vector3(20, 0, 0), fired.velocity);
		// The fired missile ignores collisions with the collider at the launcher's root, the
		// chopper.
		Assert.True(Physics.GetIgnoreCollision(fired.collider, missiles.transform.root.collider));

		// The next missile waits about half a second: the text still shows 1 after 0.5 s and 0 a
		// frame later.
		Host.Run(0.5f);
		Assert.Equal("x 1", text.Text);
		Host.Frame();
		Assert.Equal("x 0", text.Text);

		Host.Frame();
		// An empty clip starts the reload, and one frame in, the bar has drained to 0.995.
		Assert.True(missiles.isReloading);
		Host.Frame();
		Assert.Equal(0.995f, bar.Value, 4);
		// reloadTime 2 less the 0.5 upgrade; the capacity 2 + 1.5 is truncated to 3
		Host.Run(1.44f);
		Assert.Equal("x 0", text.Text);
		// With a reload of 1.5 s the clip is still empty at 1.44 and refilled to 3 by 1.48.
		Host.Run(0.04f);
		Assert.Equal("x 3", text.Text);
		Assert.False(missiles.isReloading);
	}

	[Fact]
	public void AMissileHomesOnTheEnemyNearestTheCursorAndHitsWithUpgradedDamage()
	{
		Upgrades upgrades = Upgrades();
		upgrades.playerMissileGuidance = 0.5f;
		upgrades.playerMissileDamage = 5;
		PlayerMissileLauncher missiles = MissileLevel(upgrades);
		Logic();
		GameObject nearCursor = Make("NearCursor", "Enemy", 31, 30);
		nearCursor.AddComponent<Collider>();
		nearCursor.AddComponent<DamageReceiver_Simple>();
		Make("NearChopper", "Enemy", 3, 10);
		Host.Frame();

		missiles.SendMessage("AltFire");
		PlayerMissileScript missile = GameObject.Find("PlayerMissile(Clone)").GetComponent<PlayerMissileScript>();
		// The cursor at (30, 10) is about 20 from NearCursor and 27 from NearChopper, so the
		// missile picks NearCursor even though NearChopper is 3 from the chopper. The guidance of
		// 0.5 gives smooth 1.5.
		Assert.Equal(nearCursor.transform, missile.closestTarget);
		Assert.Equal(1.5f, missile.smooth);
		Host.Run(0.5f);
		float heading = Mathf.DeltaAngle(0, missile.transform.eulerAngles.z);
		// After 0.5 s the missile has turned part way, past 1° but short of its target rotation,
		// and it stays in the z = 0 plane.
		Assert.True(heading > 1 && heading < missile.targetRotation.z, "heading " + heading);
		Assert.Equal(0, missile.transform.position.z, 3);

		Hit(missile.gameObject, nearCursor);
		// With damage upgrade 5, the hit takes 15 of 100.
		Assert.Equal(85, nearCursor.GetComponent<DamageReceiver_Simple>().hitPoints);
	}

	[Fact]
	public void MissileExplosionDamageFallsOffWithDistanceAndPushesBodies()
	{
		Upgrades().playerMissileDamage = 5;
		Logic();
		GameObject close = Make("Close", "Enemy", 4.5f, 0);
		close.AddComponent<Collider>();
		close.AddComponent<Rigidbody>().useGravity = false;
		DamageReceiver_Simple closeHealth = close.AddComponent<DamageReceiver_Simple>();
		closeHealth.hitPoints = 1000;
		GameObject far = Make("Far", "Enemy", 9, 0);
		far.AddComponent<Collider>();
		DamageReceiver_Simple farHealth = far.AddComponent<DamageReceiver_Simple>();
		Host.Frame();

		Object.Instantiate(Host.Prefab(Make("MissileExplosion")).AddComponent<PlayerMissileExplosion>().gameObject, Vector3.zero, Quaternion.identity);
		Host.Frame();

		// The nearest face is 4 away within a radius of 5: (1 - 0.8) x (100 + 5).
		Assert.Equal(1000 - 21, closeHealth.hitPoints, 3);
		// Far at 9 lies beyond the radius of 5 and keeps its 100, while Close is pushed along +x.
		Assert.Equal(100, farHealth.hitPoints);
		Assert.True(close.rigidbody.velocity.x > 0);
		Host.Run(2.1f);
		Assert.Null(GameObject.Find("MissileExplosion(Clone)"));
	}

	[Fact]
	public void LaunchersFireCopiesWithTheirVelocityAndKeepTheirReloadAndClipRules()
	{
		GameObject shell = Make("Shell", "Shell");
		shell.AddComponent<Rigidbody>().useGravity = false;
		Rigidbody prefab = Host.Prefab(shell).rigidbody;
		RidigbodyLauncher launcher = Make("Launcher").AddComponent<RidigbodyLauncher>();
		launcher.transform.eulerAngles = new Vector3(0, 90, 0);
		launcher.projectile = prefab;
		launcher.clip = new AudioClip { length = 1 };
		RidigbodyLauncher_AltFire clipLauncher = Make("ClipLauncher").AddComponent<RidigbodyLauncher_AltFire>();
		clipLauncher.projectile = prefab;
		clipLauncher.clipCapacity = clipLauncher.ammoCount = 2;
		clipLauncher.reloadTime = 1;
		GameObject arm = Make("Arm");
		arm.transform.eulerAngles = new Vector3(0, 0, 90);
		RidigbodyLauncher_Updated armLauncher = Child(arm, "ArmLauncher").AddComponent<RidigbodyLauncher_Updated>();
		armLauncher.projectile = prefab;
		Host.Frame();

		launcher.SendMessage("Fire");
		launcher.SendMessage("Fire");
		GameObject[] shells = GameObject.FindGameObjectsWithTag("Shell");
		Assert.Single(shells);
		// The second Fire comes before the reload ends, so only one shell flies, at 20 along +x.
		Near(new Vector3(20, 0, 0), shells[0].rigidbody.velocity);
		Assert.NotNull(GameObject.Find("One shot audio"));

		armLauncher.SendMessage("Fire");
		// The arm's roll of 90 about z sends the child launcher's shell along +y.
		Near(new Vector3(0, 20, 0), GameObject.FindGameObjectsWithTag("Shell")[1].rigidbody.velocity);

		clipLauncher.SendMessage("AltFire");
		Host.Run(0.52f);
		clipLauncher.SendMessage("AltFire");
		// Two AltFires 0.52 s apart empty the two-round clip. The third, another 0.52 s later, is
		// still inside the 1 s reload and fires nothing, which leaves four shells in all.
		Assert.Equal(0, clipLauncher.ammoCount);
		Host.Run(0.52f);
		clipLauncher.SendMessage("AltFire");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Shell").Length);
		Host.Run(0.5f);
		// Once the reload ends, the clip is full again at 2.
		Assert.Equal(2, clipLauncher.ammoCount);
	}

	[Fact]
	public void TheSimpleSpawnerCopiesEveryReloadTimeWhileItHasAmmo()
	{
		GameObject crate = Host.Prefab(Make("Crate", "Pickup"));
		SimpleSpawner spawner = Make("CrateSpawner", "Untagged", 3, 4).AddComponent<SimpleSpawner>();
		spawner.projectile = crate;
		SimpleSpawner empty = Make("EmptySpawner").AddComponent<SimpleSpawner>();
		empty.projectile = crate;
		empty.ammoCount = 0;

		Host.Run(1.1f);

		// In 1.1 s the spawner makes 3 crates at its own position (3, 4); with ammoCount 0 the
		// other spawner makes none.
		Assert.Equal(3, spawner.spawnedCount);
		Assert.Equal(0, empty.spawnedCount);
		Near(new Vector3(3, 4, 0), GameObject.FindWithTag("Pickup").transform.position);
	}
}
