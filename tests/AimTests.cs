using UnityEngine;
using Xunit;

public class AimTests : SceneTest
{
	GameObject chopper;
	GameObject cursor;

	/// <summary>
	/// The camera 10 in front of the plane: 60 pixels a unit around the screen's centre.
	/// </summary>
	void Level(float raiseHeight)
	{
		GameObject camera = Make("Main Camera", "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		ChopperCamera chase = camera.AddComponent<ChopperCamera>();
		chase.enabled = false;
		chase.raiseHeight = raiseHeight;
		chopper = Make("Chopper", "Player");
		cursor = Child(chopper, "ShootingCursor");
		cursor.AddComponent<ObjectFollowCursor>();
	}

	static void Mouse(float x, float y) { Input.mousePosition = new Vector3(400 + x * 60, 300 + y * 60, 0); }

	[Fact]
	public void EachAimerTurnsTowardTheCursorsWorldPoint()
	{
		Level(1);
		chopper.transform.position = new Vector3(0, 3, 0);
		GameObject gun = Child(Make("Turret"), "Gun");
		gun.AddComponent<PointAtCursor>();
		GameObject lookAt = Make("Aim2");
		lookAt.AddComponent<PointAtCursor_2>();
		GameObject turnX = Make("TurnX");
		turnX.AddComponent<PointAtCursorX>();
		GameObject follower = Make("RayFollower");
		follower.AddComponent<ObjectFollowCursor_Raycast>();
		GameObject wall = Make("Wall");
		wall.layer = 8;
		wall.AddComponent<Collider>().size = new Vector3(20, 20, 1);
		GameObject reticule = Make("Reticule");
		reticule.AddComponent<MouseCameraReticuleControl>();
		GameObject atCursor = Make("AtCursor", "Untagged", 0, -3);
		atCursor.AddComponent<PointAtTargetCursor>().targetTransform = cursor.transform;
		GameObject yawToCursor = Make("Yaw");
		yawToCursor.AddComponent<PointAtCursorX_TargetCursor>().targetTransform = cursor.transform;
		GameObject flip = Make("Flip");
		flip.AddComponent<PointAtCursorX_TargetCursor_Flip>().targetTransform = cursor.transform;
		Mouse(2, 0.5f);

		Host.Frame();
		Host.Frame();

		Near(new Vector3(2, 0.5f, 0), cursor.transform.position);
		// The aim point is raised 0.5 and lowered by 0.376 x raiseHeight: (2, 0.624).
		Assert.Equal(Mathf.Atan2(0.624f, 2) * Mathf.Rad2Deg, gun.transform.localEulerAngles.z, 2);
		Near(new Vector3(2, 0.624f, 0).normalized, lookAt.transform.TransformDirection(Vector3.forward));
		Assert.Equal(10, turnX.transform.localEulerAngles.y, 3);
		Near(new Vector3(2, 0.5f, -0.5f), follower.transform.position);
		// The mouse is 30 pixels below and 120 right of centre: each fixed step pitches and yaws.
		Quaternion step = Quaternion.Euler(-30 * 0.02f, 120 * 0.02f, 0);
		Near(step * step * Vector3.forward, reticule.transform.TransformDirection(Vector3.forward));
		Near((cursor.transform.position - atCursor.transform.position).normalized, atCursor.transform.TransformDirection(Vector3.forward));
		// The cursor moves in Update, so the fixed-step yaw saw it only in the second frame.
		Assert.Equal(5, yawToCursor.transform.localEulerAngles.y, 3);
		Assert.Equal(0, flip.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void AimsBelowTheLevelAndToTheLeftAreLimited()
	{
		Level(0);
		chopper.transform.position = new Vector3(0, 3, 0);
		GameObject gun = Child(chopper, "Gun");
		gun.AddComponent<PointAtCursor>().minRotation = -30;
		GameObject yawToCursor = Make("Yaw");
		yawToCursor.AddComponent<PointAtCursorX_TargetCursor>().targetTransform = cursor.transform;
		GameObject flip = Make("Flip");
		flip.AddComponent<PointAtCursorX_TargetCursor_Flip>().targetTransform = cursor.transform;
		Mouse(-2, -1);

		Host.Frame();
		Host.Frame();

		// -1 world is -4 below the chopper: the cursor keeps 0.6 under it at most when above,
		// and an aim below level is clamped to minRotation, not to maxRotation.
		Near(new Vector3(-2, -1, 0), cursor.transform.position);
		Assert.Equal(330, gun.transform.localEulerAngles.z, 3);
		Assert.Equal(0, yawToCursor.transform.localEulerAngles.y, 3);
		Assert.Equal(180, flip.transform.localEulerAngles.z, 3);

		Mouse(-2, 5);
		Host.Frame();
		Assert.Equal(-0.6f, cursor.transform.localPosition.y, 4);
	}

	[Fact]
	public void TheRayFollowerIgnoresTheFirstThreeLayersAndStaysPutOnAMiss()
	{
		Level(0);
		GameObject follower = Make("RayFollower", "Untagged", 7, 7);
		follower.AddComponent<ObjectFollowCursor_Raycast>();
		Make("Wall").AddComponent<Collider>().size = new Vector3(20, 20, 1);
		Mouse(2, 0.5f);
		Host.Frame();
		Near(new Vector3(7, 7, 0), follower.transform.position);
	}
}
