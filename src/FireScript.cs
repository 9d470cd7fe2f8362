/*
 * While Fire1 or Fire2 is held, broadcasts Fire or AltFire each frame to this object and its
 * children.
 */
using UnityEngine;
public class FireScript : MonoBehaviour {
  void Update () {
    if (Input.GetButton ("Fire1"))
      BroadcastMessage ("Fire", SendMessageOptions.DontRequireReceiver);
    if (Input.GetButton ("Fire2"))
      BroadcastMessage ("AltFire", SendMessageOptions.DontRequireReceiver);
    }
}
