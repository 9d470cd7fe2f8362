/*
 * Each frame reads the Upgrades member named by upgradeToFind, puts "$ " in front of it, and
 * writes the result to the Text property of this object's SpriteText. Awake looks up the scene
 * object named Upgrades only when none is assigned.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TargetedTextUpdate : MonoBehaviour
{
	public GameObject upgrades;
	public string upgradeToFind = string.Empty;
	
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
		Component upgradesComponent = upgrades.GetComponent(typeof(Upgrades));
		// The member read is the one named by this script's upgradeToFind field.
		object value = UnityRuntimeServices.GetProperty(upgradesComponent, upgradeToFind);
		// For example, a value of 40 becomes "$ 40".
		object text = RuntimeServices.InvokeBinaryOperator("op_Addition", "$ ", value);
		Component spriteText = gameObject.GetComponent(typeof(SpriteText));
		RuntimeServices.SetProperty(spriteText, "Text", text);
	}
	
	public void Main()
	{
		return;
	}

}
