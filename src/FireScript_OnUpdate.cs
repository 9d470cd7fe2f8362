/*
 * Broadcasts Fire to this object and its children every frame, with no button check.
 */
using UnityEngine;

public class FireScript_OnUpdate:MonoBehaviour{
    void Update(){
        BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
    }
}
