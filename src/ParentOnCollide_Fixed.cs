/*
 * Attaches objects tagged Pickup to this body on collision by giving each one a HingeJoint
 * connected to this object's rigidbody, and queues them in arr. Each Jump press releases the
 * oldest queued object: its AutoLevel is switched on, its HingeJoint is destroyed and its entry is
 * shifted off the front.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ParentOnCollide_Fixed : MonoBehaviour
{
    private GameObject attachedObject;
    /// <summary>
    /// Holds attached objects in arrival order; an object that collides again is appended again and
    /// occupies two entries.
    /// </summary>
    public Array arr;
    public Transform attachPosition;

    public ParentOnCollide_Fixed()
    {
        arr = new Array();
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), "tag"), "Pickup"))
        {
            // The joint lives on the other object, not on this one, so each pickup can be released
            // on its own.
            if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(HingeJoint) }), null))
                UnityRuntimeServices.Invoke(other.gameObject, "AddComponent", new object[] { typeof(HingeJoint) }, typeof(MonoBehaviour));
            RuntimeServices.SetProperty(RuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(HingeJoint) }), "connectedBody", gameObject.rigidbody);

            var joint = (HingeJoint)UnityRuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(HingeJoint) }, typeof(MonoBehaviour));
            // The Vector3 is copied out, edited and pushed back with PropagateValueTypeChanges;
            // after both edits the axis has x 0 and z 1, with y unchanged.
            var axis = UnityRuntimeServices.GetProperty(joint, "axis");
            RuntimeServices.SetProperty(axis, "x", 0);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(joint, "axis", axis) });

            joint = (HingeJoint)UnityRuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(HingeJoint) }, typeof(MonoBehaviour));
            axis = UnityRuntimeServices.GetProperty(joint, "axis");
            RuntimeServices.SetProperty(axis, "z", 1);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(joint, "axis", axis) });
            attachedObject = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), typeof(GameObject));
            arr.Add(other.gameObject);
        }
    }

    public virtual void Update()
    {
        // GetButtonDown fires once per press, so one press releases one object; with A then B
        // attached, the first press frees A and the second frees B.
        if (Input.GetButtonDown("Jump") && arr.length > 0)
        {
            RuntimeServices.SetProperty(RuntimeServices.Invoke(arr[0], "GetComponent", new object[] { typeof(AutoLevel) }), "autoActive", true);

            Destroy((Object)RuntimeServices.Coerce(RuntimeServices.Invoke(arr[0], "GetComponent", new object[] { typeof(HingeJoint) }), typeof(Object)));
            arr.Shift();
        }
    }

    public virtual void Main()
    {
    }
}
