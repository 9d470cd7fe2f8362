using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds, in code, the objects a level of the game holds, named and tagged as the scripts look
/// them up. Each test starts from an empty scene at time 0.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest() { Host.Reset(); }

	protected static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject go = Make(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>
	/// GameObject "GameLogic" with Logic_GUI, the money label and the armour bar and turret
	/// counter it reads.
	/// </summary>
	protected static Logic_GUI Logic()
	{
		GameObject go = Make("GameLogic");
		Logic_GUI logic = go.AddComponent<Logic_GUI>();
		go.AddComponent<SpriteText>();
		logic.armorBar = Make("ArmorBar");
		logic.armorBar.AddComponent<UIProgressBar>();
		logic.turretCounter = Make("TurretCounter").AddComponent<SpriteText>();
		return logic;
	}

	protected static Upgrades Upgrades() { return Make("Upgrades").AddComponent<Upgrades>(); }

	protected static GameObject Ground(float top = 0)
	{
		GameObject ground = Make("Ground", "Terrain", 0, top - 0.5f);
		ground.AddComponent<Collider>().size = new Vector3(4000, 1, 10);
		return ground;
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.001f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but was " + actual);
	}

	protected static void Hit(GameObject receiver, GameObject other, string message = "OnCollisionEnter")
	{
		receiver.SendMessage(message, new Collision(other.collider), SendMessageOptions.DontRequireReceiver);
	}

	protected static void Touch(GameObject receiver, GameObject other, string message = "OnTriggerEnter")
	{
		receiver.SendMessage(message, other.collider, SendMessageOptions.DontRequireReceiver);
	}
}
