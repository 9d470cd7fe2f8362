using System;
using UnityEngine;

/// <summary>
/// Awake resolves upgrades, but Update does nothing, so this label is never changed.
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
	
	/// <summary>
	/// The label text is left as it is every frame.
	/// </summary>
	public void Update()
	{
		return;
	}
	
	public void Main()
	{
		return;
	}
}
