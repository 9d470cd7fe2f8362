using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Joins this object to whatever it touches that carries objectB's tag, using a CharacterJoint on
/// this object itself; holding Jump removes the joint.
/// </summary>
[System.Serializable]
public class ParentOnCollide_2 : MonoBehaviour
{
    private GameObject attachedObject;
    public GameObject objectB;
    public Array arr;

    public ParentOnCollide_2()
    {
        arr = new Array();
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        // Only tag equality is checked, so objectB must be assigned or every collision fails
        // before the comparison.
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), "tag"), objectB.tag))
        {
            // Reuses an existing joint, so a second matching hit re-targets it instead of stacking
            // joints.
            if (RuntimeServices.EqualityOperator(gameObject.GetComponent(typeof(CharacterJoint)), null))
                gameObject.AddComponent(typeof(CharacterJoint));
            RuntimeServices.SetProperty(gameObject.GetComponent(typeof(CharacterJoint)), "connectedBody", UnityRuntimeServices.GetProperty(other.gameObject, "rigidbody"));

            int a = 0;

            // axis and swingAxis are value types, so each edit is written back through
            // PropagateValueTypeChanges; without it the change stays on a copy. Result: axis x=0,
            // z=1; swingAxis y=1, z=0.
            var b = (CharacterJoint)gameObject.GetComponent(typeof(CharacterJoint));
            var g = UnityRuntimeServices.GetProperty(b, "axis");
            RuntimeServices.SetProperty(g, "x", a);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(b, "axis", g) });
            int r = 1;

            var x = (CharacterJoint)gameObject.GetComponent(typeof(CharacterJoint));
            var y = UnityRuntimeServices.GetProperty(x, "axis");
            RuntimeServices.SetProperty(y, "z", r);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(x, "axis", y) });
            int z = 1;

            var @as = (CharacterJoint)gameObject.GetComponent(typeof(CharacterJoint));
            var by = UnityRuntimeServices.GetProperty(@as, "swingAxis");
            RuntimeServices.SetProperty(by, "y", z);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(@as, "swingAxis", by) });
            int cf = 0;

            var cg = (CharacterJoint)gameObject.GetComponent(typeof(CharacterJoint));
            var ch = UnityRuntimeServices.GetProperty(cg, "swingAxis");
            RuntimeServices.SetProperty(ch, "z", cf);
            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(cg, "swingAxis", ch) });
        }
    }

    public virtual void Update()
    {
        // Checked every frame while held, so the joint is destroyed on the first frame of the
        // press.
        if (Input.GetButton("Jump"))
            Destroy(gameObject.GetComponent(typeof(CharacterJoint)));
    }

    public virtual void Main()
    {
    }
}
