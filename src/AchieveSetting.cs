using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement tables. Achievements are grouped by system (a top category) and type (a sub
/// category under a system); an achievement's award gives a title and an extra item.
/// Tables (tab separated, column names in row 1, data from row 3):
///   achieve_system  ID Name Parent            (Parent 0 for a system, else the system of a type)
///   achievement     ID Name Desc System Type Star AEValue AwardId Number ShowValue
///   achieve_award   AwardId TitleGenre TitleDetailType TitleLevel
///                   ItemGenre ItemDetailType ItemParticular ItemLevel ItemCount
/// </summary>
public static class AchieveSetting
{
    /// <summary>
    /// A system or a type of achievements.
    /// </summary>
    public class AchieveItem
    {
        public int mID;
        public string mName;
        public int mParent;
    }

    public class Achievement
    {
        public int achieveID;
        public string achieveName;
        public string mDesc;
        public int nSystem;
        public int nType;
        public int starLevel;
        /// <summary>
        /// Achievement points given.
        /// </summary>
        public int AEValue;
        public int awardId;
        /// <summary>
        /// Count to reach.
        /// </summary>
        public int nNumeber;
        /// <summary>
        /// A done / not done achievement, shown as 0/1 rather than a count.
        /// </summary>
        public bool showValue;
    }

    /// <summary>
    /// The title an award gives.
    /// </summary>
    public class AchieveCoreData
    {
        public byte byTitleGenre;
        public byte byTitleDetailType;
        public byte byTitleLevel;
    }

    /// <summary>
    /// The item an award gives besides the title.
    /// </summary>
    public class AchieveItemData
    {
        public ItemIndex mIndex;
        public int nCount;
    }

    static List<AchieveItem> mSystems = new List<AchieveItem>();
    static List<Achievement> mAchievements = new List<Achievement>();
    static Dictionary<int, AchieveCoreData> mTitleRewards = new Dictionary<int, AchieveCoreData>();
    static Dictionary<int, AchieveItemData> mItemRewards = new Dictionary<int, AchieveItemData>();

    public static void StartLoad(Dictionary<string, TextAsset> dataDic)
    {
        TextAsset tex;
        if (dataDic.TryGetValue("achieve_system", out tex))
        {
            mSystems.Clear();
            TabFileEx file = new TabFileEx(tex.bytes);
            for (int i = 3; i <= file.rows; ++i)
            {
                AchieveItem item = new AchieveItem();
                item.mID = file.GetInteger(i, "ID");
                item.mName = file.GetString(i, "Name");
                item.mParent = file.GetInteger(i, "Parent");
                mSystems.Add(item);
            }
        }
        if (dataDic.TryGetValue("achievement", out tex))
        {
            mAchievements.Clear();
            TabFileEx file = new TabFileEx(tex.bytes);
            for (int i = 3; i <= file.rows; ++i)
            {
                Achievement a = new Achievement();
                a.achieveID = file.GetInteger(i, "ID");
                a.achieveName = file.GetString(i, "Name");
                a.mDesc = file.GetString(i, "Desc");
                a.nSystem = file.GetInteger(i, "System");
                a.nType = file.GetInteger(i, "Type");
                a.starLevel = file.GetInteger(i, "Star");
                a.AEValue = file.GetInteger(i, "AEValue");
                a.awardId = file.GetInteger(i, "AwardId");
                a.nNumeber = file.GetInteger(i, "Number");
                a.showValue = file.GetInteger(i, "ShowValue") > 0;
                mAchievements.Add(a);
            }
        }
        if (dataDic.TryGetValue("achieve_award", out tex))
        {
            mTitleRewards.Clear();
            mItemRewards.Clear();
            TabFileEx file = new TabFileEx(tex.bytes);
            for (int i = 3; i <= file.rows; ++i)
            {
                int awardId = file.GetInteger(i, "AwardId");
                int genre = file.GetInteger(i, "TitleGenre");
                if (genre > 0)
                {
                    AchieveCoreData core = new AchieveCoreData();
                    core.byTitleGenre = (byte)genre;
                    core.byTitleDetailType = (byte)file.GetInteger(i, "TitleDetailType");
                    core.byTitleLevel = (byte)file.GetInteger(i, "TitleLevel");
                    mTitleRewards[awardId] = core;
                }
                AchieveItemData item = new AchieveItemData();
                item.mIndex = ItemIndex.CreateNew(file.GetInteger(i, "ItemGenre"), file.GetInteger(i, "ItemDetailType"),
                    file.GetInteger(i, "ItemParticular"), file.GetInteger(i, "ItemLevel"));
                item.nCount = file.GetInteger(i, "ItemCount");
                mItemRewards[awardId] = item;
            }
        }
    }

    /// <summary>
    /// The title of the award, or null when it gives none.
    /// </summary>
    public static AchieveCoreData GetAchieveReward(int awardId)
    {
        AchieveCoreData data;
        mTitleRewards.TryGetValue(awardId, out data);
        return data;
    }

    /// <summary>
    /// The extra item of the award (its genre is 0 when it gives none), or null for an unknown
    /// award.
    /// </summary>
    public static AchieveItemData GetAchieveRewardEX(int awardId)
    {
        AchieveItemData data;
        mItemRewards.TryGetValue(awardId, out data);
        return data;
    }

    public static List<Achievement> GetAllAchieve()
    {
        return mAchievements;
    }

    /// <summary>
    /// The systems (top categories), in table order.
    /// </summary>
    public static List<AchieveItem> GetSystems()
    {
        return mSystems.FindAll(item => item.mParent == 0);
    }

    /// <summary>
    /// The types under a system, in table order.
    /// </summary>
    public static List<AchieveItem> GetSonAchieveBySystem(int systemId)
    {
        List<AchieveItem> sons = new List<AchieveItem>();
        for (int i = 0; i < mSystems.Count; ++i)
        {
            if (mSystems[i].mParent == systemId && mSystems[i].mParent != 0)
                sons.Add(mSystems[i]);
        }
        return sons;
    }
}
