/*
 * Each frame reads two Upgrades members, named by upgradeToFind with Cost and Level appended, and
 * writes the label built from them to this object's SpriteText. Awake finds the scene object named
 * Upgrades only when the field is unassigned.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Shows "$&lt;cost&gt; Lvl&lt;level+1&gt;" for the upgrade that upgradeToFind names.
/// </summary>
[Serializable]
public class TargetedTextUpdate_Upgrades : MonoBehaviour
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
		object cost = UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), upgradeToFind + "Cost");
		object costText = RuntimeServices.InvokeBinaryOperator("op_Addition", "$", cost);
		object level = UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), upgradeToFind + "Level");
		// With upgradeToFind set to "baseArmor", the members read are baseArmorCost and
		// baseArmorLevel. Cost 50 with level 2 gives "$50 Lvl3".
		object nextLevel = RuntimeServices.InvokeBinaryOperator("op_Addition", level, 1);
		object label = RuntimeServices.InvokeBinaryOperator("op_Addition", costText, " Lvl");
		object text = RuntimeServices.InvokeBinaryOperator("op_Addition", label, nextLevel);
		Component spriteText = gameObject.GetComponent(typeof(SpriteText));
		RuntimeServices.SetProperty(spriteText, "Text", text);
	}
	
	public void Main()
	{
		return;
	}
}
