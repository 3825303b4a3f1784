/*
 * Holds three reward tables for a recharge activity, each parsed from tab-separated bytes and
 * grouped by award id. Each Load method clears its own table and rebuilds it from rows 2 through
 * GetHeight inclusive, so a later load replaces the earlier data and lookups see nothing until a
 * load has run. The cumulative table is indexed by award id and then day. Daily tier rows are kept
 * as one list per award id and filtered by day when asked for. Model and effect entries use one
 * packed int key built from award id and day. Lookups return null or an empty list when nothing
 * matches.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
  

public class ContinousRechargeSetting:Singleton<ContinousRechargeSetting>
{
    /// <summary>
    /// One row of either recharge table; nDay and nMoney are the values the lookups match on, and
    /// mReward holds the parsed Items column.
    /// </summary>
    public class ContinousRechargeInfo
    {
        public int nDay;
        public int nMoney;
        public int nPrice;
        public List<CommonMaterialData> mReward;
    }

    /// <summary>
    /// Asset and effect names for one award id and day, lower-cased when loaded; a pair stays null
    /// when its path column has fewer than two ';'-separated parts.
    /// </summary>
    public class SurpriceRecharge
    {
        public string abName;
        public string resName;

        public string effectAbName;
        public string effectResName;
        public string bindObjName;
        public Vector3 bindOffset;
    }

    /// <summary>
    /// Award id, then day, to row; each day can appear only once per award id.
    /// </summary>
    private Dictionary<int, Dictionary<int, ContinousRechargeInfo>> mDicTotalRechargeList = new Dictionary<int,Dictionary<int,ContinousRechargeInfo>>();
    /// <summary>
    /// Award id to every daily tier row in file order, across all days.
    /// </summary>
    private Dictionary<int, List<ContinousRechargeInfo>> mTodayRechargeList = new Dictionary<int, List<ContinousRechargeInfo>>();
    /// <summary>
    /// Keyed by awardId&lt;&lt;16 | day, the same packing GetSurpriceRecharge uses.
    /// </summary>
    private Dictionary<int, SurpriceRecharge> mSurpriseRechargeList = new Dictionary<int, SurpriceRecharge>();

    public Dictionary<int, ContinousRechargeInfo> GetTotalRechargeList(int nAwardId)
    {
        if (mDicTotalRechargeList.ContainsKey(nAwardId))
        {
            return mDicTotalRechargeList[nAwardId];
        }

        return null;
    }

    /// <summary>
    /// Always returns a new list, which is empty when the award id is unknown or no row has that
    /// day; matching rows keep file order.
    /// </summary>
    public List<ContinousRechargeInfo> GetTodayListByDay(int nAwardId, int nDay)
    {
        List<ContinousRechargeInfo> todayInfo = new List<ContinousRechargeInfo>();
        if (mTodayRechargeList.ContainsKey(nAwardId))
        {
            for (int i = 0; i < mTodayRechargeList[nAwardId].Count; i++)
            {
                if (mTodayRechargeList[nAwardId][i].nDay == nDay)
                {
                    todayInfo.Add(mTodayRechargeList[nAwardId][i]);
                }
            }
        }
        return todayInfo;
    }

    /// <summary>
    /// Returns the first row whose nMoney equals money. A null list gives null with no log, while
    /// no match logs an error and then gives null.
    /// </summary>
    public ContinousRechargeInfo GetTodayInfoByMoney(List<ContinousRechargeInfo> infoList,int money)
    {
        if (infoList == null)
        {
            return null;
        }
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].nMoney == money)
            {
                return infoList[i];
            }
        }

        Debug.LogError("沒有這個檔位");

        return null;
    }

    /// <summary>
    /// Maps the money of each tier to its reward list for one day; two rows with the same money on
    /// that day make Add throw.
    /// </summary>
    public Dictionary<int,List<CommonMaterialData>> GetTodayChargeItemData(int nAwardId,int nDay)
    {
        List<ContinousRechargeInfo> mInfo = GetTodayListByDay(nAwardId, nDay);
        Dictionary<int, List<CommonMaterialData>> mDic = new Dictionary<int, List<CommonMaterialData>>();
        for (int i = 0; i < mInfo.Count; i++)
        {
            mDic.Add(mInfo[i].nMoney, mInfo[i].mReward);
        }

        return mDic;
    }

    public SurpriceRecharge GetSurpriceRecharge(int nAwardId,int nDay)
    {
        // Must match the key built in LoadSurpriseInfo; for example, award 3 and day 2 give
        // 3*65536+2 = 196610. Days from 0 to 65535 keep the keys distinct.
        int key = nAwardId<<16 | nDay;
        if (mSurpriseRechargeList.ContainsKey(key))
        {
            return mSurpriseRechargeList[key];
        }
        return null;
    }

    // 累計儲值
    public void LoadTotalRecharge(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        mDicTotalRechargeList.Clear();
        int nHeight = tab.GetHeight();

        // Row 1 is skipped; rows run from 2 through nHeight inclusive.
        for (int i = 2; i <= nHeight;i++ )
        {
            ContinousRechargeInfo mInfo = new ContinousRechargeInfo();
            int nTabId = tab.GetInteger(i,"AwardId");
            mInfo.nDay = tab.GetInteger(i,"Day");
            mInfo.nMoney = tab.GetInteger(i,"Money");
            mInfo.nPrice = tab.GetInteger(i,"Price");
            string itemStr = tab.GetString(i, "Items");
            // Every ';' is removed and only one reward is parsed per row, so "a,b;" becomes
            // ["a","b"].
            itemStr = itemStr.Replace(";","");
            string[] itemInfo = itemStr.Split(',');

            mInfo.mReward = new List<CommonMaterialData>();

            CommonMaterialData mData = ItemSetting.ParseCommonMaterialData(itemInfo);
            mInfo.mReward.Add(mData);

            if (!mDicTotalRechargeList.ContainsKey(nTabId))
            {
                mDicTotalRechargeList[nTabId] = new Dictionary<int, ContinousRechargeInfo>();
            }

            // Add throws if the same award id and day appear twice.
            mDicTotalRechargeList[nTabId].Add(mInfo.nDay, mInfo);
        }
    }

    // 驚喜模型
    public void LoadSurpriseInfo(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        // This table is cleared first, so loading it again replaces the previous rows.
        mSurpriseRechargeList.Clear();
        int nHeight = tab.GetHeight();
        for (int i = 2; i <= nHeight; i++)
        {
            int awardId = tab.GetInteger(i, "AwardId");
            int day = tab.GetInteger(i, "Day");

            SurpriceRecharge mInfo = new SurpriceRecharge();

            // "ab;res" splits into a bundle name and a resource name; a path without ';' leaves
            // both fields null.
            string[] modelAb = tab.GetString(i, "ModelPath").Split(';');
            if (modelAb != null && modelAb.Length >= 2)
            {
                mInfo.abName = modelAb[0].ToLower();
                mInfo.resName = modelAb[1].ToLower();
            }
            string[] effectAb = tab.GetString(i, "EffectPath").Split(';');
            if (effectAb != null && effectAb.Length >= 2)
            {
                mInfo.effectAbName = effectAb[0].ToLower();
                mInfo.effectResName = effectAb[1].ToLower();
            }

            mInfo.bindObjName = tab.GetString(i, "BindObjName");
            mInfo.bindOffset = UIHelper.String2Vector3(tab.GetString(i, "EffectPosOffset"));

            // Add throws on a repeated pair of award id and day.
            mSurpriseRechargeList.Add(awardId<<16 | day, mInfo);
        }
    }

    // 當日儲值 根據檔位
    public void LoadTodayRecharge(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        mTodayRechargeList.Clear();
        int nHeight = tab.GetHeight();
        for (int i = 2; i <= nHeight; i++)
        {
            ContinousRechargeInfo mInfo = new ContinousRechargeInfo();
            int nTabId = tab.GetInteger(i, "AwardId");
            mInfo.nDay = tab.GetInteger(i, "Day");
            mInfo.nMoney = tab.GetInteger(i, "Money");
            mInfo.nPrice = tab.GetInteger(i, "Price");
            // Unlike the cumulative table, Items may hold several ';'-separated rewards here;
            // empty pieces, such as the one after a trailing ';', are skipped.
            string[] itemInfo = tab.GetString(i, "Items").Split(';');

            mInfo.mReward = new List<CommonMaterialData>();

            for (int j = 0; j < itemInfo.Length; j++)
            {
                if (!string.IsNullOrEmpty(itemInfo[j]))
                {
                    CommonMaterialData mData = ItemSetting.ParseCommonMaterialData(itemInfo[j].Split(','));
                    mInfo.mReward.Add(mData);
                }
            }

            if (!mTodayRechargeList.ContainsKey(nTabId))
            {
                mTodayRechargeList[nTabId] = new List<ContinousRechargeInfo>();
            }

            // Rows are appended with no duplicate check; repeated money on one day only fails
            // later, in GetTodayChargeItemData.
            mTodayRechargeList[nTabId].Add(mInfo);
        }
    }
}
