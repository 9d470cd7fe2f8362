using UnityEngine;

/// <summary>
/// Sends Detonate to its own object once life seconds have passed since Start.
/// </summary>
public class DetonateAfterTime : MonoBehaviour
{
	public float life = 3.0f;
	
	float birthTime;
	float deathTime;
	
	/// <summary>
	/// Start this instance.
	/// Store the birth time and decide the death time.
	/// </summary>
	void Start ()
	{
		birthTime = Time.time;
		
		deathTime = birthTime + life;
	}

	/// <summary>
	/// Update this instance.
	/// If the death time has passed, detonate the object.
	/// </summary>
	void Update ()
	{
		// Keeps sending Detonate every frame until something removes this object.
		if( Time.time > deathTime ) 
		{
			gameObject.SendMessage("Detonate");
		}
	}
}
