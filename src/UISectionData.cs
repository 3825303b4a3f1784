/*
 * Holds chapter-card rows loaded from a tab table into a static dictionary keyed by ID. Get
 * returns null for an unknown id, and UISection then closes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class SectionData 
{
	public int nid;
	public string name;

	public string title;
	public string text;
	public string bg;
}

public class SectionDataMgr
{
	private static Dictionary<int, SectionData> _mDict = new Dictionary<int, SectionData>();

	public static void Load(byte[] bytes)
	{
		TabFileEx helper = new TabFileEx(bytes);

		int rows = helper.GetHeight();
		
		// Reads from row 2 up to and including GetHeight(); a repeated ID keeps the last row read.
		for (int i = 2; i <= rows; ++i)
		{
			SectionData data = new SectionData();

			data.nid = helper.GetInteger(i, "ID");
			data.name = helper.GetString(i, "Name");
			data.title = helper.GetString(i, "Title");
			data.text = helper.GetString(i, "Text");
			
			_mDict[data.nid] = data;
		}
	}

	public static SectionData Get(int id)
	{
		if (_mDict.ContainsKey(id))
		{
			return _mDict[id];
		}

		return null;
	}
}
