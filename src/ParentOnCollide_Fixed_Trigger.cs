/*
 * When a collider entering this trigger has the same tag as objectB, that object gets a FixedJoint
 * to this rigidbody and is queued in arr. Each Jump press then destroys the FixedJoint of the
 * oldest queued object.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ParentOnCollide_Fixed_Trigger : MonoBehaviour
{
    private GameObject attachedObject;
    public GameObject objectB;
    public Array arr;

    public ParentOnCollide_Fixed_Trigger()
    {
        arr = new Array();
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), "tag"), objectB.tag))
        {
            // The joint is added only when missing, which keeps one FixedJoint per object even if
            // it enters the trigger again.
            if (RuntimeServices.EqualityOperator(other.gameObject.GetComponent(typeof(FixedJoint)), null))
                other.gameObject.AddComponent(typeof(FixedJoint));
            RuntimeServices.SetProperty(other.gameObject.GetComponent(typeof(FixedJoint)), "connectedBody", gameObject.rigidbody);
            attachedObject = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(other.collider, "gameObject"), typeof(GameObject));
            arr.Add(other.gameObject);
        }
    }

    public virtual void Update()
    {
        // No AutoLevel is touched here; the freed object is only unjointed and removed from the
        // front of the queue.
        if (Input.GetButtonDown("Jump") && arr.length > 0)
        {
            Destroy((Object)RuntimeServices.Coerce(RuntimeServices.Invoke(arr[0], "GetComponent", new object[] { typeof(FixedJoint) }), typeof(Object)));
            arr.Shift();
        }
    }

    public virtual void Main()
    {
    }
}
