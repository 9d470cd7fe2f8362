/*
 * Hinges objects whose tag matches objectB's to this body on collision. A HingeJoint on the other
 * object is created if missing, connected to this rigidbody and given an axis with x 0 and z 1.
 * Each such object is appended to arr and also stored in attachedObject, and Jump presses remove
 * hinge joints while the queue is non-empty.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ParentOnCollide_Hinge : MonoBehaviour
{
    private GameObject attachedObject;
    public GameObject objectB;
    public Array arr;

    public ParentOnCollide_Hinge()
    {
        arr = new Array();
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), "tag"), objectB.tag))
        {
            if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(HingeJoint) }), null))
                UnityRuntimeServices.Invoke(other.gameObject, "AddComponent", new object[] { typeof(HingeJoint) }, typeof(MonoBehaviour));
            RuntimeServices.SetProperty(RuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(HingeJoint) }), "connectedBody", gameObject.rigidbody);

            var joint = (HingeJoint)UnityRuntimeServices.Invoke(other.gameObject, "GetComponent", new object[] { typeof(HingeJoint) }, typeof(MonoBehaviour));
            // The Vector3 axis is a copy, so each edit is written back through
            // PropagateValueTypeChanges before the next read.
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
        if (Input.GetButtonDown("Jump") && arr.length > 0)
        {
            // The joint destroyed is the one on attachedObject, the most recent attachment, while
            // Shift removes the oldest entry; arr here only counts how many presses may act.
            Destroy(attachedObject.GetComponent(typeof(HingeJoint)));
            arr.Shift();
        }
    }

    public virtual void Main()
    {
    }
}
