/*
 * Turns the object each frame to face targetTest, writing the angle of the XY offset into its
 * local Y rotation.
 */
using UnityEngine;

public class TurretDeathPointer : MonoBehaviour {
	
	public float targetRotation;
	public Vector3 direction = Vector3.zero;
	public Transform targetTest;
		
	
	// Update is called once per frame
	void Update () {
		PointTowardsDeath(targetTest.position);
	}
	
		
	public virtual void PointTowardsDeath (Vector3 deathPosition) {
		direction = deathPosition - transform.position;
		
	    // Atan2 measures from the +x axis, so an offset of (0,1) gives 90 and (-1,0) gives 180.
	    targetRotation = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		Vector3 angles = transform.localEulerAngles;
		angles.y = targetRotation;
		transform.localEulerAngles = angles;
	}
	
	
}
