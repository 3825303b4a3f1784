/*
 * Keeps per-faction job-advancement tier data loaded from two tab-separated tables, and keeps the
 * current tier's magic attributes applied to the player's NPC. LoadChangeJobData and
 * LoadChangeJobAttribs each find or create the record for a row's faction and level, so they can
 * run in either order and both fill the same records. The current tier level is the player's task
 * value at ChangeJobGroupId/ChangeJobTaskId, and the next tier is that level plus one. Login end,
 * server exchange and matching task value changes call ModifyAttrib, which swaps the previously
 * applied tier's attributes for the new tier's.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChangeJobMgr : Singleton<ChangeJobMgr>
{
    /// <summary>
    /// One tier of one faction; each loader fills only its own fields, so a record that appears in
    /// only one table keeps defaults in the other table's fields.
    /// </summary>
    public class ChangeJobData
    {
        public int Faction;
        public int Level;

        public string Name;
        public string Title;

        public int TaskGroupId;
        public int[] TaskIds;

        public int CurSkillId;   //显示的主动技能1
        public int NextSkillId;  //主动技能2
        public string ModelDes;
        public string SkillDes;
        public string ModelAbName;
        public string ModelResName;
        public float  Fieldofview;
        public Vector3 CameraPosition;
        public Vector3 CameraRotation;

        public MagicAttrib[] Attribs; //附加属性
        public int BattlePoint;       //增加战力

        public eCurrencyType[] OneKeyCostCurrencies; //一键完成分段消耗的货币
        public int[] OneKeyCosts;                    //一键完成分段消耗的货币数

        public int OpenSystemId; //开启对应功能
    }

    /// <summary>
    /// Maps a faction to its tiers in row order; GetChangeJobData scans the list linearly by Level.
    /// </summary>
    private Dictionary<int, List<ChangeJobData>> mChangeJobDatas = new Dictionary<int, List<ChangeJobData>>();

    /// <summary>
    /// ChangeJobTaskId and ChangeJobGroupId name the task slot whose value is the current tier
    /// level; OnTaskValueChange reacts only to this exact pair.
    /// </summary>
    public int ChangeJobTaskId = 1;
    public int ChangeJobGroupId = 7;
    public ChangeJobMgr()
    {
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger.AddListener("PlayerLoginEnd", LoginEnd);
        Messenger.AddListener("Key_ExchangeServerOver", LoginEnd);
    }

    public void LoadChangeJobData(byte[] data)
    {
        var file = new TabFileEx(data);
        // Rows 3 through file.rows inclusive are read as data, so the loop treats rows before 3 as
        // non-data.
        for(int i = 3 ; i <= file.rows; ++i)
        {
            var faction = file.GetInteger(i,"Faction");
            var level = file.GetInteger(i, "Level");
            // Reusing an existing record means a repeated faction/level row overwrites that
            // record's fields instead of adding a second entry.
            var changeJobData = GetChangeJobData(faction,level);
            if(changeJobData == null)
            {
                changeJobData = new ChangeJobData();
                changeJobData.Faction = faction;
                changeJobData.Level   = level;
                AddChangeJobData(changeJobData);
            }
            
            changeJobData.Name = file.GetString(i, "LevelName");
            changeJobData.Title = file.GetString(i, "Name");
            changeJobData.TaskGroupId = file.GetInteger(i, "FinishTaskGroup");
            // The three arrays are reallocated for every row, so each tier has exactly three
            // stages no matter what an earlier row set.
            changeJobData.TaskIds = new int[3];
            changeJobData.OneKeyCostCurrencies = new eCurrencyType[3];
            changeJobData.OneKeyCosts = new int[3];

            for(int s = 0; s < 3; ++s)
            {
                changeJobData.TaskIds[s] = file.GetInteger(i, string.Format("FinishTaskId{0}", s + 1));
                // Only the text before the first ';' is used, and it must split into exactly two
                // parts; for example "2,50" gives currency 2 and cost 50, while other shapes leave
                // that stage at 0. A non-numeric part makes int.Parse throw and stops the load.
                var oneKeyCostSettings = file.GetString(i, string.Format("OneKeyCost{0}", s + 1)).Split(';')[0];
                var oneKeyCostStr      = oneKeyCostSettings.Split(',');
                if(oneKeyCostStr.Length == 2)
                {
                    changeJobData.OneKeyCostCurrencies[s] = (eCurrencyType)int.Parse(oneKeyCostStr[0]);
                    changeJobData.OneKeyCosts[s] = int.Parse(oneKeyCostStr[1]);
                }
            }

            changeJobData.OpenSystemId = file.GetInteger(i, "TriggerOpenSystemId");
            changeJobData.CurSkillId   = file.GetInteger(i, "ShowSkillId1");
            changeJobData.NextSkillId  = file.GetInteger(i, "ShowSkillId2");
            changeJobData.ModelAbName = file.GetString(i, "AbName");
            changeJobData.ModelResName = file.GetString(i, "ResName");
            changeJobData.Fieldofview = file.GetFloat(i, "Fieldofview",0f);
            changeJobData.CameraPosition = UIHelper.String2Vector3(file.GetString(i, "CameraP"));
            changeJobData.CameraRotation = UIHelper.String2Vector3(file.GetString(i, "CameraR"));

            changeJobData.SkillDes = file.GetString(i, "SkillDes");
        }
    }

    public void LoadChangeJobAttribs(byte[] data)
    {
        var file = new TabFileEx(data);
        for (int i = 3; i <= file.rows; ++i)
        {
            var faction = file.GetInteger(i, "Faction");
            var level = file.GetInteger(i, "Level");
            var changeJobData = GetChangeJobData(faction, level);
            if (changeJobData == null)
            {
                changeJobData = new ChangeJobData();
                changeJobData.Faction = faction;
                changeJobData.Level = level;
                AddChangeJobData(changeJobData);
            }
            // BattlePoint is written by this loader only.
            changeJobData.BattlePoint = file.GetInteger(i, "BattlePoint");

            var attribs = new List<MagicAttrib>();
            // At most three attributes are read, and reading stops at the first name that maps to
            // ATTRIB_INVALID, so an empty Magic2Name also drops Magic3.
            for (int s = 1; s <= 3; ++s)
            {
                MAGIC_ATTRIB type = MagicDesc.GetIdFormString(file.GetString(i, string.Format("Magic{0}Name",s)));
                if (type == MAGIC_ATTRIB.ATTRIB_INVALID)
                    break;

                var attrib = new MagicAttrib();
                attrib.attribType = type;
                attrib.value = new int[3];
                for (int f = 0; f < 3; ++f)
                {
                    attrib.value[f] = file.GetInteger(i, string.Format("Magic{0}Value{1}",s, f + 1));
                }

                attribs.Add(attrib);
            }
            // Attribs is replaced as a whole, so after this loader has seen a row, the record's
            // array is non-null, though possibly empty.
            changeJobData.Attribs = attribs.ToArray();
        }
    }

    /// <summary>
    /// Returns null when the faction is unknown or none of its tiers has the level; if two tiers
    /// share a level, the first in the list wins.
    /// </summary>
    public ChangeJobData GetChangeJobData(int faction, int level)
    {
        List<ChangeJobData> changeJobDatas = null;
        if (mChangeJobDatas.TryGetValue(faction, out changeJobDatas))
        {
            for (int i = 0; i < changeJobDatas.Count; ++i)
            {
                if (changeJobDatas[i].Level == level)
                    return changeJobDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Appends without checking for duplicates; both loaders call GetChangeJobData first to avoid
    /// them.
    /// </summary>
    void AddChangeJobData(ChangeJobData data)
    {
        List<ChangeJobData> changeJobDatas = null;
        if (!mChangeJobDatas.TryGetValue(data.Faction, out changeJobDatas))
        {
            changeJobDatas = new List<ChangeJobData>();
            mChangeJobDatas[data.Faction] = changeJobDatas;
        }
        changeJobDatas.Add(data);
    }

    /// <summary>
    /// 当前转职等级
    /// </summary>
    public int CurChangeJobLevel
    {
        get
        {
            return Player.me.GetTaskValue(ChangeJobGroupId, ChangeJobTaskId);
        }
    }

    /// <summary>
    /// 当前职阶数据
    /// </summary>
    public ChangeJobData CurChangeJobData
    {
        get
        {
            
            return GetChangeJobData(Player.me.GetFactionId(), CurChangeJobLevel);
        }
    }
    /// <summary>
    /// 下一级职阶数据
    /// </summary>
    public ChangeJobData NextChangeJobData
    {
        get
        {
            // Returns null past the highest tier, which callers treat as nothing left to advance.
            return GetChangeJobData(Player.me.GetFactionId(), CurChangeJobLevel + 1);
        }
    }

    /// <summary>
    /// 当前所处阶段：第一个未完成任务的索引，全部完成时为最后一个索引
    /// </summary>
    /// <param name="data">ChangeJobData.</param>
    public int GetChangeJobStage(ChangeJobData data)
    {
        // For task values [1,0,1], the loop stops at i=1 and returns 1; for [1,1,1] it returns 2.
        // An empty TaskIds also returns 0.
        int index = 0;
        for(int i = 0; i < data.TaskIds.Length;++i)
        {
            index = i;
            if (Player.me.GetTaskValue(data.TaskGroupId, data.TaskIds[i]) != 1)
                break;
        }
        return index;
    }

    /// <summary>
    /// 是否全部阶段都完成
    /// </summary>
    public bool IsAllStageFinish
    {
        get
        {
            // Only the next tier's tasks are checked; a value other than 1 counts as unfinished,
            // and when there is no next tier the result is false.
            var changeJobData = NextChangeJobData;
            if(changeJobData != null)
            {
                for (int i = 0; i < changeJobData.TaskIds.Length; ++i)
                {
                    if (Player.me.GetTaskValue(changeJobData.TaskGroupId, changeJobData.TaskIds[i]) != 1)
                        return false;
                }
                return true;
            }
            return false;
        }
    }

    void LoginEnd()
    {
        // Resetting to 0 makes ModifyAttrib treat any non-zero current level as a change and
        // reapply it. At level 0, nothing is applied.
        mCurChangeJobLevel = 0;
        ModifyAttrib(CurChangeJobLevel);
    }

    /// <summary>
    /// The level whose attributes are currently applied to the NPC; ModifyAttrib is the only method
    /// that advances it.
    /// </summary>
    private int mCurChangeJobLevel = 0;
    void ModifyAttrib(int level)
    {
        // Nothing changes when the level is the same or the NPC is absent; in the latter case
        // mCurChangeJobLevel keeps its old value, so a later call can still apply the change.
        if (mCurChangeJobLevel != level && Player.me.GetNpc() != null)
        {
            // The old tier is removed before the new one is applied so the two tiers' bonuses
            // don't stack; for example, going from 1 to 2 removes tier 1's attributes, then
            // applies tier 2's.
            var changeJobData = GetChangeJobData(Player.me.GetFactionId(), mCurChangeJobLevel);
            if (changeJobData != null && changeJobData.Attribs != null)
            {
                for (int i = 0; i < changeJobData.Attribs.Length; ++i)
                {
                    Player.me.GetNpc().RemoveMagicAttrib(changeJobData.Attribs[i],false);
                }
            }
            mCurChangeJobLevel = level;
            changeJobData = GetChangeJobData(Player.me.GetFactionId(), mCurChangeJobLevel);
            if (changeJobData != null && changeJobData.Attribs != null)
            {
                for (int i = 0; i < changeJobData.Attribs.Length; ++i)
                {
                    Player.me.GetNpc().ApplyMagicAttrib(changeJobData .Attribs[i],false);
                }
            }
        }
    }

    void OnTaskValueChange(int groupId,int taskId)
    {
        // Changes before login end are ignored here, because LoginEnd applies the level once login
        // completes.
        if (GameClient.Instance.IsLoginEnd && groupId == ChangeJobGroupId && taskId == ChangeJobTaskId)
        {
            Messenger.Broadcast("Key_DisplayChangeJobMainIcon");
            ModifyAttrib(CurChangeJobLevel);
        }
    }

    public bool IsDisplayMainIcon
    {
        get
        {
            var changeJobData = NextChangeJobData;
            // The icon shows only when a next tier exists and its OpenSystemId is open, so it is
            // hidden at the top tier.
            return (changeJobData != null && OpenSystemManager.Instance.IsOpened(changeJobData.OpenSystemId));
        }
    }

    public string ChangeJobName
    {
        get
        {
            // The name comes from the next tier's LevelName column, and it is empty at the top
            // tier.
            var changeJobData = NextChangeJobData;
            if(changeJobData != null)
            {
                return changeJobData.Name;
            }
            return string.Empty;
        }
    }

    public string ChangeJobTitle
    {
        get
        {
            // The title comes from the current tier's Name column; with no record for the current
            // level, such as level 0 without a row, it falls back to the faction id cast to Job.
            var changeJobData = CurChangeJobData;
            if (changeJobData != null)
            {
                return changeJobData.Title;
            }
            return ItemManager.GetJobString((Job)Player.me.GetFactionId());
        }
    }
}
