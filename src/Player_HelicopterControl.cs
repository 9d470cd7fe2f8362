/*
 * Flies a physics helicopter that stays in the XY plane. FixedUpdate eases a throttle toward the
 * vertical axis and raycasts down to measure ground distance, which it also passes to the
 * ChopperCamera. From that distance it derives a ground-effect thrust boost and a height-scaled
 * turn rate. It sets the body's spin about z, either by tilting toward the stick (ezFlight) or by
 * steering toward an accumulated heading. It then thrusts along the body's up axis, brakes speed
 * above maxSpeed, keeps the craft inside xLimit and yLimit, applies its own gravity, and removes
 * any rotation or position off the plane. Awake and UpdateUpgrades read torque, turn speed and
 * ezFlight from the Upgrades object and derive maxRotation.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Player_HelicopterControl : MonoBehaviour
{
	public float speed;

	public float maxSpeed;

	public float torque;

	public float gravity;

	public float turnSpeed;

	public float turnSpeedResult;

	public float turnSpeedDistance;

	public float turnLowSpeedStrength;

	public float throttleReturnSpeed;

	public float throttleUpSpeed;

	public float groundEffectBoost;

	public float groundEffectDistance;

	public float maxRotation;

	public bool ezFlight;

	/// <summary>
	/// Last measured height above ground; it keeps its old value when the ray finds nothing within
	/// 100 units.
	/// </summary>
	public float distanceToGround;

	private float torqueBoost;

	private Vector3 targetVelocity;

	private Vector3 velocity;

	private Vector3 forceOver;

	private Vector3 forceAdded;

	private Vector3 down;

	private float currentThrottle;

	private float targetThrottle;

	public float torqueUpgrade;

	public float turnSpeedUpgrade;

	public GameObject upgrades;

	public SpriteText civilianCounter;

	public ChopperCamera cameraControl;

	public AudioSource chopperSound;

	/// <summary>
	/// Heading in degrees, kept in 0..360, that the non-ezFlight mode steers toward.
	/// </summary>
	public float wantedRotation;

	public float currentRotation;

	public float targetRotation;

	public float leftRotation;

	public float rightRotation;

	/// <summary>
	/// Horizontal distance from the origin beyond which sideways thrust can only push back.
	/// </summary>
	public float xLimit;

	/// <summary>
	/// Height above ground above which upward thrust is cut.
	/// </summary>
	public float yLimit;

	public Player_HelicopterControl()
	{
		this.speed = 10f;
		this.maxSpeed = 35f;
		this.torque = 150f;
		this.gravity = 19.98f;
		this.turnSpeed = 4f;
		this.turnSpeedDistance = 1f;
		this.turnLowSpeedStrength = 0.2f;
		this.throttleReturnSpeed = 0.03f;
		this.throttleUpSpeed = 0.08f;
		this.groundEffectBoost = 20f;
		this.groundEffectDistance = 5f;
		this.maxRotation = 45f;
		this.ezFlight = true;
		this.targetVelocity = Vector3.zero;
		this.velocity = Vector3.zero;
		this.forceOver = Vector3.zero;
		this.forceAdded = Vector3.zero;
		this.down = Vector3.up * -1;
		this.xLimit = 500f;
		this.yLimit = 35f;
	}

	public virtual void Awake()
	{
		if (this.upgrades == null)
		{
			this.upgrades = GameObject.Find("Upgrades");
		}
		this.torqueUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerTorque"));
		this.turnSpeedUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerTurningSpeed"));
		// Built-in gravity is turned off because FixedUpdate applies gravity times mass itself.
		base.rigidbody.useGravity = false;
		// Tilt at which full-throttle vertical thrust still equals weight, minus one degree: mass
		// 1, gravity 19.98 and torque 150 give asin(0.1332) of about 7.65, so about 81.35 degrees.
		// torque plus torqueUpgrade must exceed mass times gravity, or Asin returns NaN.
		this.maxRotation = 90f - Mathf.Asin(base.rigidbody.mass * this.gravity / (this.torque + this.torqueUpgrade)) * Mathf.Rad2Deg - 1f;
		this.civilianCounter = (SpriteText)GameObject.Find("CivilianCounter").GetComponent(typeof(SpriteText));
		this.cameraControl = (ChopperCamera)GameObject.Find("Main Camera").GetComponent(typeof(ChopperCamera));
		this.ezFlight = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerEZFlight"));
	}

	public virtual void UpdateUpgrades()
	{
		this.torqueUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerTorque"));
		this.turnSpeedUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerTurningSpeed"));
		this.maxRotation = 90f - Mathf.Asin(base.rigidbody.mass * this.gravity / (this.torque + this.torqueUpgrade)) * Mathf.Rad2Deg - 1f;
		this.ezFlight = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(this.upgrades.GetComponent(typeof(Upgrades)), "playerEZFlight"));
	}

	public virtual void FixedUpdate()
	{
		this.targetThrottle = Input.GetAxis("Vertical");
		// Throttle rises at most 0.08 and falls at most 0.03 per step, so going from 0 to full
		// takes 13 steps and coming back to 0 takes 34.
		this.currentThrottle += Mathf.Clamp(this.targetThrottle - this.currentThrottle, this.throttleReturnSpeed * -1f, this.throttleUpSpeed);
		// Pitch is 0.6 times throttle plus 0.5, clamped to 0.5..1.5, so full throttle gives 1.1
		// and zero or reverse throttle stays at 0.5.
		this.chopperSound.pitch = Mathf.Clamp(this.currentThrottle * 0.6f + 0.5f, 0.5f, 1.5f);
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast(base.transform.position, -Vector3.up, out raycastHit, 100f, 9))
		{
			this.distanceToGround = raycastHit.distance;
			this.cameraControl.distanceToGround = this.distanceToGround;
		}
		// Boost falls linearly from groundEffectBoost at the ground to zero at
		// groundEffectDistance; with the defaults, at 2.5 units it is 10.
		this.torqueBoost = (1f - Mathf.Clamp(this.distanceToGround, 0f, this.groundEffectDistance) / this.groundEffectDistance) * this.groundEffectBoost;
		// 0.4 / turnSpeedDistance is taken first: with the defaults, 0.7 units up gives 0.3 * 4 =
		// 1.2, and from 1.4 units up the full turn speed applies.
		this.turnSpeedResult = Mathf.Clamp(this.distanceToGround - 0.4f / this.turnSpeedDistance, 0f, 1f) * (this.turnSpeed + this.turnSpeedUpgrade);
		if (this.ezFlight)
		{
			this.targetRotation = Input.GetAxis("Horizontal") * this.maxRotation * 0.0085f;
			// The scaled stick value is compared with the rotation quaternion's z component, not
			// with degrees, and the gap is multiplied by 10 before clamping to the turn rate.
			this.targetRotation = (this.targetRotation - base.transform.rotation.z) * 10f;
			float angularZ = Mathf.Clamp(this.targetRotation, -this.turnSpeedResult, this.turnSpeedResult);
			Vector3 angularVelocity = base.rigidbody.angularVelocity;
			angularVelocity.z = angularZ;
			base.rigidbody.angularVelocity = angularVelocity;
		}
		else
		{
			// Each step adds up to turnSpeedResult degrees, wrapped back into 0..360.
			this.wantedRotation += Input.GetAxis("Horizontal") * this.turnSpeedResult;
			if (this.wantedRotation > 360f)
			{
				this.wantedRotation -= 360f;
			}
			if (this.wantedRotation < 0f)
			{
				this.wantedRotation += 360f;
			}
			this.currentRotation = base.transform.eulerAngles.z;
			// left is the counter-clockwise gap and right the clockwise one; wanted 10 with
			// current 350 gives right 340 and left 20, so the spin is +20 before clamping.
			if (this.wantedRotation >= this.currentRotation)
			{
				this.leftRotation = this.wantedRotation - this.currentRotation;
				this.rightRotation = this.currentRotation + 360f - this.wantedRotation;
			}
			else
			{
				this.rightRotation = this.currentRotation - this.wantedRotation;
				this.leftRotation = this.wantedRotation + 360f - this.currentRotation;
			}
			if (this.leftRotation < this.rightRotation)
			{
				this.targetRotation = this.leftRotation;
			}
			else
			{
				this.targetRotation = -this.rightRotation;
			}
			// Unlike ezFlight, this clamp uses the full turn speed rather than the height-scaled
			// rate.
			float angularZ = Mathf.Clamp(this.targetRotation, -this.turnSpeed - this.turnSpeedUpgrade, this.turnSpeed + this.turnSpeedUpgrade);
			Vector3 angularVelocity = base.rigidbody.angularVelocity;
			angularVelocity.z = angularZ;
			base.rigidbody.angularVelocity = angularVelocity;
		}
		this.targetVelocity = new Vector3(0f, 0f, 0f);
		// Thrust points along the body's up axis: at 0 degrees it is all upward, at 90 it is all
		// toward -x, and negative throttle reverses it.
		this.targetVelocity.x = this.currentThrottle * -1f * (this.torque + this.torqueBoost + this.torqueUpgrade) * Mathf.Sin(base.transform.eulerAngles.z / Mathf.Rad2Deg);
		this.targetVelocity.y = this.currentThrottle * (this.torque + this.torqueBoost + this.torqueUpgrade) * Mathf.Cos(base.transform.eulerAngles.z / Mathf.Rad2Deg);
		this.velocity = base.rigidbody.velocity;
		// Braking on each axis grows with speed above maxSpeed: mass 1 moving at 40 along x gives
		// (40 - 35) / 0.02 = 250 against the motion, and there is none at or below 35.
		this.forceOver.x = (Mathf.Sqrt(this.velocity.x * this.velocity.x) - this.maxSpeed) / 0.02f * base.rigidbody.mass;
		this.forceOver.x = Mathf.Clamp(this.forceOver.x, 0f, 1000000f);
		this.forceOver.x *= Mathf.Clamp(this.velocity.x, -1f, 1f);
		this.forceOver.y = (Mathf.Sqrt(this.velocity.y * this.velocity.y) - this.maxSpeed) / 0.02f * base.rigidbody.mass;
		this.forceOver.y = Mathf.Clamp(this.forceOver.y, 0f, 1000000f);
		this.forceOver.y *= Mathf.Clamp(this.velocity.y, -1f, 1f);
		this.forceAdded = this.targetVelocity;
		// At a limit, only the part of the thrust that points back inside is kept.
		if (base.transform.position.x > this.xLimit)
		{
			this.forceAdded.x = Mathf.Clamp(this.forceAdded.x, float.NegativeInfinity, 0f);
		}
		if (base.transform.position.x < -this.xLimit)
		{
			this.forceAdded.x = Mathf.Clamp(this.forceAdded.x, 0f, float.PositiveInfinity);
		}
		if (this.distanceToGround > this.yLimit)
		{
			this.forceAdded.y = Mathf.Clamp(this.forceAdded.y, float.NegativeInfinity, 0f);
		}
		this.forceAdded.x -= this.forceOver.x;
		// With mass 1 and torque 150 while upright, hovering needs a throttle of about 0.133 to
		// cancel the 19.98 of gravity.
		this.forceAdded.y += -this.gravity * base.rigidbody.mass - this.forceOver.y;
		this.forceAdded.z = 0f;
		// Zeroing the x and y quaternion components leaves only rotation about z.
		Quaternion rotation = base.transform.rotation;
		rotation.x = 0;
		base.transform.rotation = rotation;
		rotation = base.transform.rotation;
		rotation.y = 0;
		base.transform.rotation = rotation;
		base.rigidbody.AddForce(this.forceAdded);
		// A lerp factor of 1 simply sets z to 0, which keeps the craft on the flight plane.
		base.transform.position = Vector3.Lerp(base.transform.position, new Vector3(base.transform.position.x, base.transform.position.y, 0f), 1f);
	}

	public virtual void Main()
	{
	}
}
