/*
 * Loads the chapter progress table into sections, each an ordered list of task entries with
 * per-faction item rewards. It answers award queries against the player's task values.
 * TaskSectionSetting.LoadEx groups rows by ID into static sections, and TaskSection looks entries
 * up by section id and position through GetSafeConfig. RcvAward sends a claim request to the
 * server. The other queries only read state, scanning sections in dictionary order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskSectionSetting
{
    /// <summary>
    /// Group and key of the task value that IsFlyedBook reads; nonzero means set.
    /// </summary>
    public static int FLY_EFFECT_GROUPID = 2024;
    public static int FLY_EFFECT_TASKID = 22;

    public class ItemReward {
        public ItemIndex index;
        public ushort num;
    }
    public class TaskDesc
    {
        public int taskId;
        public string name;
        public string Desc;
        public string AwardDesc;
        public string NameIcon;
        public int openSysId;
        public string sysicon;
        public string model;
        public byte btntype;
        public string itemname;
        public string itemicon;

        public Dictionary<int, List<ItemReward>> faction2items = new Dictionary<int, List<ItemReward>>();

        public TaskDesc() { }
        /// <summary>
        /// Reads one table row. The Award1 to Award5 columns hold the rewards for factions 1 to 5
        /// as ;-separated entries, and each entry is split at its last comma into an item index and
        /// a count. Example: "18,50,1,1,8" gives item index text "18,50,1,1" and count 8.
        /// </summary>
        public TaskDesc(int row, TabFileEx tab)
        {
            this.taskId         = tab.GetInteger(row, "TaskID");
            this.name           = tab.GetString(row, "Name");
            this.Desc           = tab.GetString(row, "Desc");
            this.AwardDesc      = tab.GetString(row, "AwardDesc");
            this.openSysId      = tab.GetInteger(row, "OpenSysId");
            this.sysicon        = tab.GetString(row, "sysicon");
            this.NameIcon       = tab.GetString(row, "NameIcon");
            this.model          = tab.GetString(row, "model");
            this.btntype = (byte)tab.GetInteger(row, "btntype");
            this.itemname = tab.GetString(row, "itemname");
            this.itemicon = tab.GetString(row, "itemicon");
            for (int faction = 1; faction <= 5; ++faction)
            {
                string award1 = tab.GetString(row, "Award" + faction);
                foreach (var Parms1 in award1.Split(';'))
                {
                    int index = Parms1.LastIndexOf(',');
                    // Entries with no comma are skipped, including the empty piece after a
                    // trailing ';'.
                    if (index < 0)
                        continue;
                    string award = Parms1.Substring(0, index);
                    string num = Parms1.Substring(index + 1);

                    ItemIndex Item;
                    bool bIndex = ItemIndex.TryGetItemIndex(award, out Item);
                    if (!bIndex)
                    {
                        Debug.LogError("sectionprogress.txt  解析獎勵ID 有錯誤 標准格式 => 18,50,1,1,8");
                        // On a bad entry the constructor stops: rewards already added stay, but
                        // later entries and factions are left out.
                        return;
                    }
                    ushort nnum = 0;
                    if (!ushort.TryParse(num, out nnum))
                    {
                        Debug.LogError("sectionprogress.txt  解析獎勵num數量 有錯誤 標准格式 => 18,50,1,1,8");
                        return;
                    }
                    var tmpitem = new ItemReward()
                    {
                        index = Item,
                        num = nnum
                    };
                    // A faction's list is created on its first reward, so a faction with no
                    // rewards has no key; CanRcvAward and GetAward treat that as no rewards.
                    if (faction2items.ContainsKey(faction))
                    { faction2items[faction].Add(tmpitem); }
                    else
                    {
                        var lst = new List<ItemReward>();
                        lst.Add(tmpitem);
                        faction2items[faction] = lst;
                    }
                }
            }

            return;
        }
    }
    public class Section
    {
        public int id;
        public List<TaskDesc> minfo = new List<TaskDesc>();
    }


    static Dictionary<int, Section> dics = new Dictionary<int, Section>();
    /// <summary>
    /// Rows from 2 on are read, and rows sharing an ID are collected into one Section in row order,
    /// so an entry's position in minfo is the index TaskSection uses. The dictionary is static and
    /// is not cleared, so a second load appends entries to sections already present.
    /// </summary>
    public static void LoadEx(byte[] data)
    {
        TabFileEx tabfile = new TabFileEx(data);
        int height = tabfile.GetHeight();
        Section section = null;
        for (int row = 2; row <= height; ++row)
        {
            int id = tabfile.GetInteger(row, "ID");
            if (!dics.ContainsKey(id))
            {
                section = new Section();
                dics[id] = section;
            }
            else
            {
                section = dics[id];
            }
            section.id = id;
            TaskDesc desc = new TaskDesc(row, tabfile);
            section.minfo.Add(desc);
        }
    }

    public static Section Get(int id)
    {
        Section section = null;
        dics.TryGetValue(id, out section);
        return section;
    }

    /// <summary>
    /// Hands each loaded section to func. A return inside func only ends that section's call, so
    /// callers use their own flags to skip the rest.
    /// </summary>
    public static void Foreach(Action<Section> func)
    {
        if (func == null)
            return;
        foreach (var pair in dics)
        {
            func(Get(pair.Key));
        }
    }
}


public class TaskSection
{
    /// <summary>
    /// Task value keys in group 4416: key 1 holds the last completed task id, and key 10 plus a
    /// task id is nonzero once that task's award has been received.
    /// </summary>
    public const int TASK_GROUP = 4416;
    public const int TASK_LAST_COMPLETE_TASK_ID = 1;
    public const int TASK_AWARD_MARK_MIN = 10;
    public const int TASK_AWARD_MARK_MAX = 150;
    public static bool isFlyingBook_ = false;
    /// <summary>
    /// Only the entry's taskId is sent, and no local eligibility check is done here.
    /// </summary>
    public static void RcvAward(int id, int index)
    {
        var section = GetSafeConfig(id, index);
        if (section == null)
            return;

        Networking.RemoteProcedureCall.CallServerScript("SectionProgressCmd",
            new object[] { "C2SReciveAward", section.minfo[index].taskId });
    }

    public static bool IsRcvdAward(int id, int index)
    {
        var section = GetSafeConfig(id, index);
        if (section == null)
            return false;

        // Example: taskId 25 reads key 35.
        return Player.me.GetTaskValue(TASK_GROUP, TASK_AWARD_MARK_MIN + section.minfo[index].taskId) > 0;
    }

    /// <summary>
    /// True only when the player's faction has rewards for the entry, some task has been completed
    /// (key 1 above 0), the entry's taskId is at most that last completed id, and the award flag is
    /// still 0. Example: last completed 30, taskId 25 and key 35 at 0 give true.
    /// </summary>
    public static bool CanRcvAward(int id, int index)
    {
        var section = GetSafeConfig(id, index);
        if (section == null)
            return false;

        int faction = Player.me.GetFactionId();
        List<TaskSectionSetting.ItemReward> items = null;
        var desc = section.minfo[index];
        if (desc.faction2items.ContainsKey(faction))
        {
            items = desc.faction2items[faction];
        }
        
        if (items == null)
            return false;

        int commit = Player.me.GetTaskValue(TASK_GROUP, TASK_LAST_COMPLETE_TASK_ID);
        if (commit > 0 && section.minfo[index].taskId <= commit && 0 == Player.me.GetTaskValue(TASK_GROUP, TASK_AWARD_MARK_MIN + section.minfo[index].taskId))
            return true;
        return false;
    }

    /// <summary>
    /// Returns the list stored in the entry itself, or null when the entry is missing or the
    /// faction has no rewards.
    /// </summary>
    public static List<TaskSectionSetting.ItemReward> GetAward(int id, int index)
    {
        var section = GetSafeConfig(id, index);
        if (section == null)
            return null;

        int faction = Player.me.GetFactionId();
        List<TaskSectionSetting.ItemReward> items = null;
        var desc = section.minfo[index];
        if (desc.faction2items.ContainsKey(faction))
        {
            items = desc.faction2items[faction];
        }

        return items;
    }

    private static bool IsFlyedBook()
    {
        return Player.me.GetTaskValue(TaskSectionSetting.FLY_EFFECT_GROUPID, TaskSectionSetting.FLY_EFFECT_TASKID) == 0 ? false : true;
    }

    private static bool IsFlyingBook()
    {
        return isFlyingBook_;
    }

    public static void SetFlyingBook(bool isFlying)
    {
        isFlyingBook_ = isFlying;
    }

    /// <summary>
    /// Same completion test as CanRcvAward, without the reward and flag checks.
    /// </summary>
    public static bool IsPass(int id, int index)
    {
        var section = GetSafeConfig(id, index);
        if (section == null)
            return false;

        int commit = Player.me.GetTaskValue(TASK_GROUP, TASK_LAST_COMPLETE_TASK_ID);
        if (commit > 0 && section.minfo[index].taskId <= commit)
            return true;
        return false;
    }

    /// <summary>
    /// Returns the section only when it exists and index is below its entry count; otherwise it
    /// logs and returns null, which the queries above treat as a missing entry.
    /// </summary>
    public static TaskSectionSetting.Section GetSafeConfig(int id, int index)
    {
        var section = TaskSectionSetting.Get(id);
        if (section == null)
        {
            Debug.Log("沒有此章節" + id);
            return null;
        }

        if (index >= section.minfo.Count)
        {
            Debug.Log("沒有此章節子任務配置" + id + " " + index);
            return null;
        }
        return section;
    }

    /// <summary>
    /// The return inside the callback only stops scanning the current section; later sections are
    /// still visited, although the result is already true.
    /// </summary>
    public static bool ContainsAnyAward()
    {
        bool hasAward = false;
        TaskSectionSetting.Foreach((TaskSectionSetting.Section section) =>
        {
            for (int index = 0; index < section.minfo.Count; ++index)
            {
                if (CanRcvAward(section.id, index))
                {
                    hasAward = true;
                    return;
                }
            }
        });
        return hasAward;
    }

    /// <summary>
    /// Visits sections in dictionary order and stops at the first entry whose award is not yet
    /// received. If that entry is claimable, its section is returned as the award section;
    /// otherwise it is returned as the task section. When every entry has been received, 1 is
    /// returned.
    /// </summary>
    public static int GetFocusSectionId()
    {
        bool hasAward = false; int awardSectionId = 0;
        bool hasTask = false; int taskSectionId = 0;
        TaskSectionSetting.Foreach((TaskSectionSetting.Section section) =>
        {
            if (hasAward || hasTask)
                return;
            for (int index = 0; index < section.minfo.Count; ++index)
            {
                if (CanRcvAward(section.id, index))
                {
                    hasAward = true;
                    awardSectionId = section.id;
                    return;
                }
                else if (!IsRcvdAward(section.id, index) && !CanRcvAward(section.id, index))
                {
                    hasTask = true;
                    taskSectionId = section.id;
                    return;
                }
            }
        });

        if (hasAward)
            return awardSectionId;

        if (hasTask)
            return taskSectionId;

        return 1;
    }

    /// <summary>
    /// Reports the first claimable entry in dictionary order: break leaves the entry loop, and
    /// hasAward makes later sections skip. With none found, both outputs are 0 and the result is
    /// false.
    /// </summary>
    public static bool GetAwardTaskConfig(out int sectionId, out int index)
    {
        bool hasAward = false;
        int tempsectionId = 0;
        int tempIndex = 0;
        TaskSectionSetting.Foreach((TaskSectionSetting.Section section) =>
        {
            if (hasAward)
                return;

            for (int tempindex = 0; tempindex < section.minfo.Count; tempindex++)
            {
                if (CanRcvAward(section.id, tempindex))
                {
                    hasAward = true;
                    tempsectionId = section.id;
                    tempIndex = tempindex;
                    break;
                }
               
            }
        });
        sectionId = tempsectionId;
        index = tempIndex;
        return hasAward;
    }

    /// <summary>
    /// Prefers a claimable award, reported with progress 100. Otherwise it looks for the entry
    /// whose taskId is the current main task, but only while UIPropItemMgr.Instance exists, and
    /// takes that entry's progress from TaskManager truncated to int. In that scan each match
    /// overwrites the previous one, so the last match in visit order wins. Returns false with null
    /// outputs when nothing is found.
    /// </summary>
    public static bool GetCurSectionDesc(out TaskSectionSetting.TaskDesc desc, out int progress, out List<TaskSectionSetting.ItemReward> itemAward)
    {
        int tempsectionId;
        int tempIndex;
        desc = null;
        progress = 0;
        itemAward = null;
        int mainTaskId = TaskManager.Instance.GetCurMainTaskId();

        TaskSectionSetting.TaskDesc tempDesc = null;
        float tempProgress = 0;
        List<TaskSectionSetting.ItemReward> tempItemAward = null;
        if (GetAwardTaskConfig(out tempsectionId, out tempIndex))
        {
            var tempSection = TaskSectionSetting.Get(tempsectionId);
            tempDesc = tempSection.minfo[tempIndex];
            tempProgress = 100;
            tempItemAward = GetAward(tempsectionId, tempIndex);
        }
        else
        {
            TaskSectionSetting.Foreach((TaskSectionSetting.Section section) =>
            {
                for (int tempindex = 0; tempindex < section.minfo.Count; tempindex++)
                {
                    if (section.minfo[tempindex].taskId == mainTaskId
                        && UIPropItemMgr.Instance != null)
                    {
                        tempDesc = section.minfo[tempindex];
                        tempProgress = (int)TaskManager.Instance.GetTaskProgress(mainTaskId);
                        tempItemAward = GetAward(section.id, tempindex);
                    }
                }
            });
        }
        desc = tempDesc;
        progress = (int)tempProgress;
        itemAward = tempItemAward;
        return desc != null;
    }

    /// <summary>
    /// Progress for one entry is 100 when claimable, received or passed. When desc is the current
    /// main task, it is that task's progress; otherwise 0. desc is only read in that last test.
    /// </summary>
    public static int GetCurSectionProgress(TaskSectionSetting.TaskDesc desc, int index, int id)
    {
        int mainTaskId = TaskManager.Instance.GetCurMainTaskId();
        float progress = 0;
        if (TaskSection.CanRcvAward(id, index))
        {
            progress = 100;
        }
        else if (TaskSection.IsRcvdAward(id, index))
        {
            progress = 100;
        }
        else if (TaskSection.IsPass(id, index))
        {
            progress = 100;
        }
        else if (desc.taskId == mainTaskId && UIPropItemMgr.Instance != null)
        {
            progress = (int)TaskManager.Instance.GetTaskProgress(mainTaskId);
        }
        return (int)progress;
    }
}
