/*
 * Reads the skill-reset cost table into a single ResetData that holds the cost item's index and
 * count, which the skill point panel reads through GetResetData.
 */
using System;
using System.Text;

public class ClearSkillCostMgr : Singleton<ClearSkillCostMgr>
{
    public struct ResetData {
        public ItemIndex index;
        public int cost;
    }
    private ResetData _tabData;
    public void Load(Byte[] data)
    {
        TabFileEx tabfile = new TabFileEx(data);
        // Row 1 is skipped. CostItem must hold at least four comma-separated integers, or
        // Split/Parse throw. Each row replaces _tabData, so after Load it holds the last data row.
        for (int i = 2; i <= tabfile.rows; ++i)
        {
            _tabData = new ResetData();
            string str = tabfile.GetString(i, "CostItem", String.Empty);
            string[] strArray = str.Split(',');
            ItemIndex itemIndex = new ItemIndex();
            itemIndex.nGenre = int.Parse(strArray[0]);
            itemIndex.nDetailType = int.Parse(strArray[1]);
            itemIndex.nParticular = int.Parse(strArray[2]);
            itemIndex.nLevel = int.Parse(strArray[3]);
            _tabData.index = itemIndex;
            _tabData.cost = tabfile.GetInteger(i, "nCount", 0);
        }
    }
    /// <summary>
    /// Returns the single stored ResetData; idx does not choose a row.
    /// </summary>
    public ResetData GetResetData(int idx){
        return _tabData;
    }
};
