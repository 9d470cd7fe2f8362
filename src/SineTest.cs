using System;
using UnityEngine;

/// <summary>
/// Keeps this object height above the target, at distancez on the target's horizontal forward
/// direction, and facing the target.
/// </summary>
[Serializable]
public class SineTest : MonoBehaviour
{
	// rTransform for the object that is spinning
	public Transform target;
	public float height = 10.0f;
	public float distancez = 5.0f;
	
	public void Update() {
		// move transform in a sinewave
		Vector3 position = transform.position;
		// Dividing by Rad2Deg turns degrees into radians. At a yaw of 90 the offset is +x by
		// distancez.
		position.x = target.position.x + distancez * Mathf.Sin(target.eulerAngles.y/Mathf.Rad2Deg);
		position.z = target.position.z + distancez * Mathf.Cos(target.eulerAngles.y/Mathf.Rad2Deg);
		
		position.y = target.position.y + height;
		transform.position = position;
		
		transform.LookAt(target);
	}
	
	public void Main () {}
}
