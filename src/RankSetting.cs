/*
 * Parses the leaderboard configuration tables (menus, rank types with their display columns, and
 * rank reward brackets) into lookup dictionaries held by the RankSetting singleton. Each loader
 * reads a TabFileEx from byte data with data rows starting at row 3 and adds to a shared
 * dictionary. LoadRankMenu also links each menu to its parent after all rows are in. GetMenu and
 * GetRankType return null for unknown ids, while GetRankAward expects its parent id to have been
 * loaded. RankMenuTemplate.IsShow uses the server start time to decide whether a menu is inside
 * its day window.
 */
using UnityEngine;
using System.Collections.Generic;
using Proto;
using System;

public class RankMenuTemplate
{
    public int id;
    public string name;
    public int rankTypeId;
    public int parentId;
    public int orderIndex;
    public int startDay;
    public int endDay;
    public string mShowField;
    public string mMyShowString;
    public int mAwardID;
    public string mAwardRefField;
    public int mNameNeedOffset;
    /// <summary>
    /// Nonzero means the rank position is shown in the right-hand panel.
    /// </summary>
    public int mShowMyRank;//右侧成就是否显示名次
    /// <summary>
    /// Set by LoadRankMenu from parentId; stays null for top-level menus.
    /// </summary>
    public RankMenuTemplate parent;

    public bool IsShow()
    {
        // A value of -1 in either column, which is also the default when the column is missing,
        // means the menu is always shown.
        if (startDay == -1 || endDay == -1)
        {
            return true;
        }
        // Each day counts as 86400 units of GameUtils.GetTime from server start, and both ends are
        // inclusive: startDay 1 and endDay 3 show the menu from start+86400 through start+259200.
        if (GameUtils.GetTime() >= TimeFrameProxy.GetStartServerTime() + startDay * 60 * 60 * 24 && GameUtils.GetTime() <= TimeFrameProxy.GetStartServerTime() + endDay * 60 * 60 * 24)
        {
            return true;
        }
        return false;
    }
}

public class RankAward
{
    public int mID;
    public int mParentID;
    /// <summary>
    /// Inclusive pair of lowest and highest rank, parsed from text such as "1,3".
    /// </summary>
    public int[] mRankRange;
    public string mSpriteName;
    public List<CommonMaterialData> mAward = new List<CommonMaterialData>();
}

public class RankTypeTemplate
{
    public int id;
    public int rankType;
    public bool globalServerValid;
    public string Name;

    public Field[] fields = new Field[] { };

    public class Field
    {
        public enum Align
        {
            /// <summary>
            /// The members start at 3; LoadRankType maps the file values 0, 1 and 2 onto them.
            /// </summary>
            Left = 3,
            Center,
            Right
        }

        public string title;
        public string name;

        public float wide;
        public Align align;
    }
}

public class RankSetting
{
    protected static RankSetting mInstance = null;
    public static RankSetting Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new RankSetting();
            }
            return mInstance;
        }
    }
    public void LoadRankMenu(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        int end = file.GetHeight();
        for (int row = 3; row <= end; row++)
        {
            RankMenuTemplate ct = new RankMenuTemplate();
            ct.id = file.GetInteger(row, "Id", 0);
            ct.name = file.GetString(row, "Name");
            ct.rankTypeId = file.GetInteger(row, "RankTypeId", 0);
            ct.parentId = file.GetInteger(row, "ParentId", 0);
            ct.orderIndex = file.GetInteger(row, "Order", 0);
            ct.mShowField = file.GetString(row, "ShowField", String.Empty);
            ct.mMyShowString = file.GetString(row, "MyShowString", String.Empty);
            ct.mAwardID = file.GetInteger(row, "AwardID", 0);
            ct.mAwardRefField = file.GetString(row, "AwardRefField", "");
            ct.mNameNeedOffset = file.GetInteger(row, "NameNeedOffset", 0);
            ct.mShowMyRank = file.GetInteger(row, "ShowMyRank", 0);
            ct.startDay = file.GetInteger(row, "StartDay", -1);
            ct.endDay = file.GetInteger(row, "EndDay", -1);

            // Dictionary.Add throws on a duplicate Id and also when this loader is called twice
            // with the same table.
            rankMenuDic.Add(ct.id, ct);
        }
        // Parents are linked in a second pass because a parent row may come after its child; the
        // indexer throws KeyNotFoundException when parentId names a menu that was never loaded.
        foreach (var pair in rankMenuDic)
        {
            if (pair.Value.parentId != 0)
            {
                pair.Value.parent = rankMenuDic[pair.Value.parentId];
            }
        }
    }

    public void LoadRanakAward(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        // Runs to file.rows inclusive, starting at row 3, unlike the other loaders, which use
        // GetHeight.
        int end = file.rows + 1;
        for (int row = 3; row < end; row++)
        {
            RankAward ct = new RankAward();
            ct.mID = file.GetInteger(row, "Id", -1);
            ct.mParentID = file.GetInteger(row, "ParentID", -1);
            string rankRangeText = file.GetString(row, "RankRange", "");
            string[] rankRange = rankRangeText.Split(',');
            // The range needs two comma-separated integers; int.Parse throws on an empty or
            // malformed value and the index throws if there is no comma.
            ct.mRankRange = new int[2] { int.Parse(rankRange[0]), int.Parse(rankRange[1]) };
            ct.mSpriteName = file.GetString(row, "SpriteName", "");
            string awardStr = file.GetString(row, "Award", "");
            // Awards are separated by '-' and each award's fields by ','; each group goes to
            // ItemSetting.ParseCommonItemData.
            foreach (var award in awardStr.Split('-'))
            {
                string[] singleAwardTemp = award.Split(',');
                ct.mAward.Add(ItemSetting.ParseCommonItemData(singleAwardTemp));
            }

            // Brackets are grouped by ParentID and kept in file order, which GetRankAward scans.
            if (mRankAwardDic.ContainsKey(ct.mParentID))
            {
                mRankAwardDic[ct.mParentID].Add(ct);
            }
            else
            {
                var typeList = new List<RankAward>();
                typeList.Add(ct);
                mRankAwardDic.Add(ct.mParentID, typeList);
            }
        }
    }

    public RankAward GetRankAward(int rParentID, int rRankRange)
    {
        // Returns the first bracket whose inclusive range contains the rank: with brackets [1,1]
        // and [2,10], rank 5 returns the second and rank 11 returns null; an unknown rParentID
        // throws KeyNotFoundException.
        for (int i = 0; i < mRankAwardDic[rParentID].Count; ++i)
        {
            if (mRankAwardDic[rParentID][i].mRankRange[0] <= rRankRange &&
                mRankAwardDic[rParentID][i].mRankRange[1] >= rRankRange)
                return mRankAwardDic[rParentID][i];
        }
        return null;
    }

    public void LoadRankType(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        {
            var n = file.GetHeight();
            for (int row = 3; row <= n; row++)
            {
                RankTypeTemplate ct = new RankTypeTemplate();
                ct.id = file.GetInteger(row, "Id", 0);
                ct.rankType = file.GetInteger(row, "RankType", 0);
                ct.globalServerValid = file.GetInteger(row, "GlobalValid", 0) > 0;
                ct.Name = file.GetString(row, "Name");

                List<RankTypeTemplate.Field> fields = new List<RankTypeTemplate.Field>();
                // Reads columns 1 through mRankTileMax - 1; with mRankTileMax 6, the columns are
                // FieldTitle1 to FieldTitle5.
                for (int i = 1; i < ConstDefineMgr.Instance.mRankTileMax; ++i)
                {
                    string title = file.GetString(row, "FieldTitle" + i);
                    string name = file.GetString(row, "FieldName" + i);

                    float wide = file.GetFloat(row, "FieldWide" + i, 0);
                    int align = file.GetInteger(row, "FieldAlign" + i);
                    // A column is kept only when it has a title, a name and a positive width, so
                    // blank slots are skipped without leaving gaps in the array.
                    if (!string.IsNullOrEmpty(title)
                        && !string.IsNullOrEmpty(name)
                        && wide > 0)
                    {
                        var field = new RankTypeTemplate.Field();
                        field.title = title;
                        field.name = name;
                        field.wide = wide;
                        // Any other align value leaves the field's align at 0.
                        switch (align)
                        {
                            case 0:
                                field.align = RankTypeTemplate.Field.Align.Left;
                                break;
                            case 1:
                                field.align = RankTypeTemplate.Field.Align.Center;
                                break;
                            case 2:
                                field.align = RankTypeTemplate.Field.Align.Right;
                                break;
                        }
                        fields.Add(field);
                    }
                }

                ct.fields = fields.ToArray();

                rankTypeDic.Add(ct.id, ct);
            }
        }
    }


    public Dictionary<int, RankMenuTemplate> rankMenuDic = new Dictionary<int, RankMenuTemplate>();
    public Dictionary<int, RankTypeTemplate> rankTypeDic = new Dictionary<int, RankTypeTemplate>();
    public Dictionary<int, List<RankAward>> mRankAwardDic = new Dictionary<int, List<RankAward>>();

    public RankMenuTemplate GetMenu(int id)
    {
        RankMenuTemplate menu = null;
        rankMenuDic.TryGetValue(id, out menu);

        return menu;
    }

    public RankTypeTemplate GetRankType(int id)
    {
        RankTypeTemplate rankType = null;
        rankTypeDic.TryGetValue(id, out rankType);

        return rankType;
    }
}
