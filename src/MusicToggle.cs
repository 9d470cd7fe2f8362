/*
 * Switches the attached audio between muted and full volume on each call.
 */
using UnityEngine;

public class MusicToggle : MonoBehaviour {

	public void ToggleMusic(){
		if(audio.volume > 0){
			
			audio.volume = 0;}
		else{
			audio.volume = 1;}
	}
		
}
