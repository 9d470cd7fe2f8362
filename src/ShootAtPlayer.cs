using UnityEngine;
[System.Serializable]
public class ShootAtPlayer : MonoBehaviour {

// The offset from the tower to the target
public Vector3 targetPosition = Vector3.zero;

public float zDistance;

public float xzDistance;

public float minRotation;
public float maxRotation = 45f;

// Target
public Transform target;

public float cameraRaise;


public virtual void Awake () {
	if (target == null && GameObject.FindWithTag("Player"))
		target = GameObject.FindWithTag("Player").transform;
}

public virtual void Update () {
	// Looks again while there is no Player, e.g. after the chopper is destroyed and respawned.
	Awake();
	if (target == null)
		return;
	// Rotate on the Z axis to face the target
	targetPosition = target.position - transform.position;
	// Atan2 gives -180 to 180 degrees, measured from the +X axis.
	float targetRotation = Mathf.Atan2(targetPosition.y, targetPosition.x) * Mathf.Rad2Deg;
	Vector3 rotation = transform.localEulerAngles;
	// Keeps local X and Y rotation and replaces Z only.
	rotation.z = targetRotation;
	transform.localEulerAngles = rotation;	
}
}
