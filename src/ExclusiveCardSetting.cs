/*
 * Loads the card table from tab-separated bytes into a dictionary keyed by card type and hands
 * that dictionary to callers. It also computes how many lucky bags remain, using player task
 * values. GetCardData returns nothing until LoadTable has run.
 */
using UnityEngine;
using System.Collections.Generic;


public class ExclusiveCardSetting : Singleton<ExclusiveCardSetting>
{
    public class ExclusiveCardInfo
    {
        public int nType;
        public int nMoney;
        public int nDay;
        public int nNum;
        public int nCost;
        public List<CommonMaterialData> mRewardList;
    }

    /// <summary>
    /// Keyed by each row's Type column. GetCardData returns this same instance, so callers see the
    /// rows from later reloads.
    /// </summary>
    private Dictionary<int, ExclusiveCardInfo> dicCardInfoList = new Dictionary<int, ExclusiveCardInfo>();

    public Dictionary<int, ExclusiveCardInfo> GetCardData()
    {
        return dicCardInfoList;
    }

    public void LoadTable(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);

        // Clearing first makes a reload replace the old rows instead of merging with them. A
        // repeated Type within one table makes Dictionary.Add throw.
        dicCardInfoList.Clear();

        int nHeight = tab.GetHeight();
        //第一行是表头,从第二行读起
        for (int i = 2; i <= nHeight; ++i)
        {
            ExclusiveCardInfo tempInfo = new ExclusiveCardInfo();
            tempInfo.nType = tab.GetInteger(i, "Type");
            tempInfo.nMoney = tab.GetInteger(i, "Money");
            tempInfo.nDay = tab.GetInteger(i, "Day");
            tempInfo.nNum = tab.GetInteger(i, "Num");
            tempInfo.nCost = tab.GetInteger(i, "Cost");
            tempInfo.mRewardList = new List<CommonMaterialData>();
            // Items holds entries separated by ';', and each entry is a ','-separated field list
            // for ItemSetting.ParseCommonMaterialData. Empty pieces, such as the one after a
            // trailing ';', are skipped.
            string[] tempItemList = tab.GetString(i, "Items").Split(new char[] { ';' });
            for (int j = 0; j < tempItemList.Length; j++)
            {
                if (!string.IsNullOrEmpty(tempItemList[j]))
                {
                    CommonMaterialData tempData = ItemSetting.ParseCommonMaterialData(tempItemList[j].Split(new char[] { ',' }));
                    tempInfo.mRewardList.Add(tempData);
                }
            }
            dicCardInfoList.Add(tempInfo.nType, tempInfo);
        }
    }

    public int GetLuckyBagCount()
    {
        // Starts at 10 and rises to 20 while the end time in group 4421, task 100 has not passed.
        // UIExclusiveCard reads that same value as card type 1's time. The used count is then
        // subtracted and the result floored at 0. For example, an active card with 5 used gives
        // 15, and an expired card with 12 used gives 0.
        int maxCount = 10;
        long timeBoxUseEndTime = Player.me.GetTaskValue(4421, 100);
        long time = GameUtils.GetTime();
        if (timeBoxUseEndTime >= time)
        {
            maxCount += 10;
        }
        int useCount = Player.me.GetTaskValue(2013, 1);
        return Mathf.Max(0, maxCount - useCount);
    }
}
