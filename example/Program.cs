/*
 * Builds a small scene in code (an interface object with counters, a camera, ground, a home base,
 * a player chopper with a cannon child, a repair pad, soldier and boss prefabs and an enemy base
 * with a spawner), then runs 8 seconds of game time in 16 half-second steps with scripted input.
 * Every object meant only as a copy source goes through Host.Prefab before the first frame, which
 * takes it out of the scene. After each step it prints the chopper's position and what the scripts
 * wrote into labels, counters and the cannon's emitter. The exit code is 1 if any script callback
 * threw.
 */
using System;
using UnityEngine;

/// <summary>
/// Does the host's part for one short level: builds the objects the scripts look up, runs some
/// seconds of game time with scripted input and prints what the scripts computed.
/// </summary>
public static class Program
{
	static GameObject Make(string name, string tag, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static SpriteText Label(string name)
	{
		return Make(name, "Untagged", Vector3.zero).AddComponent<SpriteText>();
	}

	static GameObject Chopper()
	{
		GameObject chopper = Make("Chopper", "Player", new Vector3(0, 1, 0));
		chopper.AddComponent<Rigidbody>();
		chopper.AddComponent<Collider>().size = new Vector3(2, 1, 1);
		chopper.AddComponent<AudioSource>();
		chopper.AddComponent<Player_HelicopterControl>().chopperSound = chopper.audio;
		chopper.AddComponent<Player_Health>();
		chopper.AddComponent<CiviliansOnBoard>().spawnPosition = chopper.transform;
		chopper.AddComponent<FireScript>();
		GameObject cannon = Make("ChopperBullets", "Untagged", new Vector3(1, 0.8f, 0), chopper.transform);
		ParticleEmitter emitter = cannon.AddComponent<ParticleEmitter>();
		emitter.emit = false;
		emitter.minEmission = emitter.maxEmission = 7;
		emitter.rndVelocity = new Vector3(0, 6, 0);
		cannon.AddComponent<FireScript_ParticleShooter>();
		cannon.AddComponent<PlayerCannonDamage_Particles>();
		return chopper;
	}

	public static int Main()
	{
		GameObject gameLogic = Make("GameLogic", "Untagged", Vector3.zero);
		Logic_GUI logic = gameLogic.AddComponent<Logic_GUI>();
		gameLogic.AddComponent<MoneyCounter>();
		SpriteText moneyLabel = gameLogic.AddComponent<SpriteText>();
		logic.armorBar = Make("ArmorBar", "Untagged", Vector3.zero);
		UIProgressBar armorBar = logic.armorBar.AddComponent<UIProgressBar>();
		logic.turretCounter = Label("TurretCounter");
		Make("Upgrades", "Untagged", Vector3.zero).AddComponent<Upgrades>();
		SpriteText civilianCounter = Label("CivilianCounter");
		// The MainCamera tag is what Camera.main looks up through FindWithTag.
		GameObject mainCamera = Make("Main Camera", "MainCamera", new Vector3(0, 1, 10));
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<ChopperCamera>();

		GameObject ground = Make("Ground", "Terrain", new Vector3(0, -0.5f, 0));
		ground.AddComponent<Collider>().size = new Vector3(2000, 1, 20);
		GameObject homeBase = Make("HomeBase", "Base", new Vector3(-20, 2, 0));
		homeBase.AddComponent<Rigidbody>().useGravity = false;
		homeBase.AddComponent<Collider>().size = new Vector3(8, 4, 4);
		homeBase.AddComponent<Base_Health>().activateOnDeath = Make("GameOverPanel", "Untagged", Vector3.zero);
		GameObject chopper = Chopper();
		RepairPad repairPad = Make("RepairPad", "HeliPad", new Vector3(0, 0.1f, 0)).AddComponent<RepairPad>();
		// This is a second, separate chopper. Host.Prefab takes it and its ChopperBullets child
		// out of the scene, so it is never found, woken or updated, and only Instantiate copies
		// it.
		repairPad.chopperPrefab = Host.Prefab(Chopper());
		chopper.GetComponent<CiviliansOnBoard>().civilianPrefab = Host.Prefab(Make("Civilian", "Untagged", Vector3.zero));

		GameObject soldier = Make("EnemySoldier", "Enemy", Vector3.zero);
		soldier.AddComponent<CharacterController>();
		soldier.AddComponent<EnemySoldierAI>();
		Make("EnemyBossSpawner", "Untagged", new Vector3(300, 5, 0)).AddComponent<EnemyBossSpawner>().boss = Host.Prefab(Make("Boss", "Enemy", Vector3.zero));
		GameObject enemyBase = Make("EnemyBase", "Enemy", new Vector3(120, 2, 0));
		enemyBase.AddComponent<Collider>().size = new Vector3(6, 4, 4);
		enemyBase.AddComponent<DamageReceiver_EnemyBase>();
		EnemySpawner spawner = Make("EnemySpawner", "Untagged", new Vector3(116, 1, 0), enemyBase.transform).AddComponent<EnemySpawner>();
		spawner.projectile = Host.Prefab(soldier);
		spawner.reloadTime = 2;

		// Each step is Host.Run(0.5f), which is 25 frames of 0.02 s. Vertical stays 0.5
		// throughout, and Horizontal is -0.3 for steps 3 to 8 (t = 1 to 4 s). Fire1 is then held
		// from step 9 to the end, and GetButtonDown sees it only on frame 200, the first frame of
		// step 9.
		Input.SetAxis("Vertical", 0.5f);
		for (int step = 1; step <= 16; step++) {
			if (step == 3) Input.SetAxis("Horizontal", -0.3f);
			if (step == 9) {
				Input.SetAxis("Horizontal", 0);
				Input.SetButton("Fire1", true);
			}
			Host.Run(0.5f);
			Vector3 position = chopper.transform.position;
			// Time.time is read outside a fixed step, so it is the frame time: 0.50 after step 1
			// and 8.00 after step 16.
			Console.WriteLine("t={0,5:F2}  chopper=({1,6:F1}, {2,5:F1})  height={3,5:F1}  {4}  kills={5}  armour={6:F2}  turrets {7}  civilians {8}  cannon={9}",
				Time.time, position.x, position.y, chopper.GetComponent<Player_HelicopterControl>().distanceToGround, moneyLabel.Text, logic.kills,
				armorBar.Value, logic.turretCounter.Text, civilianCounter.Text, chopper.GetComponentInChildren(typeof(ParticleEmitter)).particleEmitter.emit ? "firing" : "idle");
		}
		Console.WriteLine("enemies spawned: {0}", spawner.spawnedCount);
		// The run only logged the exceptions that escaped a callback or coroutine; this is where
		// they decide the exit code.
		if (Host.exceptions.Count > 0) {
			Console.WriteLine("{0} exceptions in the scripts", Host.exceptions.Count);
			return 1;
		}
		return 0;
	}
}
