/*
 * Runs a small rescue level through civilian pickup and drop-off. Level builds the shared scene
 * and keeps the chopper, village and logic in fields. Each test then drives contacts and time by
 * hand and checks positions, counters and logic totals. The chopper's arrival at the village
 * releases a walker that heads to it, touching the chopper carries that walker on board, and
 * landing on the pad sends out a walker that heads for the home base.
 */
using UnityEngine;
using Xunit;

public class CivilianTests : SceneTest
{
	/// <summary>
	/// Builds a Civilian-tagged walker with a CharacterController and the given AI type, then hands
	/// it to Host.Prefab; the clones that spawners make are found later by the name plus "(Clone)".
	/// </summary>
	static GameObject Walker(string name, System.Type ai)
	{
		GameObject walker = Make(name, "Civilian");
		walker.AddComponent<CharacterController>();
		walker.AddComponent(ai);
		return Host.Prefab(walker);
	}

	GameObject chopper;
	CivilianSpawner village;
	Logic_GUI logic;

	/// <summary>
	/// Builds the scene that every test in this class starts from: home base trigger at x -30, pad
	/// at 0, chopper at (0, 1), and village at (10, 0.5) holding two civilians. The closing frame
	/// lets the components start up before any assertion.
	/// </summary>
	void Level()
	{
		logic = Logic();
		Ground();
		GameObject homeBase = Make("HomeBase", "Base", -30, 1);
		homeBase.AddComponent<Collider>().isTrigger = true;
		Make("CivilianCounter").AddComponent<SpriteText>();
		Make("HeliPad", "HeliPad", 0, 0).AddComponent<Collider>();
		chopper = Make("Chopper", "Player", 0, 1);
		chopper.AddComponent<Collider>();
		CiviliansOnBoard onBoard = chopper.AddComponent<CiviliansOnBoard>();
		onBoard.spawnPosition = chopper.transform;
		onBoard.civilianPrefab = Walker("DroppedCivilian", typeof(CivilianChopperAI));
		village = Make("Village", "Untagged", 10, 0.5f).AddComponent<CivilianSpawner>();
		village.spawnPosition = village.transform;
		village.civilianPrefab = Walker("Civilian", typeof(CivilianAI));
		village.totalCivilians = 2;
		Host.Frame();
	}

	[Fact]
	public void CiviliansBoardTheChopperAndAreDroppedAtThePadToWalkHome()
	{
		Level();
		SpriteText counter = GameObject.Find("CivilianCounter").GetComponent<SpriteText>();
		Assert.Equal(2, logic.civilians);
		Assert.Equal("x 0", counter.Text);

		// A staying trigger contact from the Player-tagged chopper makes the village release one
		// civilian, and that civilian's goal is the chopper.
		Touch(village.gameObject, chopper, "OnTriggerStay");
		GameObject civilian = GameObject.Find("Civilian(Clone)");
		Assert.Equal(chopper.transform, civilian.GetComponent<CivilianAI>().goal);
		Host.Run(1);
		// The walker covers 6 units in one second, from the village at x 10 to 4, heading toward
		// the chopper at 0, and keeps its height of 0.5.
		Assert.Equal(4, civilian.transform.position.x, 1);
		Assert.Equal(0.5f, civilian.transform.position.y, 2);

		Touch(civilian, chopper);
		// The frame is needed before the checks because the civilian is removed with a delayed
		// destroy.
		Host.Frame();
		Assert.False(civilian);
		Assert.Equal("x 1", counter.Text);

		// Staying on the pad drops the passenger, so the counter returns to "x 0" and a dropped
		// walker appears at the chopper.
		Hit(chopper, GameObject.Find("HeliPad"), "OnCollisionStay");
		Assert.Equal("x 0", counter.Text);
		GameObject dropped = GameObject.Find("DroppedCivilian(Clone)");
		Host.Run(1);
		// It heads the other way at the same 6 units a second, from 0 to -6, toward the base at
		// -30.
		Assert.Equal(-6, dropped.transform.position.x, 1);

		Touch(dropped, GameObject.Find("HomeBase"));
		Host.Frame();
		Assert.False(dropped);
		// Reaching the base gives 2 income and one saved civilian, and leaves one of the two
		// civilians in the logic count.
		Assert.Equal(2, logic.income);
		Assert.Equal(1, logic.civiliansSaved);
		Assert.Equal(1, logic.civilians);
	}

	[Fact]
	public void ReleasesAndDropsWaitTheirTimeAndNeedTheRightTags()
	{
		Level();
		CiviliansOnBoard onBoard = chopper.GetComponent<CiviliansOnBoard>();
		GameObject helper = Make("Helper", "Ally");
		helper.AddComponent<Collider>();

		// The Ally-tagged helper releases nobody, and the second chopper contact falls inside the
		// release wait, so only one of the three contacts counts: 2 drops to 1.
		Touch(village.gameObject, helper, "OnTriggerStay");
		Touch(village.gameObject, chopper, "OnTriggerStay");
		Touch(village.gameObject, chopper, "OnTriggerStay");
		Assert.Equal(1, village.totalCivilians);
		// Just over a second clears the wait, so the next contact releases the last civilian; a
		// further contact after another wait finds the village empty and leaves 0.
		Host.Run(1.02f);
		Touch(village.gameObject, chopper, "OnTriggerStay");
		Host.Run(1.02f);
		Touch(village.gameObject, chopper, "OnTriggerStay");
		Assert.Equal(0, village.totalCivilians);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Civilian").Length);

		onBoard.SendMessage("AddCivilian");
		onBoard.SendMessage("AddCivilian");
		// Ground contact drops nobody; the first pad contact drops one of the two passengers and
		// the second falls inside the drop wait, leaving 1 on board.
		Hit(chopper, GameObject.Find("Ground"), "OnCollisionStay");
		Hit(chopper, GameObject.Find("HeliPad"), "OnCollisionStay");
		Hit(chopper, GameObject.Find("HeliPad"), "OnCollisionStay");
		Assert.Equal(1, onBoard.civiliansOnBoard);
	}

	[Fact]
	public void ACivilianFarFromTheChopperStaysWhereItIs()
	{
		Level();
		// At x -20 the chopper is 30 units from the village, so the released civilian keeps itself
		// as its goal and stays within 0.05 of where it spawned.
		chopper.transform.position = new Vector3(-20, 1, 0);
		Touch(village.gameObject, chopper, "OnTriggerStay");
		GameObject civilian = GameObject.Find("Civilian(Clone)");
		Host.Run(2);
		Assert.Equal(civilian.transform, civilian.GetComponent<CivilianAI>().goal);
		Near(new Vector3(10, 0.5f, 0), civilian.transform.position, 0.05f);
	}
}
