/*
 * Each frame shows baseArmorCost and baseArmorLevel from the Upgrades component on this object's
 * SpriteText, as "$<cost> Lvl<level+1>". Awake finds the scene object named Upgrades only when the
 * upgrades field is left unassigned.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TargetedTextUpdate_Upgrades_BaseArmor : MonoBehaviour
{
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
		object cost = UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "baseArmorCost");
		object costText = RuntimeServices.InvokeBinaryOperator("op_Addition", "$", cost);
		object level = UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "baseArmorLevel");
		// One is added before display, so a cost of 150 with level 2 reads "$150 Lvl3" once the
		// pieces are joined below.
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
