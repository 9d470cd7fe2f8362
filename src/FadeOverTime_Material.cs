/*
 * Fades this renderer's material colour to black and transparent over life seconds, then destroys
 * the material and the object.
 */
using UnityEngine;

public class FadeOverTime_Material : MonoBehaviour
{
	public float life = 1.5f;
	
	public float spawnTime;
	public Color newColor;
	
	public void Awake () 
	{
		spawnTime = Time.time;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		newColor = renderer.material.color;
		newColor.r -= (Time.deltaTime/life);
		newColor.g -= (Time.deltaTime/life);
		newColor.b -= (Time.deltaTime/life);
		newColor.a -= (Time.deltaTime/life);
		renderer.material.color = newColor;
		
		if( Time.time > spawnTime + life ) {
			// renderer.material gives this object its own copy of the material, so that copy is
			// destroyed along with the object.
			Destroy(renderer.material);
			Destroy(gameObject);
		}
	}
}
