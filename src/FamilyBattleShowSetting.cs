/*
 * Holds three client-side config tables for the family battle display: reward groups by id, model
 * and effect settings by type, and a list of point thresholds with their rewards. Each Load method
 * parses raw tab-file bytes with TabFileEx and reads rows 2 through GetHeight(). The reward and
 * model loaders clear their dictionary first, while the threshold loader appends and then
 * re-sorts. UI code reads the results through GetRewards, GetModelInfo and GetCurBattleShowInfo,
 * each of which reads a table that has to be loaded beforehand.
 */
using System;
using System.Collections.Generic;
using FendeDex;
using UnityEngine;


public class ModelInfo
{
    public int nType;
    public string abName;
    public string resName;
    public string effectAbName;
    public string effectResName;
    public string bindObjName;
    public Vector3 bindOffset;
    public string extraStr;      //额外的字段,方便一些功能设置新的参数。
}

public class RewardInfo
{
    public int nId;  //编号
    public List<ItemIndex> mItemIndex = new List<ItemIndex>();
}

public class FamilyBattleShowSetting : Singleton<FamilyBattleShowSetting>
{
    /// <summary>
    /// Keyed by the table's num column and filled by LoadRewardTable.
    /// </summary>
    private Dictionary<int, RewardInfo> mDicReward = new Dictionary<int, RewardInfo>();
    /// <summary>
    /// Keyed by the Type column and filled by LoadModelSetting.
    /// </summary>
    private Dictionary<int, ModelInfo> mDicModel = new Dictionary<int, ModelInfo>();


    /// <summary>
    /// An id not in the table gives null rather than an exception.
    /// </summary>
    public RewardInfo GetRewards(int nId)
    {
        if (mDicReward.ContainsKey(nId))
        {
            return mDicReward[nId];
        }
        return null;
    }

    /// <summary>
    /// 通过Type获取模型数据
    /// </summary>
    /// <param name="nType"></param>
    /// <returns></returns>
    public ModelInfo GetModelInfo(int nType)
    {
        if (mDicModel.ContainsKey(nType))
        {
            return mDicModel[nType];
        }
        return null;
    }

    /// <summary>
    /// Kept in ascending nPoint order by the Sort call in LoadBattleRewardShow;
    /// GetCurBattleShowInfo relies on that order.
    /// </summary>
    List<FBBattleRewardShow> dicFBBattleRewardShow = new List<FBBattleRewardShow>();
    /// <summary>
    /// 获得一场战役奖励列表
    /// </summary>
    /// <returns></returns>
    public List<FBBattleRewardShow> GetBattleShowList()
    {
        // Returns the live list itself, so changes made by a caller are seen by later lookups.
        return dicFBBattleRewardShow;
    }

    /// <summary>
    /// Picks the highest threshold not above point. With points 0, 100, 300: a point of 500 hits
    /// the early return and gets the 300 entry; 150 stops at i = 2 and returns index 1 (the 100
    /// entry); -5 stops at i = 0, where the clamp returns index 0.
    /// </summary>
    public FBBattleRewardShow GetCurBattleShowInfo(int point)
    {
        if (point >= dicFBBattleRewardShow[dicFBBattleRewardShow.Count - 1].nPoint)
        {
            return dicFBBattleRewardShow[dicFBBattleRewardShow.Count - 1];
        }

        for (int i = 0; i < dicFBBattleRewardShow.Count; i++)
        {
            if (point < dicFBBattleRewardShow[i].nPoint)
            {
                return dicFBBattleRewardShow[i - 1 < 0 ? 0 : i - 1];
            }
        }

        return null;
    }

    /// <summary>
    /// Comparison is by nPoint alone, so List.Sort orders entries ascending by point, and equal
    /// points compare as 0.
    /// </summary>
    public class FBBattleRewardShow : IComparable
    {
        public int nPoint;
        public List<CommonMaterialData> rewardList = new List<CommonMaterialData>();
        public int CompareTo(object obj)
        {
            int result = 0;
            try
            {
                FBBattleRewardShow o = (FBBattleRewardShow)obj;
                if (this.nPoint > o.nPoint)
                {
                    result = 1;
                }
                if (this.nPoint < o.nPoint)
                {
                    result = -1;
                }
            }
            catch (Exception e)
            {
                throw new Exception("比較異常", e.InnerException);
            }
            return result;
        }
    }
    /// <summary>
    /// 载入家族战奖励信息
    /// </summary>
    /// <param name="data"></param>
    public void LoadRewardTable(byte[] data)
    {
        TabFileEx _tableData = new TabFileEx(data);
        mDicReward.Clear();
        // Row 1 is skipped; rows 2 to GetHeight() inclusive are read.
        for (int i = _tableData.GetHeight(), j = 2; j <= i; j++)
        {
            RewardInfo _ques = new RewardInfo();
            _ques.nId = _tableData.GetInteger(j, "num");
            // awardshow holds semicolon-separated entries of four comma-separated integers, passed
            // in order to ItemIndex.CreateNew. Empty pieces, such as after a trailing semicolon,
            // are skipped, while a non-numeric field or fewer than four fields throws.
            string[] splitStr = _tableData.GetString(j, "awardshow").Split(';');
            for (int k = 0; k < splitStr.Length; k++)
            {
                if (!string.IsNullOrEmpty(splitStr[k]))
                {
                    string[] subStr = splitStr[k].Split(',');
                    ItemIndex item = ItemIndex.CreateNew(int.Parse(subStr[0])
                                               , int.Parse(subStr[1])
                                               , int.Parse(subStr[2])
                                               , int.Parse(subStr[3]));
                    _ques.mItemIndex.Add(item);
                }
            }
            // Dictionary.Add throws if two rows share the same num.
            mDicReward.Add(_ques.nId, _ques);
        }
    }

    public void LoadModelSetting(byte[] bytes)
    {
        TabFileEx _tableData = new TabFileEx(bytes);
        mDicModel.Clear();
        for (int i = _tableData.GetHeight(), j = 2; j <= i; j++)
        {
            ModelInfo info = new ModelInfo();
            info.nType = _tableData.GetInteger(j, "Type");

            // ModelPath and EffectPath each hold a bundle name and a resource name joined by a
            // semicolon. With fewer than two parts the fields stay null, and parts after the
            // second are ignored.
            string[] strs = _tableData.GetString(j, "ModelPath").Split(';');
            if (strs != null && strs.Length >= 2)
            {
                info.abName = strs[0];
                info.resName = strs[1];
            }
            strs = _tableData.GetString(j, "EffectPath").Split(';');
            if (strs != null && strs.Length >= 2)
            {
                info.effectAbName = strs[0];
                info.effectResName = strs[1];
            }

            info.bindObjName = _tableData.GetString(j, "BindObjName");
            info.bindOffset = UIHelper.String2Vector3(_tableData.GetString(j, "EffectPosOffset"));

            // A repeated Type throws here, as in LoadRewardTable.
            mDicModel.Add(info.nType, info);
        }
    }


    public void LoadBattleRewardShow(byte[] data)
    {
        TabFileEx _tableData = new TabFileEx(data);
        // Unlike the other loaders this does not clear the list, so a second load adds its rows to
        // the ones already there.
        for (int i = _tableData.GetHeight(), j = 2; j <= i; j++)
        {
            FBBattleRewardShow rewardShow = new FBBattleRewardShow();
            rewardShow.nPoint = _tableData.GetInteger(j, "point");
            string[] strs = _tableData.GetString(j, "award").Split(';');
            for (int k = 0; k < strs.Length; k++)
            {
                if (!string.IsNullOrEmpty(strs[k]))
                {
                    // Each semicolon piece is split on commas and handed whole to
                    // ItemSetting.ParseCommonItemData.
                    CommonMaterialData now = ItemSetting.ParseCommonItemData(strs[k].Split(','));
                    rewardShow.rewardList.Add(now);
                }
            }
            dicFBBattleRewardShow.Add(rewardShow);
        }
        // Sorting uses FBBattleRewardShow.CompareTo, giving the ascending order
        // GetCurBattleShowInfo needs.
        dicFBBattleRewardShow.Sort();
    }
}
