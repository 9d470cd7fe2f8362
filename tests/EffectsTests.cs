/*
 * Checks the short-lived effect components by running fixed amounts of time and seeing what is
 * left. It covers timed removal, fading text and materials, clicks that spawn explosions, and
 * menus. The menu test also checks what gets written to the console and how pausing, muting and
 * level loading change the global time scale, audio volume and loaded level. Each test builds its
 * own objects, and Host.Run advances the scene clock.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EffectsTests : SceneTest
{
	[Fact]
	public void TimedObjectsGoAfterTheirLife()
	{
		Logic_GUI logic = Logic();
		// Life 1 means the debris is still there at 0.98 s and gone at 1.04 s; the mine detonates
		// on the same timer.
		Make("Debris").AddComponent<DieAfterTime>().life = 1;
		GameObject mine = Make("Mine", "Enemy");
		mine.AddComponent<DetonateAfterTime>().life = 1;
		mine.AddComponent<DamageReceiver_Simple>();
		GameObject rubble = Make("Rubble");
		DestroyRubble dust = rubble.AddComponent<DestroyRubble>();
		dust.time = 0.5f;
		dust.maxTime = 1;
		ParticleEmitter emitter = Child(rubble, "Dust").AddComponent<ParticleEmitter>();
		ParticleEmitter smoke = Child(rubble, "Smoke").AddComponent<ParticleEmitter>();
		// The rubble gets time 0.5 and maxTime 1, so both child emitters have stopped emitting by
		// 0.98 s. The rubble itself outlives its 1 s mark and is gone by 1.54 s.
		dust.particleEmitters = new[] { emitter, smoke };

		Host.Run(0.98f);
		Assert.NotNull(GameObject.Find("Debris"));
		Assert.True(mine);
		Assert.False(emitter.emit);
		Assert.False(smoke.emit);
		Host.Run(0.06f);
		Assert.Null(GameObject.Find("Debris"));
		Assert.False(mine);
		// Because the mine has a Simple damage receiver, its detonation counts as one kill in the
		// logic.
		Assert.Equal(1, logic.kills);
		Assert.True(rubble);
		Host.Run(0.5f);
		Assert.False(rubble);
	}

	[Fact]
	public void NumbersAndMaterialsFadeOutOverTheirLife()
	{
		GameObject number = Make("DamageText", "Untagged", 5, 0);
		FadeOverTime fade = number.AddComponent<FadeOverTime>();
		fade.text = number.AddComponent<SpriteText>();
		fade.life = 1;
		GameObject wreck = Make("Wreck");
		wreck.AddComponent<Renderer>();
		wreck.AddComponent<FadeOverTime_Material>().life = 2;

		Host.Run(0.5f);

		// Halfway through its 1 s life, the number has risen from y 0 to 1, stayed near x 5 and
		// reached half alpha. The material, with a 2 s life, has lost a quarter of its red over
		// the same 0.5 s and reads 0.75.
		Assert.InRange(number.transform.position.x, 4, 6);
		Assert.Equal(1, number.transform.position.y, 3);
		Assert.Equal(0.5f, fade.text.color.a, 3);
		Assert.Equal(0.75f, wreck.renderer.material.color.r, 3);
		// At 1.02 s the 1 s number is gone while the 2 s wreck remains, and the wreck is gone
		// after one more second.
		Host.Run(0.52f);
		Assert.False(number);
		Assert.True(wreck);
		Host.Run(1);
		Assert.False(wreck);
	}

	[Fact]
	public void ClickingASurfaceSetsOffOneExplosionPerRate()
	{
		GameObject camera = Make("Main Camera", "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		ExplosionAtPoint clicker = camera.AddComponent<ExplosionAtPoint>();
		clicker.rate = 0.5f;
		clicker.explosionPrefab = Host.Prefab(Make("Explosion", "Effect")).transform;
		Make("Ground").AddComponent<Collider>().size = new Vector3(20, 20, 1);
		// The mouse is placed so that the ray from the camera at z -10 strikes the flat ground
		// collider.
		Input.mousePosition = new Vector3(460, 330, 0);

		Host.Frame();
		Assert.Empty(GameObject.FindGameObjectsWithTag("Effect"));
		Input.SetButton("mouse 0", true);
		// Holding the button for 0.6 s with a rate of 0.5 yields exactly two explosions: one
		// straight away and one after 0.5 s.
		Host.Run(0.6f);

		GameObject[] explosions = GameObject.FindGameObjectsWithTag("Effect");
		Assert.Equal(2, explosions.Length);
		Near(new Vector3(1, 0.5f, -0.5f), explosions[0].transform.position);
		// The explosion's up axis points along -z, toward the camera side of the surface it
		// struck.
		Near(new Vector3(0, 0, -1), explosions[0].transform.TransformDirection(Vector3.up));
	}

	[Fact]
	public void MenusPauseMuteLoadAndReportTheButtonTarget()
	{
		GameObject menu = Make("PauseMenu");
		UIInteractivePanel first = menu.AddComponent<UIInteractivePanel>();
		PauseOnMenu pause = menu.AddComponent<PauseOnMenu>();
		pause.pauseTimeScale = 0.1f;
		pause.panel2 = Make("UpgradeMenu");
		UIInteractivePanel second = pause.panel2.AddComponent<UIInteractivePanel>();
		GameObject music = Make("Music");
		music.AddComponent<AudioSource>().volume = 0.4f;
		music.AddComponent<MusicToggle>();
		GameObject buttons = Make("LevelButtons");
		buttons.AddComponent<LoadLevel>();
		GameObject spawner = Make("TurretSpawner");
		GameObject buyButton = Make("BuyButton");
		buyButton.AddComponent<UIButton>().scriptWithMethodToInvoke = spawner.AddComponent<Helichopter_TurretSpawn>();
		buyButton.AddComponent<SearchForChopper>();
		spawner.GetComponent<Helichopter_TurretSpawn>().enabled = false;
		StringWriter console = new StringWriter();
		TextWriter standard = System.Console.Out;
		// Console output is redirected so that the button's report of its target object can be
		// read. The finally block puts the normal writer back even if the frame throws.
		System.Console.SetOut(console);
		try {
			Host.Frame();
		} finally {
			System.Console.SetOut(standard);
		}
		Assert.Contains("TurretSpawner", console.ToString());
		// With no panel showing, time runs at full speed.
		Assert.Equal(1, Time.timeScale);

		second.State = "SHOWING";
		Host.Frame();
		// A showing second panel pauses the game at pauseTimeScale 0.1. With that panel back to
		// normal, the first panel in its hiding state still keeps the pause.
		Assert.Equal(0.1f, Time.timeScale);
		second.State = "NORMAL";
		first.State = "HIDING";
		Host.Frame();
		Assert.Equal(0.1f, Time.timeScale);

		music.SendMessage("ToggleMusic");
		Assert.Equal(0, music.audio.volume);
		music.SendMessage("ToggleMusic");
		// Toggling twice mutes to 0 and then restores full volume 1, not the starting 0.4.
		Assert.Equal(1, music.audio.volume);

		buttons.SendMessage("LoadLevel_1");
		Assert.Equal(1, Application.loadedLevel);
		buttons.SendMessage("LoadLevel_0");
		Assert.Equal(0, Application.loadedLevel);
	}
}
