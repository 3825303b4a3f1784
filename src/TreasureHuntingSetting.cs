/*
 * Holds the treasure-hunt reward pool loaded from a TabFileEx table and answers lookups by job,
 * level and kind. LoadTable must run first. Both queries scan listInfo linearly with a level
 * window whose lower bound is exclusive and upper bound inclusive.
 */
using System;
using System.Collections.Generic;

public class TreasureHuntingSetting : Singleton<TreasureHuntingSetting>
{
	/// <summary>
	/// One table row: the job and level window it applies to, its Kind id kept in nId, a rarity
	/// flag and its parsed reward.
	/// </summary>
	public class TreasureHuntingInfo
	{
		public int nJob;

		public int levelMin;

		public int levelMax;

		public int nId;

		public bool isRare;

		public CommonMaterialData mReward;
	}

	private List<TreasureHuntingSetting.TreasureHuntingInfo> listInfo = new List<TreasureHuntingSetting.TreasureHuntingInfo>();

	/// <summary>
	/// Example: a row with LevelMin 10 and LevelMax 20 matches levels 11 to 20 but not 10. A new
	/// list is returned, empty when nothing matches.
	/// </summary>
	public List<TreasureHuntingSetting.TreasureHuntingInfo> GetRandPool(int job, int level)
	{
		List<TreasureHuntingSetting.TreasureHuntingInfo> list = new List<TreasureHuntingSetting.TreasureHuntingInfo>();
		for (int i = 0; i < this.listInfo.Count; i++)
		{
			if (this.listInfo[i].nJob == job && level > this.listInfo[i].levelMin && level <= this.listInfo[i].levelMax)
			{
				list.Add(this.listInfo[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the first row whose Kind equals kind under the same job and level test as
	/// GetRandPool, or null.
	/// </summary>
	public TreasureHuntingSetting.TreasureHuntingInfo GetRandPoolById(int job, int level, int kind)
	{
		for (int i = 0; i < this.listInfo.Count; i++)
		{
			if (this.listInfo[i].nId == kind && this.listInfo[i].nJob == job && level > this.listInfo[i].levelMin && level <= this.listInfo[i].levelMax)
			{
				return this.listInfo[i];
			}
		}
		return null;
	}

	public void LoadTable(byte[] bytes)
	{
		TabFileEx tabFileEx = new TabFileEx(bytes);
		this.listInfo.Clear();
		int i = tabFileEx.GetHeight();

		// Rows run from 3 to GetHeight inclusive, so rows 1 and 2 are never read as entries.
		for (int j = 3; j <= i; j++)
		{
			TreasureHuntingSetting.TreasureHuntingInfo treasureHuntingInfo = new TreasureHuntingSetting.TreasureHuntingInfo();
			treasureHuntingInfo.nJob = tabFileEx.GetInteger(j, "Job");
			treasureHuntingInfo.levelMax = tabFileEx.GetInteger(j, "LevelMax");
			treasureHuntingInfo.levelMin = tabFileEx.GetInteger(j, "LevelMin");
			treasureHuntingInfo.isRare = (tabFileEx.GetInteger(j, "IsRare") > 0);
			treasureHuntingInfo.nId = tabFileEx.GetInteger(j, "Kind");
			// The whole comma-split Rewards cell is handed to ItemSetting.ParseCommonMaterialData.
			string[] group = tabFileEx.GetString(j, "Rewards").Split(new char[]
			{
				','
			});
			treasureHuntingInfo.mReward = ItemSetting.ParseCommonMaterialData(group);
			this.listInfo.Add(treasureHuntingInfo);
		}
	}
}
