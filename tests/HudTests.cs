/*
 * Checks that the HUD follows Logic_GUI and the home base. The tests cover income flowing into
 * money and the money label, the stat labels, armour bar and turret counter, and the base's
 * upgraded health, regeneration and death. Each test builds its objects with the SceneTest helpers
 * and advances time with Host.Frame or Host.Run before asserting.
 */
using UnityEngine;
using Xunit;

public class HudTests : SceneTest
{
	[Fact]
	public void MoneyRisesByIncomeEachIntervalAndTheLabelShowsIt()
	{
		Logic_GUI logic = Logic();
		logic.gameObject.AddComponent<MoneyCounter>();
		logic.income = 5;
		logic.incomeInterval = 0.5f;

		// The first frame already pays one income of 5. The next payment needs the full 0.5 s
		// interval and then one more frame, so money is still 105 after Host.Run(0.5f) and becomes
		// 110 only on the frame after it.
		Host.Frame();
		Assert.Equal(105, logic.money);
		Host.Run(0.5f);
		Assert.Equal(105, logic.money);
		Host.Frame();
		Assert.Equal(110, logic.money);
		Assert.Equal("$ 110", logic.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void TheStatLabelsArmourBarAndTurretCounterFollowTheLogic()
	{
		Logic_GUI logic = Logic();
		logic.kills = 7;
		logic.deaths = 2;
		logic.civiliansSaved = 4;
		logic.turrets = 3;
		logic.armor = 30;
		logic.armorMax = 120;
		SpriteText kills = Label<GetStats_Kills>(logic);
		SpriteText deaths = Label<GetStats_Deaths>(logic);
		SpriteText saved = Label<GetStats_Civilans>(logic);

		Host.Frame();

		Assert.Equal("7", kills.Text);
		Assert.Equal("2", deaths.Text);
		Assert.Equal("4", saved.Text);
		// With 30 armour out of 120, the bar is expected to fill to 30 / 120 = 0.25.
		Assert.Equal(0.25f, logic.armorBar.GetComponent<UIProgressBar>().Value);
		Assert.Equal("3 / 25", logic.turretCounter.Text);
	}

	/// <summary>
	/// Adds stat script T and a SpriteText to a new object and sets T's public field named logic by
	/// reflection. T must declare that field, and the field must accept a GameObject.
	/// </summary>
	static SpriteText Label<T>(Logic_GUI logic) where T : MonoBehaviour
	{
		GameObject go = Make(typeof(T).Name);
		go.AddComponent<T>();
		typeof(T).GetField("logic").SetValue(go.GetComponent<T>(), logic.gameObject);
		return go.AddComponent<SpriteText>();
	}

	[Fact]
	public void TheHomeBaseHasUpgradedHealthAndArmourRegeneratesAndLeavesTheGameOverShown()
	{
		Logic();
		Upgrades upgrades = Upgrades();
		upgrades.baseHealth = 100;
		upgrades.baseArmor = 4;
		upgrades.baseRepairRate = 3;
		GameObject gameOver = Make("GameOverPanel");
		gameOver.active = false;
		GameObject homeBase = Make("HomeBase", "Base");
		Base_Health health = homeBase.AddComponent<Base_Health>();
		health.detonationDelay = 0.1f;
		health.activateOnDeath = gameOver;
		health.explosion = Host.Prefab(Make("Explosion")).transform;
		ParticleEmitter smoke = Child(homeBase, "Smoke").AddComponent<ParticleEmitter>();
		smoke.emit = false;
		GameObject bar = Make("BaseBar");
		bar.AddComponent<UIProgressBar>();
		bar.AddComponent<DamageReceiver_Base_HealthBarUpdater>().rootObject = homeBase;
		Host.Frame();

		// Hits of 104 and 3 against baseArmor 4 are expected to leave 400 of 600. The 406 expected
		// two seconds later matches a gain of 3 per second at baseRepairRate 3.
		homeBase.SendMessage("ApplyDamage", 104);
		homeBase.SendMessage("ApplyDamage", 3);
		Host.Frame();
		Assert.Equal(400, health.hitPoints);
		Assert.Equal(400 / 600f, bar.GetComponent<UIProgressBar>().Value, 4);
		Host.Run(2);
		Assert.Equal(406, health.hitPoints);

		// Raising baseHealth by 50 and sending UpdateUpgrades is expected to add 50 to both
		// current and maximum, giving 456 of 650.
		upgrades.baseHealth = 150;
		homeBase.SendMessage("UpdateUpgrades");
		Assert.Equal(456, health.hitPoints);
		Assert.Equal(456 / 650f, health.hitPointPercent, 4);

		// The killing hit zeroes health and starts the smoke at once. The base vanishes, the panel
		// shows, the explosion spawns and the smoke stops and detaches only after the 0.1 s
		// detonation delay.
		homeBase.SendMessage("ApplyDamage", 1000);
		Assert.Equal(0, health.hitPoints);
		Assert.True(smoke.emit);
		Host.Run(0.12f);
		Assert.False(homeBase);
		Assert.True(gameOver.active);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.False(smoke.emit);
		Assert.Null(smoke.transform.parent);
	}
}
