/*
 * Tethers this object to whatever it collides with when the other collider's tag equals objectB's
 * tag. It does this with a CharacterJoint on this object whose connectedBody is the other object's
 * rigidbody. On each such collision the joint's axis and swingAxis are rewritten, and holding Jump
 * removes the joint again.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ParentOnCollide_2 : MonoBehaviour
{
    private GameObject attachedObject;
    /// <summary>
    /// Used only as the source of the tag to match; its tag is read on every collision, so it must
    /// be assigned.
    /// </summary>
    public GameObject objectB;
    public Array arr;

    public ParentOnCollide_2()
    {
        arr = new Array();
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), "tag"), objectB.tag))
        {
            // An existing joint is reused, so repeated collisions retarget one joint instead of
            // stacking several.
            if (RuntimeServices.EqualityOperator(gameObject.GetComponent(typeof(CharacterJoint)), null))
                gameObject.AddComponent(typeof(CharacterJoint));
            RuntimeServices.SetProperty(gameObject.GetComponent(typeof(CharacterJoint)), "connectedBody", UnityRuntimeServices.GetProperty(other.gameObject, "rigidbody"));

            var joint = (CharacterJoint)gameObject.GetComponent(typeof(CharacterJoint));
            // axis is a Vector3 value, so the fetched copy is edited and then written back through
            // PropagateValueTypeChanges; without that step the joint would keep its old axis.
            var axis = UnityRuntimeServices.GetProperty(joint, "axis");
            RuntimeServices.SetProperty(axis, "x", 0);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(joint, "axis", axis) });

            joint = (CharacterJoint)gameObject.GetComponent(typeof(CharacterJoint));
            axis = UnityRuntimeServices.GetProperty(joint, "axis");
            RuntimeServices.SetProperty(axis, "z", 1);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(joint, "axis", axis) });

            // After these four writes, axis has x 0 and z 1 and swingAxis has y 1 and z 0;
            // components not set here keep their previous values.
            joint = (CharacterJoint)gameObject.GetComponent(typeof(CharacterJoint));
            var swingAxis = UnityRuntimeServices.GetProperty(joint, "swingAxis");
            RuntimeServices.SetProperty(swingAxis, "y", 1);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(joint, "swingAxis", swingAxis) });

            joint = (CharacterJoint)gameObject.GetComponent(typeof(CharacterJoint));
            swingAxis = UnityRuntimeServices.GetProperty(joint, "swingAxis");
            RuntimeServices.SetProperty(swingAxis, "z", 0);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(joint, "swingAxis", swingAxis) });
        }
    }

    /// <summary>
    /// GetButton is true on every frame Jump is held, so the destroy call repeats each frame until
    /// the button is released.
    /// </summary>
    public virtual void Update()
    {
        if (Input.GetButton("Jump"))
            Destroy(gameObject.GetComponent(typeof(CharacterJoint)));
    }

    public virtual void Main()
    {
    }
}
