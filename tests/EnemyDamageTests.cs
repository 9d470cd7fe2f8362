/*
 * Checks how hits travel from a contact or a child object to a damage receiver, and what happens
 * when the receiver dies. Damage is sent as an ApplyDamage message. Armor is taken off each hit,
 * the health bars read the remaining fraction, spawned text clones show the figures, and kills,
 * money, experience and follow-up objects change on death. ContactScene and Target give the
 * contact tests shared victims with 1000 hit points, and Health reads them back.
 */
using UnityEngine;
using Xunit;

public class EnemyDamageTests : SceneTest
{
	[Fact]
	public void SendDamageUpPassesTheHitToTheReceiverAbove()
	{
		Logic();
		GameObject tank = Make("Tank", "Enemy");
		DamageReceiver_Simple receiver = tank.AddComponent<DamageReceiver_Simple>();
		GameObject turret = Child(tank, "TankTurret");
		turret.AddComponent<SendDamageUp>();
		Host.Frame();

		// The turret has no receiver of its own, so its 30 damage lands on the tank above it: 100
		// becomes 70.
		turret.SendMessage("ApplyDamage", 30f);

		Assert.Equal(70, receiver.hitPoints);
	}
}

public class EnemyDamageJobTests : SceneTest
{
	/// <summary>
	/// Makes a SpriteText prefab; the receivers spawn clones of it, found later by name plus
	/// "(Clone)".
	/// </summary>
	static GameObject Text(string name) { return Host.Prefab(Make(name)).AddComponent<SpriteText>().gameObject; }

	[Fact]
	public void AnEnemyBaseTakesArmouredHitsThenDetonatesOnceAndPaysOut()
	{
		Logic_GUI logic = Logic();
		logic.income = 0;
		EnemyBossSpawner bossSpawner = Make("EnemyBossSpawner").AddComponent<EnemyBossSpawner>();
		GameObject nextBase = Make("EnemyBase2", "Enemy");
		// The next base starts inactive; the dying base is expected to switch it on.
		nextBase.active = false;
		GameObject enemyBase = Make("EnemyBase", "Enemy");
		DamageReceiver_EnemyBase receiver = enemyBase.AddComponent<DamageReceiver_EnemyBase>();
		receiver.armor = 4;
		receiver.worth = 20;
		receiver.textDamage = Text("DamageText");
		receiver.textMoney = Text("MoneyText");
		receiver.numberSpawnLocation = enemyBase.transform;
		receiver.nextSpawnToActivate = nextBase;
		EnemySpawner spawner = Child(enemyBase, "EnemySpawner").AddComponent<EnemySpawner>();
		spawner.projectile = Host.Prefab(Make("Soldier"));
		GameObject bar = Make("BaseBar");
		bar.AddComponent<UIProgressBar>();
		bar.AddComponent<DamageReceiver_EnemyBase_HealthBarUpdater>().rootObject = enemyBase;
		Host.Frame();

		enemyBase.SendMessage("ApplyDamage", 54);
		Host.Frame();
		// A hit of 54 less armor 4 deals the 50 shown, and the bar then reads half.
		Assert.Equal(0.5f, bar.GetComponent<UIProgressBar>().Value);
		Assert.Equal("50", GameObject.Find("DamageText(Clone)").GetComponent<SpriteText>().Text);
		Assert.Equal(7.9f, spawner.reloadTime, 4);

		// The two further hits of 60, less armor each time, are enough to destroy the base. The
		// test expects that to count as one kill, raise money to 120, give 10 experience, show a
		// "$20" clone and add exactly one destroyed base to the boss spawner.
		enemyBase.SendMessage("ApplyDamage", 60);
		enemyBase.SendMessage("ApplyDamage", 60);
		Host.Run(0.2f);

		Assert.False(enemyBase);
		Assert.Equal(1, logic.kills);
		Assert.Equal(120, logic.money);
		Assert.Equal(10, logic.exp);
		Assert.Equal("$20", GameObject.Find("MoneyText(Clone)").GetComponent<SpriteText>().Text);
		Assert.Equal(1, bossSpawner.numberDestroyed);
		Assert.True(nextBase.active);
	}

	[Fact]
	public void ASimpleReceiverIgnoresWeakHitsAndLeavesItsSmokeBehind()
	{
		Logic_GUI logic = Logic();
		GameObject tank = Make("Tank", "Enemy");
		DamageReceiver_Simple receiver = tank.AddComponent<DamageReceiver_Simple>();
		receiver.armor = 30;
		receiver.worth = 5;
		receiver.textDamage = Text("DamageText");
		receiver.textMoney = Text("MoneyText");
		receiver.numberSpawnLocation = tank.transform;
		receiver.deadReplacement = Host.Prefab(Make("Wreck")).AddComponent<Rigidbody>();
		ParticleEmitter smoke = Child(tank, "Smoke").AddComponent<ParticleEmitter>();
		smoke.emit = false;
		GameObject bar = Make("TankBar");
		bar.AddComponent<UIProgressBar>();
		bar.AddComponent<DamageReceiver_Simple_HealthBarUpdater>().rootObject = tank;
		Host.Frame();

		// The 20 damage is below armor 30, so it shows "0" and hit points stay at 100.
		tank.SendMessage("ApplyDamage", 20);
		Assert.Equal(100, receiver.hitPoints);
		Assert.Equal("0", GameObject.Find("DamageText(Clone)").GetComponent<SpriteText>().Text);
		tank.SendMessage("ApplyDamage", 105);
		Host.Frame();
		// A hit of 105 less 30 takes 75 of 100, and the bar reads 0.25.
		Assert.Equal(0.25f, bar.GetComponent<UIProgressBar>().Value);
		tank.SendMessage("ApplyDamage", 200);
		// The heavy hit turns the smoke on, and the final hit followed by a frame removes the
		// tank.
		Assert.True(smoke.emit);
		tank.SendMessage("ApplyDamage", 200);
		Host.Frame();

		Assert.False(tank);
		Assert.Equal(1, logic.kills);
		Assert.Equal("$5", GameObject.Find("MoneyText(Clone)").GetComponent<SpriteText>().Text);
		Assert.NotNull(GameObject.Find("Wreck(Clone)"));
		Assert.False(smoke.emit);
		Assert.True(smoke);
		// On death the smoke is turned off but kept, unparented, so it outlives the tank; a wreck
		// clone takes the tank's place.
		Assert.Null(smoke.transform.parent);
	}

	[Fact]
	public void TheBossTakesDamageFromItsPartsAndItsDeathShowsTheWinScreen()
	{
		Logic_GUI logic = Logic();
		logic.income = 0;
		GameObject winScreen = Make("WinScreenPanelRoot");
		GameObject winText = Child(winScreen, "WinText");
		winText.active = false;
		GameObject boss = Make("Boss", "Enemy");
		DamageReceiver_Boss receiver = boss.AddComponent<DamageReceiver_Boss>();
		receiver.armor = 10;
		receiver.worth = 500;
		receiver.textDamage = Text("DamageText");
		receiver.numberSpawnLocation = boss.transform;
		GameObject cannon = Child(boss, "BossCannon");
		cannon.AddComponent<ChildDamage>();
		GameObject bar = Make("BossBar");
		bar.AddComponent<UIProgressBar>();
		bar.AddComponent<DamageReceiver_Boss_HealthBarUpdater>().rootObject = boss;
		Host.Frame();

		// The cannon's ChildDamage passes the hit to the boss: 50 less armor 10 leaves 60 of 100,
		// so the bar reads 0.6 and the text shows "40".
		cannon.SendMessage("ApplyDamage", 50);
		Host.Frame();
		Assert.Equal(60, receiver.hitPoints);
		Assert.Equal(0.6f, bar.GetComponent<UIProgressBar>().Value, 4);
		Assert.Equal("40", GameObject.Find("DamageText(Clone)").GetComponent<SpriteText>().Text);

		// A hit of 70 less 10 takes the last 60. With income zeroed, the 600 in money is checked
		// with the boss's worth of 500, and the inactive win text is switched on.
		boss.SendMessage("ApplyDamage", 70);
		Host.Frame();
		Assert.False(boss);
		Assert.Equal(1, logic.kills);
		Assert.Equal(600, logic.money, 0);
		Assert.True(winText.active);
	}

	GameObject player, ally, enemy, treads, blades;

	/// <summary>
	/// Builds three 1000-point targets tagged Player, Ally and Enemy, plus Enemy-tagged treads and
	/// Player-tagged blades as damage sources.
	/// </summary>
	void ContactScene()
	{
		Logic();
		player = Target("Chopper", "Player");
		ally = Target("Turret", "Ally");
		enemy = Target("Tank", "Enemy");
		treads = Make("Treads", "Enemy");
		treads.AddComponent<TankTreadDamage>();
		blades = Make("Blades", "Player");
		blades.AddComponent<ChopterBladeDamage>();
	}

	[Fact]
	public void EachContactSendsItsDamageToTheRightObject()
	{
		ContactScene();
		GameObject gun = Make("EnemyGun", "Enemy");
		ParticleEmitter emitter = gun.AddComponent<ParticleEmitter>();
		emitter.rndVelocity = new Vector3(0, 3, 0);
		emitter.maxEmission = 9;
		Enemy_ParticleDamage particles = gun.AddComponent<Enemy_ParticleDamage>();
		GameObject shell = Make("Shell");
		shell.AddComponent<CrappyCollisionDamage>();
		GameObject crate = Target("Crate", "Pickup");
		crate.AddComponent<CrappyCollisionDamageOnSelf>();
		GameObject spray = Make("Spray");
		spray.AddComponent<CrappyCollisionDamage_Particle>();
		GameObject rock = Target("Rock", "Untagged");
		rock.AddComponent<Rigidbody>().useGravity = false;
		rock.rigidbody.velocity = new Vector3(3, 0, 0);
		rock.rigidbody.mass = 2;
		rock.AddComponent<CrappyCollisionDamage_Velocity>();
		Host.Frame();

		Touch(treads, player);
		Touch(treads, enemy);
		// The treads hurt the player by 1 but leave the Enemy-tagged tank untouched.
		Assert.Equal(999, Health(player));
		Assert.Equal(1000, Health(enemy));
		// The particle damage reads its spread from rndVelocity.y 3 and its fire rate from
		// maxEmission 9, and sets the emitter's forward velocity to 35.
		Assert.Equal(3, particles.baseSpread);
		Assert.Equal(9, particles.baseFireRate);
		Assert.Equal(35, emitter.localVelocity.z);
		gun.SendMessage("OnParticleCollision", ally);
		Assert.Equal(990, Health(ally));
		Hit(shell, enemy);
		Assert.Equal(990, Health(enemy));
		Hit(crate, enemy);
		// CrappyCollisionDamageOnSelf hurts its own object, so the crate loses 10 while the enemy
		// stays at 990.
		Assert.Equal(990, Health(crate));
		spray.SendMessage("OnParticleCollision", player);
		Assert.Equal(989, Health(player));
		Hit(rock, enemy);
		// The moving rock, of mass 2 at speed 3, takes the same 180 off the enemy and off itself.
		Assert.Equal(990 - 180, Health(enemy));
		Assert.Equal(1000 - 180, Health(rock));
		Touch(blades, enemy);
		Touch(blades, player);
		// The blades hit the enemy for 1 but spare the Player-tagged chopper.
		Assert.Equal(809, Health(enemy));
		Assert.Equal(989, Health(player));
	}

	static GameObject Target(string name, string tag)
	{
		GameObject go = Make(name, tag);
		go.AddComponent<Collider>();
		// 1000 hit points keep every target alive, so each check reads a plain subtraction.
		go.AddComponent<DamageReceiver_Simple>().hitPoints = 1000;
		return go;
	}

	static float Health(GameObject go) { return go.GetComponent<DamageReceiver_Simple>().hitPoints; }

	[Fact]
	public void StayingContactHitsOncePerDelaySharedByAllColliders()
	{
		ContactScene();
		Host.Frame();

		Touch(treads, player, "OnTriggerStay");
		Touch(treads, ally, "OnTriggerStay");
		Touch(blades, enemy, "OnTriggerStay");
		// Before the delay runs out, only the first staying contact from each source lands, even
		// when the contact changes target or arrives as an enter. Every target therefore ends one
		// point down.
		Touch(blades, enemy, "OnTriggerStay");
		Touch(treads, ally, "OnTriggerEnter");
		Touch(treads, player, "OnTriggerStay");
		Assert.Equal(999, Health(player));
		Assert.Equal(999, Health(ally));
		Assert.Equal(999, Health(enemy));

		// After 0.12 s the shared delay has passed, and one more stay from each source lands
		// again.
		Host.Run(0.12f);
		Touch(treads, ally, "OnTriggerStay");
		Touch(blades, enemy, "OnTriggerStay");
		Assert.Equal(998, Health(ally));
		Assert.Equal(998, Health(enemy));
	}
}
