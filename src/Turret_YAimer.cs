using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Picks the nearest Enemy-tagged object and sets a Z rotation in the XY plane, correcting for
/// gravity or lobbing high.
/// </summary>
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
		object obj = UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "turretFireRange");
		fireRangeUpgrade = RuntimeServices.UnboxSingle(obj);
		// Range upgrades raise the assumed projectile speed by the same 0.1 per point the
		// launchers use, keeping aim and shot consistent.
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
		bool flag = true;
		// Searches at most every searchDelay seconds; with no enemies the whole update stops,
		// including rotation and StopFire.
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
		if (optionalLob && !targetVisible)
		{
			lob = true;
		}
		if (optionalLob && targetVisible == flag)
		{
			lob = false;
		}
		RotateTowards(target.transform.position);
		Vector3 vector = target.transform.position - transform.position;
		// Fires only inside shootRange plus upgrade, and then when the target is visible, when
		// lobbing, or when sight is not required.
		if ((!(vector.magnitude >= shootRange + fireRangeUpgrade) && targetVisible == flag) || (!(vector.magnitude >= shootRange + fireRangeUpgrade) && lob == flag) || (!(vector.magnitude >= shootRange + fireRangeUpgrade) && !needToSee))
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
		Vector3 vector = target.position - transform.position;
		int num = 131072;
		int num2 = 4;
		int num3 = 8192;
		int num4 = 16384;
		// Layers 2, 13, 14 and 17 are excluded so the sight ray passes through them.
		int layerMask = num | num2 | num3 | num4;
		layerMask = ~layerMask;
		if (Physics.Raycast(transform.position, vector, out hitInfo, float.PositiveInfinity, layerMask))
		{
			// Visibility is only updated on a hit; with no hit the previous value stays.
			targetVisible = hitInfo.transform == target;
		}
	}

	public virtual GameObject FindClosestEnemy()
	{
		GameObject[] array = null;
		array = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject result = null;
		float num = float.PositiveInfinity;
		Vector3 position = transform.position;
		int num2 = 0;
		GameObject[] array2 = array;
		// Compares squared distances to avoid a square root per enemy.
		for (int length = array2.Length; num2 < length; num2++)
		{
			Vector3 vector = array2[num2].transform.position - position;
			float sqrMagnitude = vector.sqrMagnitude;
			if (!(sqrMagnitude >= num))
			{
				result = array2[num2];
				num = sqrMagnitude;
			}
		}
		return result;
	}

	public virtual void Shoot()
	{
		BroadcastMessage("Fire");
	}

	public virtual void RotateTowards(Vector3 position)
	{
		compensatedPosition = transform.position;
		compensatedPosition.x = transform.position.x + barrelCompensationX;
		compensatedPosition.y = transform.position.y + barrelCompensationY;
		SendMessage("TargetAquired", 0f, SendMessageOptions.DontRequireReceiver);
		Vector3 vector = position - compensatedPosition;
		float num = Mathf.Sqrt(vector.magnitude * vector.magnitude) / projectileSpeed;
		if (!(vector.magnitude < 0.1f))
		{
			float num2 = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
			if (ifGravity && !lob)
			{
				if (num2 > 90f || !(num2 >= -90f))
				{
					// Adds half the asin of g·d/v² as ballistic elevation; asin returns NaN past
					// reach, when g·d exceeds v².
					num2 += 0.5f * Mathf.Asin(Physics.gravity.magnitude * -1f * Mathf.Sqrt(vector.x * vector.x + vector.y * vector.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				else
				{
					num2 += 0.5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(vector.x * vector.x + vector.y * vector.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				// Resets very negative angles to level.
				if (!(num2 > -360f))
				{
					num2 = 0f;
				}
			}
			if (lob)
			{
				if (num2 > 90f || !(num2 >= -90f))
				{
					num2 = 90f - 0.5f * Mathf.Asin(Physics.gravity.magnitude * -1f * Mathf.Sqrt(vector.x * vector.x + vector.y * vector.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				else if (!(num2 >= 0f))
				{
					num2 = 90f - 0.5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(vector.x * vector.x + vector.y * vector.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				else
				{
					num2 = 90f - 0.5f * Mathf.Asin(Physics.gravity.magnitude * Mathf.Sqrt(vector.x * vector.x + vector.y * vector.y) / (projectileSpeed * projectileSpeed)) * Mathf.Rad2Deg;
				}
				// Angles beyond vertical ask the parent to flip the turret; others ask it to
				// return.
				if (num2 > 90f || !(num2 >= -90f))
				{
					SendMessageUpwards("Flip", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					SendMessageUpwards("Return", SendMessageOptions.DontRequireReceiver);
				}
				if (!(num2 > -360f))
				{
					num2 = 0f;
				}
			}
			transform.eulerAngles = new Vector3(0f, 0f, num2);
		}
	}
}
