/*
 * Pins the object's world position to the z = 0 plane each frame.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SnapToZ : MonoBehaviour
{
    public virtual void Update()
    {
        var pos = transform.position;
        pos.z = 0;
        // Assign back, since pos is only a copy.
        transform.position = pos;
    }
}
