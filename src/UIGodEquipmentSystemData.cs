/*
 * Carries the function tab that UIGodEquipmentSystem opens on, Mask by default.
 */
using UnityEngine;

public class UIGodEquipmentSystemData : UIData
{
	public eFunctionType WhichOpen
	{
		get;
		private set;
	}

	public UIGodEquipmentSystemData(eFunctionType openFunc = eFunctionType.eFunctionType_GodEquipment_Mask)
	{
		this.WhichOpen = openFunc;
	}
}
