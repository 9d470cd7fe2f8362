/*
 * Checks how the chopper carries loads. PickupTests follows a turret as the beam packs it into a
 * drop pod, which is then lifted and hung from the chopper, or opens back into a turret on impact.
 * JointTests covers each ParentOnCollide variant, which joins a load to its carrier when they
 * collide and releases it on Jump. It also covers connector hooks that die a set time after
 * release, and a pod's damage on impact and while in contact. The helpers register prefabs with
 * Host.Prefab, and the tests then find the spawned copies by their "(Clone)" names.
 */
using UnityEngine;
using Xunit;

public class PickupTests : SceneTest
{
	/// <summary>
	/// Builds an Ally-tagged turret prefab with a Rigidbody, a collider and Turret_Health. The beam
	/// finds a turret by its collider, and a landing pod respawns this prefab through its
	/// rigidbody.
	/// </summary>
	static GameObject Turret(string name)
	{
		GameObject turret = Make(name, "Ally");
		turret.AddComponent<Rigidbody>().useGravity = false;
		turret.AddComponent<Collider>();
		turret.AddComponent<Turret_Health>();
		return Host.Prefab(turret);
	}

	/// <summary>
	/// Builds a Pickup-tagged pod prefab with 10 hit points whose deadReplacement is the turret's
	/// rigidbody. When the pod breaks open on impact, it is replaced by that turret.
	/// </summary>
	static GameObject Pod(string name, GameObject turret)
	{
		GameObject pod = Make(name, "Pickup");
		pod.AddComponent<Rigidbody>().useGravity = false;
		pod.AddComponent<Collider>();
		TurretDropPod drop = pod.AddComponent<TurretDropPod>();
		drop.hitPoints = 10;
		drop.deadReplacement = turret.rigidbody;
		pod.AddComponent<TurretDropPod_CollisionDamage_Velocity>();
		return Host.Prefab(pod);
	}

	/// <summary>
	/// Builds the hanging form of a load: a rigidbody with a HingeJoint on its root, and a
	/// TurretDropPod on a child. The beam connects the hinge to the chopper and hands the carried
	/// health to the child pod.
	/// </summary>
	static Rigidbody HungDrop(string name)
	{
		GameObject drop = Make(name);
		drop.AddComponent<Rigidbody>().useGravity = false;
		drop.AddComponent<HingeJoint>();
		Child(drop, "Pod").AddComponent<TurretDropPod>();
		return Host.Prefab(drop).rigidbody;
	}

	[Fact]
	public void TheBeamPacksATurretIntoAPodThatOpensAgainOrIsHungFromTheChopper()
	{
		Logic();
		Upgrades();
		DamageReceiver_Simple rock = Make("Rock", "Terrain").AddComponent<DamageReceiver_Simple>();
		rock.gameObject.AddComponent<Collider>();
		GameObject chopper = Make("Chopper", "Player", 0, 10);
		chopper.AddComponent<Rigidbody>().useGravity = false;
		PickupBeamTrigger beam = Child(chopper, "PickupBeam").AddComponent<PickupBeamTrigger>();
		beam.chopperRoot = chopper.rigidbody;
		beam.spawnLocation = chopper.transform;
		GameObject turretPrefab = Turret("MachineGunTurret");
		beam.machineGunDropPod = Pod("MachineGun_DropPod", turretPrefab).rigidbody;
		beam.machineGunDrop = HungDrop("MachineGunDrop");
		Host.Frame();

		// The turret is set to 60 hit points so that the test can follow that value through pod,
		// hung drop and reopened turret.
		GameObject turret = (GameObject)Object.Instantiate(turretPrefab, new Vector3(0, 5, 0), Quaternion.identity);
		turret.GetComponent<Turret_Health>().hitPoints = 60;
		Touch(beam.gameObject, turret, "OnTriggerStay");
		Host.Frame();
		Assert.False(turret);
		GameObject pod = GameObject.Find("MachineGun_DropPod(Clone)");
		Assert.Equal(60, pod.GetComponent<TurretDropPod>().tempHealth);
		Near(new Vector3(0, 5, 0), pod.transform.position);

		// At y 5 the pod is out of the chopper's reach (the chopper is at y 10), so the beam only
		// pushes it upward. Once the pod is moved to y 9, the next beam contact replaces it with
		// the hung drop.
		Touch(beam.gameObject, pod, "OnTriggerStay");
		Host.Frame();
		Assert.True(pod.rigidbody.velocity.y > 0);
		pod.transform.position = new Vector3(0, 9, 0);
		Touch(beam.gameObject, pod, "OnTriggerStay");
		Host.Frame();
		Assert.False(pod);
		GameObject hung = GameObject.Find("MachineGunDrop(Clone)");
		Assert.Equal(chopper.rigidbody, hung.GetComponent<HingeJoint>().connectedBody);
		Assert.Equal(60, ((TurretDropPod)hung.GetComponentInChildren(typeof(TurretDropPod))).tempHealth);

		// This pod is spawned far from the chopper and falls at 2 units per second onto the rock.
		// It is expected to break, take 15 hit points off the rock, and reopen as a turret that
		// keeps the 60 carried health.
		GameObject landing = (GameObject)Object.Instantiate(beam.machineGunDropPod.gameObject, new Vector3(30, 1, 0), Quaternion.identity);
		landing.GetComponent<TurretDropPod>().tempHealth = 60;
		landing.rigidbody.velocity = new Vector3(0, -2, 0);
		Hit(landing, rock.gameObject);
		Host.Frame();
		Assert.False(landing);
		Assert.Equal(85, rock.hitPoints);
		Turret_Health opened = GameObject.Find("MachineGunTurret(Clone)").GetComponent<Turret_Health>();
		Assert.Equal(60, opened.hitPoints);
	}

	[Fact]
	public void EveryTurretKindIsPackedAndHungTheSameWay()
	{
		Upgrades();
		GameObject chopper = Make("Chopper", "Player", 0, 10);
		chopper.AddComponent<Rigidbody>();
		PickupBeamTrigger beam = Child(chopper, "PickupBeam").AddComponent<PickupBeamTrigger>();
		beam.chopperRoot = chopper.rigidbody;
		beam.spawnLocation = chopper.transform;
		// Each entry of turrets lines up with the same index in kinds, and the loop below depends
		// on that order.
		GameObject[] turrets = { Turret("CannonTurret"), Turret("MissileTurret"), Turret("ArtilleryTurret") };
		beam.cannonDropPod = Pod("Cannon_DropPod", turrets[0]).rigidbody;
		beam.missileDropPod = Pod("Missile_DropPod", turrets[1]).rigidbody;
		beam.artilleryDropPod = Pod("Artillery_DropPod", turrets[2]).rigidbody;
		beam.cannonDrop = HungDrop("CannonDrop");
		beam.missileDrop = HungDrop("MissileDrop");
		beam.artilleryDrop = HungDrop("ArtilleryDrop");
		Host.Frame();

		string[] kinds = { "Cannon", "Missile", "Artillery" };
		for (int i = 0; i < kinds.Length; i++) {
			string kind = kinds[i];
			// Spawned at y 9.5, just below the chopper, so a single beam contact on the packed pod
			// hangs it without a lift step.
			GameObject turret = (GameObject)Object.Instantiate(turrets[i], new Vector3(0, 9.5f, 0), Quaternion.identity);
			Touch(beam.gameObject, turret, "OnTriggerStay");
			Host.Frame();
			GameObject packed = GameObject.Find(kind + "_DropPod(Clone)");
			// The turret's health was never set, so the pod is expected to carry 100.
			Assert.Equal(100, packed.GetComponent<TurretDropPod>().tempHealth);
			Touch(beam.gameObject, packed, "OnTriggerStay");
			Host.Frame();
			Assert.Equal(chopper.rigidbody, GameObject.Find(kind + "Drop(Clone)").GetComponent<HingeJoint>().connectedBody);
		}
	}
}

/// <summary>
/// Each test builds a carrier chopper, loads with AutoLevel, and one joint script. It then uses Hit
/// and Touch to drive the script's collision or trigger handlers, and PressJump to release.
/// </summary>
public class JointTests : SceneTest
{
	static GameObject Load(string name, float x)
	{
		GameObject load = Make(name, "Pickup", x, 0);
		load.AddComponent<Rigidbody>().useGravity = false;
		load.AddComponent<Collider>();
		load.AddComponent<AutoLevel>();
		return load;
	}

	static GameObject Carrier()
	{
		GameObject chopper = Make("Chopper", "Player", 0, 10);
		chopper.AddComponent<Rigidbody>().useGravity = false;
		return chopper;
	}

	/// <summary>
	/// Holds Jump down for exactly one frame and then lets it go, so each call counts as a separate
	/// press.
	/// </summary>
	static void PressJump()
	{
		Input.SetButton("Jump", true);
		Host.Frame();
		Input.SetButton("Jump", false);
	}

	[Fact]
	public void HingedLoadsAreReleasedOldestFirst()
	{
		GameObject chopper = Carrier();
		chopper.AddComponent<ParentOnCollide_Fixed>();
		GameObject first = Load("First", 1), second = Load("Second", 2);
		Host.Frame();

		// Each load hit gets its own HingeJoint connected to the chopper, with its axis along z. A
		// Terrain hit adds no joint, and the carrier itself never gets one.
		Hit(chopper, first);
		Hit(chopper, second);
		Hit(chopper, Make("Rock", "Terrain").AddComponent<Collider>().gameObject);
		Assert.Equal(chopper.rigidbody, second.GetComponent<HingeJoint>().connectedBody);
		Assert.Equal(new Vector3(0, 0, 1), first.GetComponent<HingeJoint>().axis);
		Assert.Null(chopper.GetComponent<HingeJoint>());

		// The first press releases only the oldest load and turns its AutoLevel back on. The
		// second press releases the next load.
		PressJump();
		Assert.Null(first.GetComponent<HingeJoint>());
		Assert.True(first.GetComponent<AutoLevel>().autoActive);
		Assert.NotNull(second.GetComponent<HingeJoint>());
		PressJump();
		Assert.Null(second.GetComponent<HingeJoint>());
		// Jump with the queue empty releases nothing.
		PressJump();
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheHingeVariantReleasesTheNewestLoad()
	{
		GameObject chopper = Carrier();
		// objectB is only a template load placed at x 50. The press before any hit checks that
		// Jump with nothing carried throws nothing.
		chopper.AddComponent<ParentOnCollide_Hinge>().objectB = Load("Template", 50);
		GameObject first = Load("First", 1), second = Load("Second", 2);
		Host.Frame();
		PressJump();

		Hit(chopper, first);
		Hit(chopper, second);
		// Unlike ParentOnCollide_Fixed, one press here is expected to release the second, newer
		// load, while the first stays hinged.
		PressJump();

		Assert.NotNull(first.GetComponent<HingeJoint>());
		Assert.Null(second.GetComponent<HingeJoint>());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheOtherJointsAreMadeOnTheRightSideAndReleasedOnJump()
	{
		GameObject chopper = Carrier();
		// The template made here is the object that the magnet below finds by name, so it must be
		// created first.
		chopper.AddComponent<ParentOnCollide_2>().objectB = Load("Template", 50);
		GameObject crane = Carrier();
		ParentOnCollide_Fixed_Backup snap = crane.AddComponent<ParentOnCollide_Fixed_Backup>();
		snap.attachPosition = Child(crane, "Hook").transform;
		snap.attachPosition.localPosition = new Vector3(0, -2, 0);
		snap.attachPosition.localEulerAngles = new Vector3(0, 0, 30);
		GameObject magnet = Carrier();
		magnet.AddComponent<ParentOnCollide_Fixed_Trigger>().objectB = GameObject.Find("Template");
		GameObject first = Load("First", 1), second = Load("Second", 2), third = Load("Third", 3);
		Host.Frame();
		// Jump with nothing attached yet releases nothing.
		PressJump();
		Assert.Empty(Host.exceptions);

		// Three carriers and three loads: a CharacterJoint on the chopper itself, a FixedJoint on
		// the crane's load, and a FixedJoint on the magnet's load made from a trigger contact.
		Hit(chopper, first);
		Hit(crane, second);
		Touch(magnet, third);

		CharacterJoint joint = chopper.GetComponent<CharacterJoint>();
		Assert.Equal(first.rigidbody, joint.connectedBody);
		Assert.Equal(new Vector3(0, 0, 1), joint.axis);
		Assert.Equal(new Vector3(0, 1, 0), joint.swingAxis);
		// The crane sits at (0, 10), so its hook at local (0, -2) puts the snapped load at (0, 8),
		// and the load takes the hook's 30 degree z rotation.
		Near(new Vector3(0, 8, 0), second.transform.position);
		Assert.Equal(30, second.transform.eulerAngles.z, 3);
		Assert.Equal(crane.rigidbody, second.GetComponent<FixedJoint>().connectedBody);
		Assert.Equal(magnet.rigidbody, third.GetComponent<FixedJoint>().connectedBody);

		// A single press is expected to remove all three joints and to turn the crane load's
		// AutoLevel back on.
		PressJump();
		Assert.Null(chopper.GetComponent<CharacterJoint>());
		Assert.Null(second.GetComponent<FixedJoint>());
		Assert.True(second.GetComponent<AutoLevel>().autoActive);
		Assert.Null(third.GetComponent<FixedJoint>());
	}

	[Fact]
	public void ConnectorsHangOnOnePressAndDieAfterTheirTimeOnTheNext()
	{
		GameObject connector = Make("PickupConnecterTest");
		connector.AddComponent<Rigidbody>();
		connector.AddComponent<HingeJoint>();
		connector.AddComponent<DieAfterTime_Activated>();
		GameObject chopper = Carrier();
		// The first press spawns a connector from the prefab and hangs it from the chopper. The
		// next press releases it and activates its DieAfterTime_Activated.
		PickupConneterSpawner spawner = chopper.AddComponent<PickupConneterSpawner>();
		spawner.projectile = Host.Prefab(connector).rigidbody;
		spawner.spawnLocation = chopper.transform;
		GameObject hook = Make("Hook");
		hook.AddComponent<HingeJoint>();
		hook.AddComponent<DieAfterTime_Activated>().life = 1;
		hook.AddComponent<UnParent_OnDrop>().attachedObject = Child(hook, "Crate");
		hook.GetComponent<UnParent_OnDrop>().attachedObject.AddComponent<HingeJoint>();
		// The hook's UnParent_OnDrop stays disabled during the connector part so that those
		// presses leave the hook untouched.
		hook.GetComponent<UnParent_OnDrop>().enabled = false;
		Host.Frame();

		PressJump();
		GameObject hung = GameObject.Find("PickupConnecterTest(Clone)");
		Assert.Equal(chopper.rigidbody, hung.GetComponent<HingeJoint>().connectedBody);
		Host.Frame();
		PressJump();
		Assert.Null(hung.GetComponent<HingeJoint>());
		Assert.True(hung.GetComponent<DieAfterTime_Activated>().activated);
		// The released connector is expected to survive 2.9 s and be gone by 3.1 s.
		Host.Run(2.9f);
		Assert.True(hung);
		Host.Run(0.2f);
		Assert.False(hung);

		hook.GetComponent<UnParent_OnDrop>().enabled = true;
		GameObject crate = hook.GetComponent<UnParent_OnDrop>().attachedObject;
		// The enabled UnParent_OnDrop removes the hinges of both the hook and the crate and
		// unparents the crate. The hook then dies after its 1 s life, and the crate survives.
		PressJump();
		Assert.Null(hook.GetComponent<HingeJoint>());
		Assert.Null(crate.GetComponent<HingeJoint>());
		Assert.Null(crate.transform.parent);
		Host.Run(1.1f);
		Assert.False(hook);
		Assert.True(crate);
	}

	[Fact]
	public void APodTakesTheFullImpactAndKeepsTakingDamageOnContact()
	{
		Logic();
		DamageReceiver_Simple tank = Make("Tank", "Enemy").AddComponent<DamageReceiver_Simple>();
		tank.gameObject.AddComponent<Collider>();
		GameObject shed = Make("Shed");
		shed.AddComponent<Collider>();
		GameObject pod = Make("Pod", "Pickup");
		pod.AddComponent<Rigidbody>().useGravity = false;
		pod.rigidbody.velocity = new Vector3(1, 0, 0);
		TurretDropPod drop = pod.AddComponent<TurretDropPod>();
		pod.AddComponent<TurretDropPod_CollisionDamage_Velocity>();
		Host.Frame();

		// Hitting the tank at speed 1 costs both the tank and the pod 10 hit points. The Shed has
		// no damage receiver and costs the pod nothing.
		Hit(pod, tank.gameObject);
		Hit(pod, shed);
		Assert.Equal(90, tank.hitPoints);
		Assert.Equal(90, drop.hitPoints);
		// After half a second, three stay contacts in the same instant are expected to cost the
		// pod 5 only once. Another 5 comes only after about one more second.
		Host.Run(0.5f);
		Hit(pod, tank.gameObject, "OnCollisionStay");
		Hit(pod, shed, "OnCollisionStay");
		Hit(pod, shed, "OnCollisionStay");
		Assert.Equal(85, drop.hitPoints);
		Host.Run(1.02f);
		Hit(pod, shed, "OnCollisionStay");
		Assert.Equal(80, drop.hitPoints);
	}
}
