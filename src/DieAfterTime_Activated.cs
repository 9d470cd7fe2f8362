using UnityEngine;

/// <summary>
/// Only counts down after Activate, or after activated and deathTime are set directly.
/// </summary>
public class DieAfterTime_Activated : MonoBehaviour
{
	public float life = 3.0f;
	public bool activated = false;
	
	float birthTime;
	public float deathTime;
	
	/// <summary>
	/// Activate this instance.
	/// Store the birth time and decide the death time.
	/// </summary>
	public void Activate()
	{
		activated = true;
		birthTime = Time.time;
		
		deathTime = birthTime + life;
	}

	/// <summary>
	/// Update this instance.
	/// If the death time has passed, kill the object.
	/// </summary>
	void Update ()
	{
		// With activated set but deathTime left at zero, the object is destroyed on the next
		// frame.
		if( activated && Time.time > deathTime ) 
		{
			Destroy(gameObject);
		}
	}
}
