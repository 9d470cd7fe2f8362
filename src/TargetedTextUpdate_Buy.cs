/*
 * Shows the price of the turret that spawningObject's TurretSpawn holds. The price is its cost
 * minus the Upgrades turretCost discount, raised to at least 25, with "$ " in front. It is written
 * to this object's SpriteText each frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TargetedTextUpdate_Buy : MonoBehaviour
{
	public GameObject spawningObject;
	public string objectToFind = string.Empty;
	public GameObject upgrades;
	
	public void Awake()
	{
		if (upgrades==null)
		{
			upgrades = GameObject.Find("Upgrades");
			return;
		}
		return;
	}
	
	public void Update()
	{
		Component spawner = spawningObject.GetComponent(typeof(TurretSpawn));
		object cost = UnityRuntimeServices.GetProperty(spawner, "cost");
		Component upgradesComponent = upgrades.GetComponent(typeof(Upgrades));
		object discount = UnityRuntimeServices.GetProperty(upgradesComponent, "turretCost");
		object price = RuntimeServices.InvokeBinaryOperator("op_Subtraction", cost, discount);
		// With cost 100 and discount 90, the difference of 10 is clamped up to 25, which reads "$
		// 25".
		object text = RuntimeServices.op_Addition("$ ", Mathf.Clamp(RuntimeServices.UnboxSingle(price), 25.0f, Mathf.Infinity));
		Component spriteText = gameObject.GetComponent(typeof(SpriteText));
		RuntimeServices.SetProperty(spriteText, "Text", text);
	}
	
	public void Main()
	{
		return;
	}

}
