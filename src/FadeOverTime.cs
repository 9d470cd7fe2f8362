/*
 * Fades a SpriteText toward black and transparent while it rises, then destroys it after life
 * seconds. Awake also moves it sideways by a random amount.
 */
using UnityEngine;

public class FadeOverTime : MonoBehaviour
{
	public float life = 1.5f;
	
	public float spawnTime;
	public Color newColor;
	public SpriteText text;
	
	public float raiseSpeed = 2.0f;
	public float xRandomPosition = 2.0f;
	
	public void Awake () 
	{
		spawnTime = Time.time;
		// Random.value is between 0 and 1, so the offset spans plus or minus half the inspector
		// value; e.g. 2 gives -1 to 1.
		xRandomPosition = ( Random.value - 0.5f ) * xRandomPosition;
		float newPosition = transform.position.x + xRandomPosition;
		Vector3 newPos = transform.position;
		newPos.x = newPosition;
		transform.position = newPos;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		newColor = ((SpriteText)gameObject.GetComponent(typeof(SpriteText))).color;
		// Each channel drops by 1/life per second; a channel starting at 1 reaches 0 at life
		// seconds. The colour is read from this object's SpriteText but written through text,
		// which must be assigned.
		newColor.r -= (Time.deltaTime/life);
		newColor.g -= (Time.deltaTime/life);
		newColor.b -= (Time.deltaTime/life);
		newColor.a -= (Time.deltaTime/life);
		text.SetColor( newColor );
		
		if( Time.time > spawnTime + life ) {
			Destroy(gameObject);
		}
		float newPosition = transform.position.y + (Time.deltaTime/life)*raiseSpeed;
		Vector3 newPos = transform.position;
		newPos.y = newPosition;
		transform.position = newPos;
	}
}
