/*
 * Each frame shows playerMissileClipCapacityCost and playerMissileClipCapacityLevel from the
 * Upgrades component on this object's SpriteText, as "$<cost> Lvl<level+1>". Awake finds the scene
 * object named Upgrades only when upgrades is unassigned.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TargetedTextUpdate_Upgrades_HeliMissileClipCapacity : MonoBehaviour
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
		object cost = UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "playerMissileClipCapacityCost");
		object costText = RuntimeServices.InvokeBinaryOperator("op_Addition", "$", cost);
		object level = UnityRuntimeServices.GetProperty(upgrades.GetComponent(typeof(Upgrades)), "playerMissileClipCapacityLevel");
		// The level is shown plus one, so a cost of 300 with level 0 becomes "$300 Lvl1" after the
		// concatenations that follow.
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
