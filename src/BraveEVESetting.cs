/*
 * Holds brave-level descriptions loaded from a tab table, keyed by level, each with its list of
 * reward items.
 */
using System;
using System.Collections.Generic;

public class BraveEVESetting : Singleton<BraveEVESetting>
{
    private Dictionary<int, BraveLvDesc> _desc = new Dictionary<int, BraveLvDesc>();
    
    // Methods
    public BraveLvDesc GetBraveLvDescById(int id)
    {
        // Returns null for an unknown level instead of throwing.
        if (this._desc.ContainsKey(id))
        {
            return this._desc[id];
        }
        return null;
    }

    public Dictionary<int, BraveLvDesc> GetAllInfo()
    {
        return _desc;
    }

    /// <summary>
    /// Starts at row 2, skipping row 1, and reads through file.rows inclusive. Award is a
    /// ';'-separated list of four comma-separated integers per entry, passed to
    /// ItemIndex.CreateNew; "1,2,3,4;5,6,7,8" yields two items, and empty entries are skipped. A
    /// repeated Level makes Dictionary.Add throw.
    /// </summary>
    public void loadConfig(byte[] tabData)
    {
        TabFileEx file = new TabFileEx(tabData);
        for (int i = 2; i <= file.rows; i++)
        {
            BraveLvDesc item = new BraveLvDesc {
                id = file.GetInteger(i, "Level"),
                strName = file.GetString(i, "Name")
            };
            string strVal = file.GetString(i, "Award", "");
            if (strVal != "")
            {
                string[] strArry = strVal.Split(';');
                for (int j = 0; j < strArry.Length; j++)
                {
                    if (!string.IsNullOrEmpty(strArry[j]))
                    {
                        string[] itemData = strArry[j].Split(',');
                        ItemIndex aitem = ItemIndex.CreateNew(int.Parse(itemData[0]), int.Parse(itemData[1]), int.Parse(itemData[2]), int.Parse(itemData[3]));
                        item.rewardItems.Add(aitem);
                    }
                }
            }
            this._desc.Add(item.id, item);
        }
    }

    // Nested Types
    public class BraveLvDesc
    {
        public int id;
        public string strName;
        public List<ItemIndex> rewardItems = new List<ItemIndex>();
    }
}
