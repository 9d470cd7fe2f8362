/*
 * Checks the chopper flight controls, the older controllers, auto-levelling, the follow camera and
 * the snap-to-plane helpers, stepping frames of 0.02 s under set input axes. Chopper builds a
 * player with a rigidbody, collider and sound, and disables the camera's follow component so that
 * only the controller moves. Expected velocities are one step of force less gravity, where
 * throttle climbs 0.08 a frame and thrust gains from upgrades and from being near the ground.
 * Turning differs between EZ flight, which steers toward a tilt, and manual flight, which takes
 * the shorter way round.
 */
using UnityEngine;
using Xunit;

public class FlightTests : SceneTest
{
	static Player_HelicopterControl Chopper(float height, Upgrades upgrades)
	{
		Make("CivilianCounter").AddComponent<SpriteText>();
		GameObject camera = Make("Main Camera", "MainCamera");
		camera.AddComponent<ChopperCamera>().enabled = false;
		GameObject chopper = Make("Chopper", "Player", 0, height);
		chopper.AddComponent<Rigidbody>();
		chopper.AddComponent<Collider>();
		Player_HelicopterControl control = chopper.AddComponent<Player_HelicopterControl>();
		control.chopperSound = chopper.AddComponent<AudioSource>();
		return control;
	}

	[Fact]
	public void ThrottleLiftsTheChopperWithGroundEffectAndUpgradedThrust()
	{
		Upgrades upgrades = Upgrades();
		upgrades.playerTorque = 10;
		Ground();
		Player_HelicopterControl control = Chopper(2.5f, upgrades);
		Input.SetAxis("Vertical", 1);

		Host.Frame();

		Assert.Equal(2.5f, control.distanceToGround, 3);
		Assert.Equal(2.5f, control.cameraControl.distanceToGround, 3);
		// The pitch is 0.5 + throttle 0.08 × 0.6 = 0.548.
		Assert.Equal(0.548f, control.chopperSound.pitch, 3);
		// throttle 0.08 of 150 thrust + 10 upgrade + 10 ground effect at 2.5 units, less gravity
		Assert.Equal((0.08f * 170 - 19.98f) * 0.02f, control.rigidbody.velocity.y, 4);
		Assert.False(control.rigidbody.useGravity);

		Host.Run(1);
		// After a second of full throttle the chopper is above y 10, and it is held at z 0.
		Assert.True(control.transform.position.y > 10);
		Assert.Equal(0, control.transform.position.z);
	}

	[Fact]
	public void ThrottleRisesFasterThanItFalls()
	{
		Upgrades();
		Player_HelicopterControl control = Chopper(2, null);
		Input.SetAxis("Vertical", 1);
		Host.Frame();
		Host.Frame();
		// Two frames at full input bring the throttle to 0.16. One frame with no input lowers it
		// only to 0.13, so it falls 0.03 a frame against 0.08 on the way up.
		Assert.Equal((0.16f * 0.6f) + 0.5f, control.chopperSound.pitch, 4);
		Input.SetAxis("Vertical", 0);
		Host.Frame();
		Assert.Equal((0.13f * 0.6f) + 0.5f, control.chopperSound.pitch, 4);
	}

	[Fact]
	public void SpeedIsCappedAndLimitsOnlyPushBack()
	{
		Upgrades();
		Ground(-60);
		Player_HelicopterControl control = Chopper(0, null);
		// At x 600 the chopper starts beyond xLimit, off the play plane at z 3, and flying at 40
		// along x.
		control.transform.position = new Vector3(600, 0, 3);
		control.rigidbody.velocity = new Vector3(40, 10, 0);
		control.transform.eulerAngles = new Vector3(0, 0, -30);
		Input.SetAxis("Vertical", 1);

		Host.Frame();

		// 5 over the cap of 35 is removed in one step; thrust toward +x past xLimit and upward
		// above yLimit is cut, so only gravity acts vertically.
		Assert.Equal(35, control.rigidbody.velocity.x, 3);
		Assert.Equal(10 - 19.98f * 0.02f, control.rigidbody.velocity.y, 3);
		Assert.Equal(0, control.transform.position.z);
	}

	[Fact]
	public void EzFlightSteersTowardATiltWhileManualFlightTurnsTheShortWay()
	{
		Upgrades upgrades = Upgrades();
		Ground();
		Player_HelicopterControl control = Chopper(5, upgrades);
		Input.SetAxis("Horizontal", 0.2f);
		Host.Frame();
		// With EZ flight, the turn rate is input 0.2 × maxRotation × 0.0085 × 10.
		Assert.Equal(0.2f * control.maxRotation * 0.0085f * 10, control.rigidbody.angularVelocity.z, 2);

		upgrades.playerEZFlight = false;
		control.SendMessage("UpdateUpgrades");
		Input.SetAxis("Horizontal", -0.2f);
		control.transform.rotation = Quaternion.identity;
		Host.Frame();
		Assert.Equal(359.2f, control.wantedRotation, 3);
		// In manual mode, an input of -0.2 wants 359.2. Instead of spinning nearly a full turn
		// forward, it turns back by -0.8.
		Assert.Equal(-0.8f, control.rigidbody.angularVelocity.z, 3);
	}

	[Fact]
	public void OnTheGroundEzFlightCannotTurn()
	{
		Upgrades();
		Ground();
		Player_HelicopterControl control = Chopper(0.4f, null);
		Input.SetAxis("Horizontal", 1);
		Host.Frame();
		// At 0.4 above the ground, EZ flight yields no turn speed even under full input.
		Assert.Equal(0, control.turnSpeedResult);
		Assert.Equal(0, control.rigidbody.angularVelocity.z);
	}

	[Fact]
	public void TheOlderControllersLiftAndTurnByTheSameRules()
	{
		Ground();
		GameObject basic = Make("Basic", "Untagged", 0, 2.5f);
		basic.AddComponent<Rigidbody>();
		basic.AddComponent<Collider>();
		RigidbodyControls_Helicopter controls = basic.AddComponent<RigidbodyControls_Helicopter>();
		controls.ezFlight = false;
		GameObject ez = Make("EZ", "Untagged", 20, 200);
		ez.AddComponent<Rigidbody>();
		ez.AddComponent<RigidbodyControls_Helicopter_EZFly>();
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Horizontal", 0.5f);

		Host.Frame();

		Assert.Equal((0.08f * 160 - 19.98f) * 0.02f, basic.rigidbody.velocity.y, 4);
		// With 160 thrust the basic controller gets ground effect, and with EZ off it turns at 2.
		Assert.Equal(2, basic.rigidbody.angularVelocity.z, 4);
		// Nothing below within 100: the ez controller takes no ground boost and turns by
		// turnSpeed.
		Assert.Equal((0.08f * 150 - 19.98f) * 0.02f, ez.rigidbody.velocity.y, 4);
		Assert.Equal(0.5f * 45 * 0.0085f * 10, ez.rigidbody.angularVelocity.z, 4);
	}

	[Fact]
	public void AutoLevelSpinsBackToLevelUntilItRestsNearTheGround()
	{
		Ground();
		GameObject load = Make("Load", "Pickup", 0, 1);
		load.AddComponent<Rigidbody>().useGravity = false;
		load.AddComponent<Collider>();
		AutoLevel level = load.AddComponent<AutoLevel>();
		level.autoActive = true;
		load.transform.rotation = new Quaternion(0, 0, 0.05f, 1);

		Host.Frame();
		// The small z tilt from this unnormalized quaternion is corrected with an angular velocity
		// of -2, measured 1 unit above the ground.
		Assert.Equal(-2, load.rigidbody.angularVelocity.z, 3);
		Assert.Equal(1, level.distanceToGround, 3);

		Host.Run(0.9f);
		Hit(load, Make("Rock"));
		Host.Run(0.9f);
		// Nine tenths of a second after the collision, auto-levelling is still on, and 0.2 s later
		// it has switched off.
		Assert.True(level.autoActive);
		Host.Run(0.2f);
		Assert.False(level.autoActive);
	}

	[Fact]
	public void AutoLevelStaysOnHighAboveTheGround()
	{
		Ground();
		GameObject load = Make("Load", "Pickup", 0, 5);
		load.AddComponent<Rigidbody>().useGravity = false;
		AutoLevel level = load.AddComponent<AutoLevel>();
		level.autoActive = true;
		Host.Run(3);
		// At 5 units up it never counts as resting, so it stays on for all 3 s.
		Assert.True(level.autoActive);
	}

	[Fact]
	public void TheCameraFollowsThePlayerLeadingAndPullingBackWithSpeed()
	{
		GameObject homeBase = Make("HomeBase", "Base", -30, 2);
		homeBase.AddComponent<Rigidbody>().useGravity = false;
		GameObject player = Make("Chopper", "Player", 5, 20);
		player.AddComponent<Rigidbody>().useGravity = false;
		player.rigidbody.velocity = new Vector3(10, 0, 0);
		ChopperCamera camera = Make("Main Camera", "MainCamera").AddComponent<ChopperCamera>();
		camera.distanceToGround = 30;

		Host.Frame();

		Assert.Equal(player.transform, camera.target);
		// The raise height of 10 is read by the camera from the given distanceToGround of 30.
		Assert.Equal(10, camera.raiseHeight);
		// x leads by 0.2 x vx; z pulls back 5 + (|vx| x 0.5 - 3)
		Vector3 p = player.transform.position;
		Near(new Vector3(p.x + 2, p.y, 7), camera.transform.position);

		Object.Destroy(player);
		Host.Frame();
		// The player's destroy takes effect at the end of the frame. The next frame retargets the
		// camera to the base, where it sits at z 5.
		Host.Frame();
		Assert.Equal(homeBase.transform, camera.target);
		Near(new Vector3(-30, 2, 5), camera.transform.position);
	}

	[Fact]
	public void ObjectsAreKeptOnThePlayPlane()
	{
		GameObject snapped = Make("Snapped");
		snapped.AddComponent<SnapToZ>();
		snapped.AddComponent<SnapToZRotation>();
		snapped.transform.position = new Vector3(1, 2, 3);
		snapped.transform.eulerAngles = new Vector3(10, 20, 30);
		GameObject xOnly = Make("XOnly");
		xOnly.AddComponent<SnapToZRotation_Xonly>();
		xOnly.transform.rotation = new Quaternion(0.3f, 0.2f, 0.1f, 0.9f);
		GameObject target = Make("Target");
		target.transform.position = new Vector3(1, 2, 3);
		target.transform.eulerAngles = new Vector3(0, 90, 0);
		SineTest follower = Make("Follower").AddComponent<SineTest>();
		follower.target = target.transform;

		Host.Frame();

		Near(new Vector3(1, 2, 0), snapped.transform.position);
		Assert.Equal(0, snapped.transform.rotation.x);
		Assert.Equal(0, snapped.transform.rotation.y);
		Assert.Equal(0, xOnly.transform.rotation.x);
		// Zeroing x leaves (0, 0.2, 0.1, 0.9). Renormalizing divides by √(0.04 + 0.01 + 0.81),
		// which gives the y shown.
		Assert.Equal(0.2f / Mathf.Sqrt(0.04f + 0.01f + 0.81f), xOnly.transform.rotation.y, 4);
		Near(new Vector3(6, 12, 3), follower.transform.position);
		Vector3 look = follower.transform.TransformDirection(Vector3.forward);
		// The follower ends at (6, 12, 3) and faces the target along its forward axis.
		Near((target.transform.position - follower.transform.position).normalized, look);
	}
}
