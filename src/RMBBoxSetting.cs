/*
 * Reads a table of purchasable boxes from raw bytes through TabFileEx into RmbBoxInfo records and
 * serves them by Id from the shared singleton. LoadConfig must run before GetRmbBoxInfo can return
 * anything; it clears the cache and rebuilds it in full, so a reload replaces the earlier data
 * rather than merging with it. Each data row becomes one record, holding its payment ids, reward
 * list, currency cost, display assets and optional vector offsets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class RMBBoxSetting : Singleton<RMBBoxSetting>
{
    /// <summary>
    /// Cache filled only by LoadConfig and keyed by each row's Id column.
    /// </summary>
    private Dictionary<int, RmbBoxInfo> _dicRmbBox = new Dictionary<int, RmbBoxInfo>();

    public Dictionary<int, long> dicTimeList = new Dictionary<int, long>();

    /// <summary>
    /// Returns null for an Id that was never loaded, and for every Id before the first LoadConfig.
    /// </summary>
    public RmbBoxInfo GetRmbBoxInfo(int id)
    {
        if (_dicRmbBox.ContainsKey(id))
        {
            return _dicRmbBox[id];
        }
        return null;
    }
    public void LoadConfig(byte[] bytes)
    {
        TabFileEx rawData = new TabFileEx(bytes);

        _dicRmbBox.Clear();
        // Rows are read from 3 up to and including this height.
        int end = rawData.GetHeight();
        //3行开始
        for (int r = 3; r <= end; r++)
        {
            RmbBoxInfo boxInfo = new RmbBoxInfo();

            boxInfo.nId = rawData.GetInteger(r, "Id");
            boxInfo.nTime = rawData.GetInteger(r, "TimeLimit");
            boxInfo.payId = rawData.GetString(r, "PaysysProductId");

            boxInfo.mReward = new List<CommonMaterialData>();

            // The Items cell holds entries separated by ';', each made of ','-separated fields.
            // For example "1,2;3,4;" splits into "1,2", "3,4" and an empty entry; the empty entry
            // is skipped, so two rewards are added.
            string[] mStr = rawData.GetString(r, "Items").Split(';');

            for (int t = 0; t < mStr.Length; t++)
            {
                if (!string.IsNullOrEmpty(mStr[t]))
                {
                    string[] itemInfo = mStr[t].Split(',');
                    // The fields of each entry are passed as they are to
                    // ItemSetting.ParseCommonItemData, which turns them into the reward.
                    boxInfo.mReward.Add(ItemSetting.ParseCommonItemData(itemInfo));
                }
            }

            boxInfo.nConsumeType = rawData.GetInteger(r, "ConsumeType");

            boxInfo.mCurrencyType = (eCurrencyType)rawData.GetInteger(r, "CurrencyType");
            boxInfo.mCurrencyNum = rawData.GetInteger(r, "CurrencyCount");

            boxInfo.showType = rawData.GetInteger(r, "ShowType");
            boxInfo.AbName = rawData.GetString(r, "ResAbName");
            boxInfo.resName = rawData.GetString(r, "ResName");
            boxInfo.effectAbName = rawData.GetString(r, "EffectAbName");
            boxInfo.effectResName = rawData.GetString(r, "EffectName");
            boxInfo.bindPoint = rawData.GetString(r, "BindPoint");

            // The three vector cells are optional. An empty cell leaves the field at its default
            // Vector3.zero.
            string vectorCell = rawData.GetString(r, "EffectPosOffset");
            if (!string.IsNullOrEmpty(vectorCell))
            {
                boxInfo.bindPos = UIHelper.String2Vector3(vectorCell);
            }
            vectorCell = rawData.GetString(r, "picpos");
            if (!string.IsNullOrEmpty(vectorCell))
            {
                boxInfo.picPos = UIHelper.String2Vector3(vectorCell);
            }
            vectorCell = rawData.GetString(r, "picscale");
            if (!string.IsNullOrEmpty(vectorCell))
            {
                boxInfo.picScal = UIHelper.String2Vector3(vectorCell);
            }
            boxInfo.picTweenOffset = rawData.GetInteger(r, "UpAndDown");

            boxInfo.mMainUIIcon = rawData.GetString(r, "uimainicon");
            boxInfo.mMainBtnName = rawData.GetString(r, "uimainname");
            // Ids must be unique. Dictionary.Add throws on a repeated Id, which ends the load with
            // the earlier rows already stored.
            _dicRmbBox.Add(boxInfo.nId, boxInfo);
        }
    }

    /// <summary>
    /// One row of the table. Every field is public and set only by LoadConfig.
    /// </summary>
    public class RmbBoxInfo
    {
        public int nConsumeType;

        public int nId;
        public int nTime;
        public string payId;

        public List<CommonMaterialData> mReward;

        public int showType;

        public eCurrencyType mCurrencyType;
        public int mCurrencyNum;
        public string AbName;
        public string resName;
        public string effectAbName;
        public string effectResName;
        public string bindPoint;
        public Vector3 bindPos;
        public Vector3 picPos;
        public Vector3 picScal;
        public int picTweenOffset;
        public string mMainUIIcon;
        public string mMainBtnName;
    }
}
