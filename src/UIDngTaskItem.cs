/*
 * Fills one titled section of task info from a Lua table. Each entry's nType picks a template
 * prefab. Its DngTaskInfoBase subclass turns the entry into a typed data object with
 * AnalyzeToData, then fills its widgets with Init. UIDngTaskItem keeps one slot per index, reuses
 * it while the type matches, replaces it otherwise, and hides surplus children. Lua numbers arrive
 * as double, hence the (int)(double) casts throughout.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class DngTaskInfoData
{
    public DngTaskInfoType type;
}

/// <summary>
/// Each subclass overrides both virtuals and returns early from Init when handed a data object of
/// another subclass.
/// </summary>
public class DngTaskInfoBase : MonoBehaviour
{
    protected UIBase mUiBase;

    public virtual DngTaskInfoType GetDngTaskInfoType()
    {
        return DngTaskInfoType.emType_None;
    }

    public virtual DngTaskInfoData AnalyzeToData(LuaTable param)
    {
        return null;
    }

    public virtual void Init(UIBase uiBase, DngTaskInfoData data)
    {
        mUiBase = uiBase;
    }
}

public class DngTaskInfoAwardsData : DngTaskInfoData
{
    public List<RewardData> rewards;
}

public class DngTaskInfoAwards : DngTaskInfoBase
{
    public UIGrid awardGrid;

    public override DngTaskInfoType GetDngTaskInfoType()
    {
        return DngTaskInfoType.emType_AwardItems;
    }

    public override void Init(UIBase uiBase, DngTaskInfoData data)
    {
        base.Init(uiBase, data);
        DngTaskInfoAwardsData awardData = data as DngTaskInfoAwardsData;
        if (awardData == null)
            return;

        InitAward(awardData.rewards);
    }

    /// <summary>
    /// tbRewards is a 1-based array of arrays: element 1 is the reward type and the rest become
    /// lstParams, e.g. {type, genre, detail, particular, level, count} gives five params. Only item
    /// rewards are kept.
    /// </summary>
    public override DngTaskInfoData AnalyzeToData(LuaTable param)
    {
        DngTaskInfoAwardsData awardData = new DngTaskInfoAwardsData();
        awardData.type = (DngTaskInfoType)((int)((double)param["nType"]));
        awardData.rewards = new List<RewardData>();
        LuaTable lstRewards = (LuaTable)param["tbRewards"];
        for (int k = 0; k < lstRewards.Count; ++k)
        {
            RewardData rd = new RewardData();
            rd.lstParams = new List<int>();
            LuaTable lootData = (LuaTable)lstRewards[k + 1];
            rd.type = (eRewardType)((int)((double)lootData[1]));  // 值类型
            // Reads Lua indices 2 through Count.
            for (int idx = 1; idx < lootData.Count; ++idx)
            {
                rd.lstParams.Add((int)((double)lootData[idx + 1]));
            }

            if(rd.type == eRewardType.REWARD_Type_Item)
                awardData.rewards.Add(rd);
        }

        return awardData;
    }

    /// <summary>
    /// Grows the grid to at least the reward count and never shrinks it; surplus slots are hidden
    /// instead.
    /// </summary>
    void InitAward(List<RewardData> lstRewards)
    {
        int idx = awardGrid.transform.childCount;
        // E.g. 1 child and 3 rewards: 1<3 and 2<3 pass, 3<3 fails, so two items are added for
        // three in all.
        while (idx++ < lstRewards.Count)
        {
            UIPropItem propItem = UIPropItemMgr.Instance.GetPropItem(mUiBase, awardGrid.transform, Vector3.zero, "prop");
            propItem.gameObject.SetActive(true);
        }

        // Resets click handling on every child, including those about to be hidden.
        for (int i = 0; i < awardGrid.transform.childCount; ++i)
        {
            UIPropItem propItem = awardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            propItem.FastSetClickDefault();
        }

        idx = lstRewards.Count;
        for (int i = 0; i < idx; ++i)
        {
            UIPropItem item = awardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            // A slot hidden by an earlier, shorter list is shown again.
            item.gameObject.SetActive(true);
            // Needs at least five params: genre, detail type, particular, level, then count at
            // index 4.
            ItemIndex proIndex = new ItemIndex()
            {
                nGenre = lstRewards[i].lstParams[0],
                nDetailType = lstRewards[i].lstParams[1],
                nParticular = lstRewards[i].lstParams[2],
                nLevel = lstRewards[i].lstParams[3]
            };
            Item itemIns = ItemSetting.CreateItem(proIndex);
            if (itemIns != null)
            {
                // The count is cast to ushort, so values above 65535 wrap.
                itemIns.count = (ushort)lstRewards[i].lstParams[4];
                item.Init(itemIns, 0, 2u);
            }
        }

        for (int i = idx; i < awardGrid.transform.childCount; ++i)
        {
            awardGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Asks the grid to lay out again after slots were shown or hidden.
        awardGrid.repositionNow = true;
    }
}

public class DngTaskInfoNormalData : DngTaskInfoData
{
    public string content;
}

public class DngTaskInfoNormal : DngTaskInfoBase
{
    public UILabel contentLabel;
    public override DngTaskInfoType GetDngTaskInfoType()
    {
        return DngTaskInfoType.emType_Normal;
    }

    public override DngTaskInfoData AnalyzeToData(LuaTable param)
    {
        // Reads nType and szContent.
        return new DngTaskInfoNormalData
        {
            type = (DngTaskInfoType)((int)((double)param["nType"])),
            content = (string)param["szContent"],
        };
    }

    public override void Init(UIBase uiBase, DngTaskInfoData data)
    {
        base.Init(uiBase, data);

        DngTaskInfoNormalData normalData = data as DngTaskInfoNormalData;
        if (normalData == null)
            return;

        contentLabel.text = normalData.content;
    }
}

public class DngTaskInfoTitleContentData : DngTaskInfoData
{
    public string title;
    public string content;
}

public class DngTaskInfoTitleContent : DngTaskInfoBase
{
    public UILabel title;
    public UILabel content;
    public override DngTaskInfoType GetDngTaskInfoType()
    {
        return DngTaskInfoType.emType_TitleContent;
    }

    public override DngTaskInfoData AnalyzeToData(LuaTable param)
    {
        // Reads nType, szTitle and szContent.
        return new DngTaskInfoTitleContentData
        {
            type = (DngTaskInfoType)((int)((double)param["nType"])),
            title = (string)param["szTitle"],
            content = (string)param["szContent"],
        };
    }

    public override void Init(UIBase uiBase, DngTaskInfoData data)
    {
        base.Init(uiBase, data);

        DngTaskInfoTitleContentData titleData = data as DngTaskInfoTitleContentData;
        if (titleData == null)
            return;

        title.text = titleData.title;
        content.text = titleData.content;
    }
}

public class DngTaskInfoTitleNumData : DngTaskInfoData
{
    public string title;
    public int num;
}

public class DngTaskInfoTitleNum : DngTaskInfoBase
{
    public UILabel title;
    public UILabel num;
    public override DngTaskInfoType GetDngTaskInfoType()
    {
        return DngTaskInfoType.emType_TitleNum;
    }

    public override DngTaskInfoData AnalyzeToData(LuaTable param)
    {
        // Reads nType, szTitle and nNum.
        return new DngTaskInfoTitleNumData
        {
            type = (DngTaskInfoType)((int)((double)param["nType"])),
            title = (string)param["szTitle"],
            num = (int)(double)param["nNum"],
        };
    }

    public override void Init(UIBase uiBase, DngTaskInfoData data)
    {
        base.Init(uiBase, data);

        DngTaskInfoTitleNumData titleNumData = data as DngTaskInfoTitleNumData;
        if (titleNumData == null)
            return;

        title.text = titleNumData.title;
        // Above 10000 the number is shown in units of ten thousand with one decimal, e.g. 25000
        // gives "2.5萬"; exactly 10000 still prints "10000".
        if (titleNumData.num > 10000)
        {
            num.text = string.Format("{0:N1}萬", titleNumData.num / 10000.0f);
        }
        else
        {
            num.text = titleNumData.num.ToString();
        }
    }
}

public class UIDngTaskItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UITable itemTable;
    /// <summary>
    /// Indexed directly by nType, so nType must be 0 to 4.
    /// </summary>
    public GameObject[] itemTemplate = new GameObject[5];
    /// <summary>
    /// Keyed by position: a slot created for one nType is reused while that type arrives at its
    /// index.
    /// </summary>
    public Dictionary<int, DngTaskInfoBase> itemList = new Dictionary<int, DngTaskInfoBase>();

    void OnDisable()
    {
        // The children go with the lookup, so the next Init creates each section afresh.
        NGUITools.DestroyChildren(itemTable.transform);
        itemList.Clear();
    }

    /// <summary>
    /// param is a 1-based Lua array. When it is null only the title changes and the existing
    /// children keep their previous state.
    /// </summary>
    public void Init(UIBase uiBase, string title, LuaTable param)
    {
        titleLabel.text = title;
        if (param == null)
            return;

        int i = 0;
        for (; i < param.Count; ++i)
        {
            LuaTable data = (LuaTable)param[i + 1];
            DngTaskInfoBase taskInfo = null;
            int type = (int)((double)data["nType"]);
            if (itemList.ContainsKey(i) && (int)itemList[i].GetDngTaskInfoType() == type)
            {
                taskInfo = itemList[i];
            }
            else
            {
                // A slot made for another type is replaced at the same place among the children.
                if (itemList.ContainsKey(i))
                    NGUITools.Destroy(itemList[i].gameObject);
                GameObject trackInfoIns = UIBase.Instantiate(itemTemplate[type], itemTable.transform, "dngInfo_" + i);
                // Keeps child order equal to the index, so the hide loop below, which walks by
                // child index, matches the entries.
                trackInfoIns.transform.SetSiblingIndex(i);
                taskInfo = trackInfoIns.GetComponent<DngTaskInfoBase>();
                itemList[i] = taskInfo;
            }

            // Null when the template has no DngTaskInfoBase; the slot is then left untouched.
            if (taskInfo != null)
            {
                taskInfo.gameObject.SetActive(true);
                DngTaskInfoData taskInfoData = taskInfo.AnalyzeToData(data);
                taskInfo.Init(uiBase, taskInfoData);
            }
        }

        // Surplus children stay in itemList and can be reused if a later list is longer.
        for (; i < itemTable.transform.childCount; ++i)
        {
            itemTable.transform.GetChild(i).gameObject.SetActive(false);
        }

        itemTable.repositionNow = true;
    }
}
