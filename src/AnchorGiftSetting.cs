/*
 * Load rebuilds dicGiftItem from a table read by TabFileEx, keying each row's GiftId to its
 * CostItem column parsed as a material cost; old entries are cleared first.
 */
using System;
using System.Collections.Generic;

public class AnchorGiftSetting : Singleton<AnchorGiftSetting>
{
	public class GiftInfo
	{
		public int anchorGiftId;
		public CommonMaterialData costItem;
	}

	public Dictionary<int, GiftInfo> dicGiftItem = new Dictionary<int, GiftInfo>();
	
	public void Load(byte[] bytes)
	{
		TabFileEx tabFile = new TabFileEx(bytes);
		dicGiftItem.Clear();
		int count = tabFile.GetHeight();
		// Rows before 3 are skipped and row count is included; a repeated GiftId makes
		// Dictionary.Add throw.
		for (int i = 3; i <= count; i++)
		{
			GiftInfo info = new GiftInfo();
			info.anchorGiftId = tabFile.GetInteger(i, "GiftId");
			
			var tempList = tabFile.GetString(i, "CostItem").Split(',');
			info.costItem = ItemSetting.ParseCommonMaterialData(tempList);

			dicGiftItem.Add(info.anchorGiftId, info);
		}
	}
}
