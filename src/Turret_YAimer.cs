/*
 * Turns a turret barrel about Z toward the nearest Enemy-tagged object and adds a ballistic
 * elevation, either a low angle for gravity or a high lob. It broadcasts Fire while the target is
 * in range and is visible, lobbed at, or sight is not required; otherwise it broadcasts StopFire.
 * Each frame, Update picks a target, checks line of sight, rotates and then decides whether to
 * fire.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Turret_YAimer : MonoBehaviour
{
	public float rotationSpeed = 5f;

	public float shootRange = 15f;

	public float attackRange = 30f;

	public float shootAngle = 4f;

	public float delayShootTime = 0.35f;

	public Transform target = null;

	public float searchTimeOut = 0.3f;

	public float searchDelay = 0.5f;

	public float projectileSpeed = 20f;

	public bool ifGravity = true;

	public bool lob;

	public bool optionalLob;

	public float fireRangeUpgrade;

	public GameObject upgrades;

	public float barrelCompensationX;

	public float barrelCompensationY;

	public Vector3 compensatedPosition = Vector3.zero;

	public bool targetVisible;

	public bool needToSee = true;

	private float lastSearch = -10f;

	private float lastShot = -10f;

	public virtual void Awake()
	{
		if (upgrades == null)
		{
			upgrades = GameObject.Find("Upgrades");
		}
		fireRangeUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretFireRange"));
		// The range upgrade adds its full value to shootRange but only a tenth of it to projectile
		// speed: an upgrade of 10 turns a speed of 20 into 21.
		projectileSpeed += 0.1f * fireRangeUpgrade;
	}

	public virtual void Start()
	{
		if (target == null && GameObject.FindWithTag("Enemy") != null)
		{
			target = GameObject.FindWithTag("Enemy").transform;
		}
	}

	public virtual void Update()
	{
		// When a search finds no enemy, the whole update returns, so the barrel keeps its last aim
		// and neither Fire nor StopFire is sent.
		if (!(Time.time < lastSearch + searchDelay))
		{
			GameObject closestEnemy = FindClosestEnemy();
			if (closestEnemy == null)
			{
				return;
			}
			target = closestEnemy.transform;
			BroadcastMessage("TargetEnemy", target, SendMessageOptions.DontRequireReceiver);
			SendMessageUpwards("AquireTarget", target, SendMessageOptions.DontRequireReceiver);
		}
		CanSeeTarget();
		// With optionalLob set, lobbing turns on whenever the target is hidden and turns off when
		// it is seen.
		if (optionalLob && !targetVisible)
		{
			lob = true;
		}
		if (optionalLob && targetVisible)
		{
			lob = false;
		}
		RotateTowards(target.transform.position);
		Vector3 offset = target.transform.position - transform.position;
		// Firing needs a distance below shootRange + fireRangeUpgrade (15 + 10 fires under 25)
		// together with one of these: the target is visible, lobbing is on, or needToSee is off.
		if ((!(offset.magnitude >= shootRange + fireRangeUpgrade) && targetVisible) || (!(offset.magnitude >= shootRange + fireRangeUpgrade) && lob) || (!(offset.magnitude >= shootRange + fireRangeUpgrade) && !needToSee))
		{
			BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			BroadcastMessage("StopFire", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void CanSeeTarget()
	{
		RaycastHit hitInfo = default(RaycastHit);
		Vector3 direction = target.position - transform.position;
		// Each mask is a single layer bit; OR-ing them and inverting the result makes the ray hit
		// every layer except these four.
		int layer17Mask = 131072;
		int layer2Mask = 4;
		int layer13Mask = 8192;
		int layer14Mask = 16384;
		int layerMask = layer17Mask | layer2Mask | layer13Mask | layer14Mask;
		layerMask = ~layerMask;
		if (Physics.Raycast(transform.position, direction, out hitInfo, float.PositiveInfinity, layerMask))
		{
			// If the ray hits nothing, targetVisible keeps its previous value.
			targetVisible = hitInfo.transform == target;
		}
	}

	public virtual GameObject FindClosestEnemy()
	{
		GameObject[] gos = null;
		gos = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject closest = null;
		float distance = float.PositiveInfinity;
		Vector3 position = transform.position;
		int i = 0;
		for (int length = gos.Length; i < length; i++)
		{
			Vector3 diff = gos[i].transform.position - position;
			// Squared distances sort in the same order as real distances without a square root;
			// ties keep the earlier object, and an empty scene returns null.
			float curDistance = diff.sqrMagnitude;
			if (!(curDistance >= distance))
			{
				closest = gos[i];
				distance = curDistance;
			}
		}
		return closest;
	}

	public virtual void Shoot()
	{
		BroadcastMessage("Fire");
	}

	public virtual void RotateTowards(Vector3 position)
	{
		// The aim is measured from the pivot shifted by the barrel compensation in X and Y.
		compensatedPosition = transform.position;
		compensatedPosition.x = transform.position.x + barrelCompensationX;
		compensatedPosition.y = transform.position.y + barrelCompensationY;
		SendMessage("TargetAquired", 0f, SendMessageOptions.DontRequireReceiver);
		Vector3 offset = position - compensatedPosition;
		float eta = Mathf.Sqrt(offset.magnitude * offset.magnitude) / projectileSpeed;
		if (!(offset.magnitude < 0.1f))
		{
			// The angle lies in the XY plane, between -180 and 180 degrees, with 0 pointing along
			// +X.
			float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
			if (ifGravity && !lob)
			{
				if (angle > 90f || !(angle >= -90f))
				{
					// Adds half of asin(g·d/v²), the low launch angle; for targets on the -X side
					// the sign flips so the barrel still rises. With g 9.81, d 10 and v 20,
					// asin(0.245) ≈ 14.2°, so the angle gains 7.1°.
					angle += 0.5f * Mathf.Asin(Physics.gravity.magnitude * -1f * Mathf.Sqrt(offset.x * offset.x + offset.y * offset.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				else
				{
					angle += 0.5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(offset.x * offset.x + offset.y * offset.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				// When the target is out of reach, g·d/v² exceeds 1 and Asin returns NaN; NaN
				// fails this test, so the aim falls back to 0.
				if (!(angle > -360f))
				{
					angle = 0f;
				}
			}
			if (lob)
			{
				if (angle > 90f || !(angle >= -90f))
				{
					// Lobbing uses the high angle, 90 minus half the asin term: 90 - 7.1 = 82.9°
					// for the example above, while on the -X side the term's sign gives 97.1°.
					angle = 90f - 0.5f * Mathf.Asin(Physics.gravity.magnitude * -1f * Mathf.Sqrt(offset.x * offset.x + offset.y * offset.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				else if (!(angle >= 0f))
				{
					angle = 90f - 0.5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(offset.x * offset.x + offset.y * offset.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				else
				{
					angle = 90f - 0.5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(offset.x * offset.x + offset.y * offset.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				// An angle past vertical means the barrel points toward the -X side, which is
				// reported upward as Flip; otherwise Return is sent.
				if (angle > 90f || !(angle >= -90f))
				{
					SendMessageUpwards("Flip", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					SendMessageUpwards("Return", SendMessageOptions.DontRequireReceiver);
				}
				if (!(angle > -360f))
				{
					angle = 0f;
				}
			}
			transform.eulerAngles = new Vector3(0f, 0f, angle);
		}
	}
}
