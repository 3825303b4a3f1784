/*
 * Identifies an item by four ints (genre, detail type, particular, level). ItemIndex provides
 * value equality, a "g,d,p,l" text form, parsing back from that form, and wildcard matching.
 * TempGenInfo and EquipGemData are plain data holders.
 */
using System;
using Networking;

public struct ItemIndex
{
	public int nGenre;
	public int nDetailType;
	public int nParticular;
	public int nLevel;

	public static bool operator ==(ItemIndex left, ItemIndex right)
	{
		if (left.nGenre == right.nGenre && left.nDetailType == right.nDetailType
			&& left.nParticular == right.nParticular && left.nLevel == right.nLevel)
			return true;
		return false;
	}
	public static bool operator !=(ItemIndex left, ItemIndex right)
	{
		return !(left == right);
	}
	public override string ToString()
	{
		return string.Format("{0},{1},{2},{3}", nGenre, nDetailType, nParticular, nLevel);
	}
	/// <summary>
	/// Accepts exactly four comma-separated ints: "1,2,3,4" parses, while "1,2,3" and "1,a,3,4"
	/// fail. On failure, idx may still hold the fields parsed before the bad one.
	/// </summary>
	public static bool TryGetItemIndex(string str, out ItemIndex idx)
	{
		idx = default(ItemIndex);
		string[] strs = str.Split(',');
		if (strs.Length != 4) return false;
		
		if (!int.TryParse(strs[0], out idx.nGenre)) return false;
		if (!int.TryParse(strs[1], out idx.nDetailType)) return false;
		if (!int.TryParse(strs[2], out idx.nParticular))return false;
		if (!int.TryParse(strs[3], out idx.nLevel)) return false;

		return true;
	}
	
	public static ItemIndex CreateNew(int g, int d, int p, int l)
	{
		return new ItemIndex { nGenre = g, nDetailType = d, nParticular = p, nLevel = l };
	}
	public void Clear()
	{
		nGenre = 0;
		nDetailType = 0;
		nParticular = 0;
		nLevel = 0;
	}
	/// <summary>
	/// Empty when no field is positive, so (-1,0,0,0) also counts as empty.
	/// </summary>
	public bool IsEmpty()
	{
		if (nGenre > 0 || nDetailType > 0 || nParticular > 0 || nLevel > 0)
			return false;
		return true;
	}
	/// <summary>
	/// Not symmetric: left is the pattern, and a negative field in left matches any value in right.
	/// For example, left (-1,2,-1,-1) matches every item with nDetailType 2.
	/// </summary>
	public static bool FuzzyMatch(ItemIndex left, ItemIndex right)
	{
		if (match(left.nGenre, right.nGenre) && match(left.nDetailType, right.nDetailType)
			&& match(left.nParticular, right.nParticular) && match(left.nLevel, right.nLevel))
			return true;
		return false;
	}
	private static bool match(int left, int right)
	{
		if (left < 0) return true;
		if (left == right) return true;
		return false;
	}
}

public struct TempGenInfo
{
	public int nIndex;
	public int nLevel;
	public int nValue;
	
	public TempGenInfo(int index, int level, int value)
	{
		nIndex = index;
		nLevel = level;
		nValue = value;

	}
}

public class EquipGemData
{
	public EquipGemSlotState mGemSlotState;
	public Item mGem;
}
