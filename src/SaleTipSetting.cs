/*
 * Holds sale-bundle configuration read from a tab file. LoadConfig clears the list and adds one
 * entry per data row, with its reward items parsed. GetItemInfo returns the first entry matching
 * both id and job by a linear scan. Until LoadConfig has run, every lookup returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaleTipSetting : Singleton<SaleTipSetting>
{
    public class SaleItemInfo
    {
        public int nId;
        public Job job;
        public int originalPrice;  // 原价
        public List<CommonMaterialData> mItemList;
    }

    private List<SaleItemInfo> _listSaleItem = new List<SaleItemInfo>();

    public SaleItemInfo GetItemInfo(int id, Job job)
    {
        for (int i = 0; i < _listSaleItem.Count; i++)
        {
            if (_listSaleItem[i].nId == id && _listSaleItem[i].job == job)
            {
                return _listSaleItem[i];
            }
        }
        return null;
    }

    public void LoadConfig(byte[] bytes)
    {
        TabFileEx tabFile = new TabFileEx(bytes);
        int nHeight = tabFile.GetHeight();
        _listSaleItem.Clear();

        // Data starts at row 2 and the bound is inclusive, so a height of 5 reads rows 2 through
        // 5.
        for (int i = 2; i <= nHeight; i++)
        {
            SaleItemInfo info = new SaleItemInfo();
            info.nId = tabFile.GetInteger(i, "ID");
            info.job = (Job)tabFile.GetInteger(i, "Job");
            info.originalPrice = tabFile.GetInteger(i, "OriginalPrice");
            info.mItemList = new List<CommonMaterialData>();
            // Reward holds items separated by semicolons, and each item is split on commas for the
            // parser. Empty pieces, such as one left by a trailing semicolon, are skipped.
            string[] rewards = tabFile.GetString(i, "Reward").Split(';');
            for (int j = 0; j < rewards.Length; j++)
			{
                if (!string.IsNullOrEmpty(rewards[j]))
			    {
                    CommonMaterialData data = ItemSetting.ParseCommonItemData(rewards[j].Split(','));
                    info.mItemList.Add(data);
			    }
			}

            _listSaleItem.Add(info);
        }
    }
}
