/*
 * While the Jump button is held, destroys this object's HingeJoint and sends it Activate, then
 * frees attachedObject from its own hinge and its parent.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UnParent_OnDrop : MonoBehaviour
{
	public GameObject attachedObject;

	public virtual void Update()
	{
		if (Input.GetButton("Jump"))
		{
			UnityEngine.Object.Destroy(gameObject.GetComponent(typeof(HingeJoint)));
			gameObject.SendMessage("Activate");
			if (attachedObject != null)
			{
				UnityEngine.Object.Destroy(attachedObject.GetComponent(typeof(HingeJoint)));
				attachedObject.transform.parent = null;
			}
		}
	}
}
