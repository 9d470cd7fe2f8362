/*
 * While the left mouse button is held, casts a ray from this camera through the cursor. Where the
 * ray hits, it spawns explosionPrefab, at most once per rate seconds.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
public class ExplosionAtPoint : MonoBehaviour
{
	public Transform explosionPrefab;

	public float rate;

	public float nextCopy;

	public virtual void Update()
	{
		if (Input.GetKey("mouse 0"))
		{
			if (!(Time.time <= nextCopy))
			{
				nextCopy = Time.time + rate;
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = default(RaycastHit);
				if (Physics.Raycast(ray, out hit))
				{
					// Turns the prefab so its up axis follows the surface normal.
					Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
					UnityEngine.Object.Instantiate(explosionPrefab, hit.point, rotation);
				}
			}
		}
	}
}
