/*
 * Keeps an icon at its starting position, but pulled into a box around the Player-tagged
 * transform. Awake records the start position and finds the target, and Update finds it again if
 * it is lost. Each frame the icon's x is clamped to within cameraFollowWidth of the target and its
 * y to a range around the target.
 */
using UnityEngine;

public class TurretDeathIcon_FollowCamera : MonoBehaviour {
	
	public Transform targetCamera;
	
	public Vector3 startingPosition = Vector3.zero;
	public float cameraFollowWidth = 25.0f;
	public float cameraFollowHeight = 20.0f;
	// Use this for initialization
	void Awake () {
		startingPosition = transform.position;
		if(targetCamera == null){
			targetCamera = GameObject.FindWithTag("Player").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(targetCamera == null){
			targetCamera = GameObject.FindWithTag("Player").transform;
		}
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(startingPosition.x, targetCamera.position.x - cameraFollowWidth, targetCamera.position.x + cameraFollowWidth);
		transform.position = position;
		position = transform.position;
		// The upper bound is a fixed 2 units above the target, not cameraFollowHeight; e.g. target
		// y 10 with height 20 allows y from -10 to 12.
		position.y = Mathf.Clamp(startingPosition.y, targetCamera.position.y - cameraFollowHeight, targetCamera.position.y + 2);
		transform.position = position;
		
	}
}
