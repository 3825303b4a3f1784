/*
 * Fills a reward grid and a text label from a task's award list, skipping any award whose Lua
 * conditions fail. Item awards reuse the grid's existing children in order and ask UIPropItemMgr
 * for more items once those run out. Every other award type becomes a tag followed by its amount,
 * and these are joined into one string for the label. Afterwards, children that were not reused
 * are hidden and the grid is repositioned. The static helpers map an award type to a tag, a name
 * or a count.
 */
using System.Collections.Generic;


/// <summary>
/// 任务奖励物品帮助类。
/// </summary>
public class TaskAwardItemHelper
{
    /// <summary>
    /// UITaskList.ShowAwardItem剥离出来的
    /// </summary>
    public static void AttachAwardItem(
		UIBase uibase, 
		UIGrid taskAwardGrid, 
		UnityEngine.GameObject taskAwardItemTemp, 
		List<TaskAward> awards, 
		UILabel taskAwardNonItem)
    {
        // ind counts the children reused so far. childCount is read once here, so both the
        // reuse-or-create choice and the final hide loop use the count from before this call.
        int ind = 0;
        int childCount = taskAwardGrid.transform.childCount;
        string awardstr = "";
        foreach (TaskAward award in awards)
        {
            bool conditionsMet = true;
            // Each condition string is run through Lua. A null result from DoString marks the
            // award as unmet and stops checking the rest; an award with no conditions always
            // passes.
            foreach (string condition in award.conditions)
            {
                object[] objs = LuaScriptMgr.Instance.DoString(condition);
                if (objs == null)
                {
                    conditionsMet = false;
                    break;
                }
            }
            if (conditionsMet)
            {
                if (award.type == "item")
                {
                    UIPropItem uiitem = null;
                    // Children are reused in order. With 3 children and 2 item awards, children 0
                    // and 1 are shown and reinitialised here, and child 2 is hidden by the loop at
                    // the end.
                    if (ind < childCount)
                    {
                        uiitem = taskAwardGrid.transform.GetChild(ind++).GetComponent<UIPropItem>();
                        uiitem.gameObject.SetActive(true);
                    }
                    else
                    {
                        uiitem = UIPropItemMgr.Instance.GetPropItem(uibase, taskAwardGrid.transform, UnityEngine.Vector3.zero, "prop_" + ind, 
                            "NGUI", false);
                    }
                    uiitem.FastSetClickDefault(taskAwardGrid.transform.parent.parent.gameObject);
                    // values[0] to values[3] are read as genre, detail type, particular and level,
                    // so an item award needs at least four values.
                    ItemIndex index = new ItemIndex()
                    {
                        nGenre = award.values[0],
                        nDetailType = award.values[1],
                        nParticular = award.values[2],
                        nLevel = award.values[3]
                    };
                    Item item = ItemSetting.CreateItem(index);
                    // itemCnt is narrowed to ushort, so a count above 65535 wraps.
                    item.count = (ushort)award.itemCnt;

					uiitem.Init(item, 0,2);
                }
                else
                {
                    // A separator goes only between entries. For example, exp 100 then money 50
                    // gives "<exp>100", the separator, then "<bs>50". UITaskList windows get a
                    // wide run of spaces and other windows get one space.
                    if (awardstr != "")
                    {
						if(uibase.GetType() == typeof(UITaskList))
						{
							awardstr = string.Format("{0}         ", awardstr);
						}
						else
						{
							awardstr = string.Format("{0} ", awardstr);
						}
                    }
                    awardstr = awardstr + GetItemSpriteName(award)+award.values[0];
                }
            }
        }
        // The label is written even when the string is empty, which clears text left from an
        // earlier award list.
        if (taskAwardNonItem != null)
            taskAwardNonItem.text = awardstr;

        // Hides the leftover children from a previous, longer award list.
        while (ind < childCount)
        {
            taskAwardGrid.transform.GetChild(ind++).gameObject.SetActive(false);
        }
        taskAwardGrid.Reposition();
    }

    /// <summary>
    /// 获取节点
    /// </summary>
    /// <returns></returns>
    static UIMainGeneralItem GetTaskAwardItem(UIGrid taskAwardGrid, UnityEngine.GameObject taskAwardItemTemp, ref int index)
    {
        // Returns null once index reaches 10. Otherwise it reuses the child at index or clones the
        // template under the grid, and in both cases it advances index so that successive calls
        // fill the slots in order.
        UIMainGeneralItem item = null;

        // 任务奖励，最多只能显示10个
        if (index >= 10)
            item = null;
        // 拿现有的节点
        else if (index < taskAwardGrid.transform.childCount)
        {
            item = taskAwardGrid.transform.GetChild(index++).GetComponent<UIMainGeneralItem>();
            item.gameObject.SetActive(true);
        }
        // 克隆节点
        else
        {
            item = UIBase.Instantiate(taskAwardItemTemp, taskAwardGrid.transform, "prop").GetComponent<UIMainGeneralItem>(); ;
            item.gameObject.SetActive(true);
            index++;
        }

        return item;
    }

    /// <summary>
    /// 奖励物品图标
    /// </summary>
    static string GetItemSpriteName(TaskAward award)
    {
        // Any type other than exp or money, including item, gets the generic tag.
        switch (award.type)
        {
            case "exp":
                return "<exp>";
            case "money":
                return "<bs>";
            default:
                return "<s>";
        }
    }
    static string GetItemName(TaskAward award)
    {
        switch (award.type)
        {
            case "exp":
                return "經驗";
            case "money":
                return "銀兩";
            default:
                return "未知";
        }
    }
    static int GetItemCount(TaskAward award)
    {
        // exp and money take their amount from values[0] and item takes it from itemCnt; unknown
        // types count as one.
        switch (award.type)
        {
            case "exp":
                return award.values[0];
            case "money":
                return award.values[0];
            case "item":
                return award.itemCnt;
            default:
                return 1;
        }
    }
}
