using UnityEngine;

/// <summary>
/// Destroys its own object life seconds after Start.
/// </summary>
public class DieAfterTime : MonoBehaviour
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
	/// If the death time has passed, kill the object.
	/// </summary>
	void Update ()
	{
		if( Time.time > deathTime ) 
		{
			Destroy(gameObject);
		}
	}
}
