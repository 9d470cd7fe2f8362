/*
 * Snaps each object tagged Pickup into the pose of attachPosition when it collides, then locks it
 * to this body with a FixedJoint and appends it to the arr queue. Jump presses release objects
 * oldest first, turning on their AutoLevel and destroying their FixedJoint.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ParentOnCollide_Fixed_Backup : MonoBehaviour
{
    private GameObject attachedObject;
    public Array arr;
    public Transform attachPosition;

    public ParentOnCollide_Fixed_Backup()
    {
        arr = new Array();
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), "tag"), "Pickup"))
        {
            // The object is moved to attachPosition's position and rotation before the joint is
            // connected, so it is held in that pose relative to this body.
            Vector3 position = attachPosition.position;
            var otherTransform = UnityRuntimeServices.GetProperty(other.gameObject, "transform");
            RuntimeServices.SetProperty(otherTransform, "position", position);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(other.gameObject, "transform", otherTransform) });
            Quaternion rotation = attachPosition.rotation;
            otherTransform = UnityRuntimeServices.GetProperty(other.gameObject, "transform");
            RuntimeServices.SetProperty(otherTransform, "rotation", rotation);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(other.gameObject, "transform", otherTransform) });

            // An existing FixedJoint is reused, so a second collision reconnects it rather than
            // adding another.
            if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(FixedJoint) }), null))
                UnityRuntimeServices.Invoke(other.gameObject, "AddComponent", new object[] { typeof(FixedJoint) }, typeof(MonoBehaviour));
            RuntimeServices.SetProperty(RuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(FixedJoint) }), "connectedBody", gameObject.rigidbody);
            // Records the latest attachment; release works from the queue, not from this field.
            attachedObject = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), typeof(GameObject));
            arr.Add(other.gameObject);
        }
    }

    public virtual void Update()
    {
        // Releases one object per press: arr[0] is the oldest, and Shift drops it after its
        // components are handled; with an empty queue nothing happens.
        if (Input.GetButtonDown("Jump") && arr.length > 0)
        {
            RuntimeServices.SetProperty(RuntimeServices.Invoke(arr[0], "GetComponent", new object[] { typeof(AutoLevel) }), "autoActive", true);

            Destroy((Object)RuntimeServices.Coerce(RuntimeServices.Invoke(arr[0], "GetComponent", new object[] { typeof(FixedJoint) }), typeof(Object)));
            arr.Shift();
        }
    }

    public virtual void Main()
    {
    }
}
