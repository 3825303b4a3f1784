/*
 * Holds the couple ring training tables and the tip flag for the ring. StartLoad parses tab files
 * into one DirectionData per slot: the main table first, then one upgrade table per SlotId, then
 * the cost and skill tables. Slot level and exp are not stored here; they are read live from
 * player task values in group TaskGroupId. The upgrade calls turn UI indexes into SlotId and
 * material ID and send them to the server script. Messenger listeners added in the constructor
 * re-check whether any open slot below max level has a cost material in the main bag, and
 * broadcast when HasTips flips.
 */
using System.Collections.Generic;
using UnityEngine;

using Prosper = Networking.RemoteProcedureCall;

public class CoupleRingMgr : Singleton<CoupleRingMgr>
{
    /// <summary>
    /// Task group that holds each slot's level and exp; GetSlotLvl, GetSlotExp and
    /// OnTaskValueChange all read it.
    /// </summary>
    public const int TaskGroupId = 2113;

    /// <summary>
    /// One row of a slot's upgrade table, kept in file order; ProcessTips and CanUpgrade treat a
    /// slot level below UpgradeData.Count as still upgradeable.
    /// </summary>
    public class DirectionLvlData
    {
        public int Level;
        public int Exp;
        /// <summary>
        /// Holds only the attributes whose name parsed to a type strictly between 0 and
        /// ATTRIB_NULL, so it may have fewer than three entries or none; each entry carries three
        /// values.
        /// </summary>
        public MagicAttrib[] MagicAtts;
        public int BattlePoint;
    }

    /// <summary>
    /// One training slot; LevelTaskId and ExpTaskId are task ids in TaskGroupId that hold the
    /// player's current level and exp for this slot.
    /// </summary>
    public class DirectionData
    {
        public int SlotId;
        public string Name;
        public int OpenLvl;
        public string Icon;
        public int LevelTaskId;
        public int ExpTaskId;
        /// <summary>
        /// Stays null until LoadTrainLvlInfo adds a row, so a slot whose upgrade table is missing
        /// keeps null here.
        /// </summary>
        public List<DirectionLvlData> UpgradeData;

        /// <summary>
        /// Materials and MaterialIds are appended in pairs by LoadMaterailInfo, so index j in one
        /// matches index j in the other; C2SCoupleRingUpgrade relies on this to send the ID of the
        /// chosen material.
        /// </summary>
        public List<ItemIndex> Materials = new List<ItemIndex>();
        public List<int> MaterialIds = new List<int>();
    }

    public class SkillData
    {
        public int SkillId;
        public int SkillLvl;
        public int ReqTotalLvl;
        public int BattlePoint;
        public int IsTransferSkill;  //能否作为装备效果提供的天赋    
    }

    /// <summary>
    /// Filled in table row order; the list index is the slotIndex the UI passes to the upgrade
    /// calls, which is not the same as SlotId.
    /// </summary>
    private List<DirectionData> mDirectionData = new List<DirectionData>();
    private List<SkillData> mSkillData = new List<SkillData>();
    
    /// <summary>
    /// Returns true at the first skill flagged IsTransferSkill &gt; 0 that the player's NPC already
    /// has.
    /// </summary>
    public bool HaveTransferSkill()
    {
        foreach (SkillData skill in mSkillData)
        {
            if (skill.IsTransferSkill > 0 && Player.me.GetNpc().HaveSkill(skill.SkillId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Read from task values on every call with no caching, so the result follows server task
    /// updates.
    /// </summary>
    public int GetSlotLvl(DirectionData data)
    {
        return Player.me.GetTaskValue(TaskGroupId, data.LevelTaskId);
    }

    public int GetSlotExp(DirectionData data)
    {
        return Player.me.GetTaskValue(TaskGroupId, data.ExpTaskId);
    }

    /// <summary>
    /// Number of loaded slots, not a level cap.
    /// </summary>
    public int MaxTrainCount
    {
        get { return mDirectionData.Count; }
    }

    public List<SkillData> SkillDatas
    {
        get { return mSkillData; }
    }

    public List<DirectionData> AllTrainData
    {
        get { return mDirectionData; }
    }

    /// <summary>
    /// Order matters: the main table must load first, because the upgrade loop walks mDirectionData
    /// and builds its key from SlotId (SlotId 3 gives "coupleringupgrade3"), and cost rows are
    /// matched against slots already loaded. Without the main table the list is empty and no
    /// upgrade table is read. A missing upgrade, cost or skill table only logs an error. A second
    /// call appends duplicates, since no list is cleared.
    /// </summary>
    public void StartLoad(Dictionary<string, TextAsset> data)
    {
        TextAsset txt;

        if (data.TryGetValue("couplering", out txt))
        {
            LoadTrainInfo(txt.bytes);
        }

        for (int i = 0; i < mDirectionData.Count; ++i)
        {
            string dataId = string.Format("coupleringupgrade{0}", mDirectionData[i].SlotId);
            if (data.TryGetValue(dataId, out txt))
            {
                LoadTrainLvlInfo(mDirectionData[i], txt.bytes);
            }
            else Debug.LogErrorFormat("not find {0}.txt", dataId);
        }

        // keys and actions are parallel arrays: the table under keys[i] is passed to actions[i].
        string[] keys = new string[] { "coupleringcost", "coupleringskill" };
        System.Action<byte[]>[] actions = new System.Action<byte[]>[] { LoadMaterailInfo, LoadSkillInfo };
        for (int i = 0; i < keys.Length; ++i)
        {
            if (data.TryGetValue(keys[i], out txt))
            {
                actions[i]( txt.bytes);
            }
            else Debug.LogErrorFormat("not find {0}.txt", keys[i]);
        }

    }

    private void LoadTrainInfo(byte[] data)
    {
        TabFileEx stream = new TabFileEx(data);
        // Data starts at row 3; rows 1 and 2 are skipped, and each later row appends one slot.
        for (int i = 3; i <= stream.rows; ++ i)
        {
            DirectionData dir = new DirectionData();
            dir.SlotId = stream.GetInteger(i, "SlotId");
            dir.Name = stream.GetString(i, "Name");
            dir.OpenLvl = stream.GetInteger(i, "OpenLevel");
            dir.Icon = stream.GetString(i, "Icon");
            dir.LevelTaskId = stream.GetInteger(i, "LevelTaskId");
            dir.ExpTaskId = stream.GetInteger(i, "ExpTaskId");
            mDirectionData.Add(dir);
        }
    }

    private void LoadTrainLvlInfo(DirectionData dir, byte[] data)
    {
        TabFileEx stream = new TabFileEx(data);
        for (int i = 3; i <= stream.rows; ++i)
        {
            DirectionLvlData dirLvl = new DirectionLvlData();
            dirLvl.Level = stream.GetInteger(i, "Level");
            dirLvl.Exp = stream.GetInteger(i, "Exp");

            List<MagicAttrib> mas = new List<MagicAttrib>();
            // Reads columns Magic1Name to Magic3Name; a name whose id is not in the open range (0,
            // ATTRIB_NULL) is dropped with its values.
            for (int j = 1; j <= 3; ++j)
            {
                MAGIC_ATTRIB type = MagicDesc.GetIdFormString(stream.GetString(i, string.Format("Magic{0}Name", j)));
                if (type > 0 && type < MAGIC_ATTRIB.ATTRIB_NULL)
                {
                    MagicAttrib attrib = new MagicAttrib();
                    attrib.attribType = type;
                    attrib.value = new int[3];
                    // k = 1..3 is stored at value[k-1], so Magic2Value3 lands in value[2] of the
                    // attribute built from Magic2Name.
                    for (int k = 1; k <= 3; ++k)
                    {
                        attrib.value[k-1] = stream.GetInteger(i, string.Format("Magic{0}Value{1}", j, k));
                    }
                    mas.Add(attrib);
                }
            }

            dirLvl.MagicAtts = mas.ToArray();
            dirLvl.BattlePoint = stream.GetInteger(i, "BattlePoint");

            // Created on the first row, so UpgradeData stays null for a slot with no rows.
            if (dir.UpgradeData == null)
                dir.UpgradeData = new List<DirectionLvlData>();
            dir.UpgradeData.Add(dirLvl);
        }
    }

    private void LoadSkillInfo(byte[] data)
    {
        TabFileEx stream = new TabFileEx(data);
        for (int i = 3; i <= stream.rows; ++i)
        {
            SkillData skind = new SkillData();
            skind.SkillId = stream.GetInteger(i, "SkillId");     //技能Id
            skind.SkillLvl = stream.GetInteger(i, "SkillLevel"); //技能等级
            skind.ReqTotalLvl = stream.GetInteger(i, "ReqUnLockLevel");  //满足玩家总等级解锁技能
            skind.BattlePoint = stream.GetInteger(i, "BattlePoint");     //每解锁一个技能配置战力
            skind.IsTransferSkill = stream.GetInteger(i, "IsTransferSkill", 0);

            mSkillData.Add(skind);
        }
    }

    /// <summary>
    /// Each row is attached to the slot with the same SlotId by linear search; rows for an unknown
    /// SlotId are ignored.
    /// </summary>
    private void LoadMaterailInfo(byte[] data)
    {
        TabFileEx stream = new TabFileEx(data);
        for (int i = 3; i <= stream.rows; ++i)
        {
            int slotId = stream.GetInteger(i, "SlotId");
            DirectionData dir = null;
            for (int idx = 0; idx < mDirectionData.Count; ++idx)
            {
                if (mDirectionData[idx].SlotId == slotId)
                {
                    dir = mDirectionData[idx];
                    break;
                }
            }

            if (dir != null)
            {
                string[] materials = stream.GetString(i, "SelectCost").Split(',');

                // SelectCost must split into exactly four comma-separated fields for
                // UIHelper.Parse2ItemIndex; other rows add to neither list, which keeps Materials
                // and MaterialIds aligned.
                if(materials.Length == 4)
                {
                    dir.Materials.Add(UIHelper.Parse2ItemIndex(materials));

                    int id = stream.GetInteger(i, "ID");
                    dir.MaterialIds.Add(id);
                }
            }
        }
    }

    #region 协议接口
    /// <summary>
    /// slotIndex indexes mDirectionData and materialIndex indexes that slot's MaterialIds; both are
    /// turned into table values before sending. An index out of range leaves its value at -1, so
    /// the request is not sent and only an error is logged; a negative SlotId or material ID from
    /// the table is rejected the same way.
    /// </summary>
    public void C2SCoupleRingUpgrade(int slotIndex, int materialIndex)
    {
        int tryUpgradeSlot = -1;
        int tryUpgradeMaterial = -1;
        if (slotIndex >= 0 && slotIndex < mDirectionData.Count)
        {
            DirectionData data = mDirectionData[slotIndex];
            tryUpgradeSlot = data.SlotId;
            if (materialIndex >= 0 && materialIndex < data.MaterialIds.Count )
            {
                tryUpgradeMaterial = data.MaterialIds[materialIndex];
            } 
        }

        if (tryUpgradeSlot >= 0 && tryUpgradeMaterial >= 0)
        {
            Prosper.CallServerScript("CoupleRingCmd", "UpGradeLevel", tryUpgradeSlot, tryUpgradeMaterial);
        }
        else
        {
            Debug.LogErrorFormat("couple ring upgrade error: slotIndex({0}), materialIndex({1})", slotIndex, materialIndex);
        }
    }

    /// <summary>
    /// Same slot translation as the normal upgrade, but only SlotId is sent, to
    /// "QuickUpGradeLevel".
    /// </summary>
    public void C2SCoupleRingFastUpgrade(int slotIndex)
    {
        int tryUpgradeSlot = -1;
        if (slotIndex >= 0 && slotIndex < mDirectionData.Count)
        {
            DirectionData data = mDirectionData[slotIndex];
            tryUpgradeSlot = data.SlotId;
        }

        if (tryUpgradeSlot >= 0)
        {
            Prosper.CallServerScript("CoupleRingCmd", "QuickUpGradeLevel", tryUpgradeSlot);
        }
        else
        {
            Debug.LogErrorFormat("couple ring upgrade error: slotIndex({0})", slotIndex);
        }
    }

    public void S2CCoupleRingUpgrade(int result)
    {
    }
    #endregion

    #region 功能提示系统
    /// <summary>
    /// 是否有提示
    /// </summary>
    public bool HasTips { get; private set; }
    /// <summary>
    /// 角色进入游戏
    /// </summary>
    private void OnLoginEnd()
    {
        // Full rescan of all slots and all their materials at login.
        ProcessTips(null);
    }

    /// <summary>
    /// 添加道具 
    /// </summary>
    private void OnAddItem(uint itemId, byte way)
    {
        // A new item can only turn the tip on, so the check runs only after login and only while
        // no tip is shown, and then looks only at that item.
        if (GameClient.Instance.IsLoginEnd && HasTips == false)
        {
            Item item = ItemManager.instance.GetItemByID(itemId);
            if (item != null)
            {
                ProcessTips(item.index);
            }
        }
    }

    /// <summary>
    /// 移除道具
    /// </summary>
    private void OnRemoveItem(uint itemId)
    {
        // Removing an item can only turn the tip off, so a full rescan runs only while a tip is
        // shown.
        if (GameClient.Instance.IsLoginEnd && HasTips == true)
        {
            ProcessTips(null);
        }
    }

    /// <summary>
    /// 同步道具数量
    /// </summary>
    private void OnSyncItemCount(uint itemId, ushort count)
    {
        // A count sync is handled as an add with way 0.
        OnAddItem(itemId, 0);
    }

    /// <summary>
    /// 夫妻戒强化造成等级改变
    /// </summary>
    private void OnTaskValueChange(int groupId, int taskId)
    {
        // Rescans only when the changed task is the level or exp task of some slot, since a level
        // change can make a slot maxed; returns after the first matching slot.
        if (GameClient.Instance.IsLoginEnd && groupId == TaskGroupId)
        {
            for (int i = 0; i < mDirectionData.Count; ++i )
            {
                DirectionData data = mDirectionData[i];
                if (data.ExpTaskId == taskId || data.LevelTaskId == taskId)
                {
                    ProcessTips(null);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 处理提示消息道具物品
    /// </summary>
    private void ProcessTips(ItemIndex? itemIndex = null)
    {
        // While the wedding ring function is closed nothing runs, and HasTips keeps its last
        // value.
        if (OpenSystemManager.Instance.IsOpened(eFunctionType.eFunctionType_WeddingRing))
        {
            int playerLvl = Player.me.GetLevel();
            bool matchItem = false;
            for (int i = 0; i < mDirectionData.Count; ++ i)
            {
                DirectionData data = mDirectionData[i];
                int lvl = GetSlotLvl(data);
                // A slot qualifies when OpenLvl is at most the player level and its level is below
                // the row count; a slot with 5 upgrade rows at level 5 is skipped.
                if (data.OpenLvl <= playerLvl && lvl < data.UpgradeData.Count)
                {
                    for (int j = 0; j < data.Materials.Count; ++j )
                    {
                        // With no item given, the first material found in the main bag sets
                        // matchItem and ends the loop. With an item given, only a material equal
                        // to it is checked, and matchItem becomes whether it is in the bag.
                        if (itemIndex == null && (matchItem = ItemManager.instance.GetItemByIndex(data.Materials[j], ITEM_ROOM.MAINBAG) != null))
                        {
                            break;
                        }
                        else if (itemIndex != null && itemIndex.Value == data.Materials[j])
                        {
                            matchItem = ItemManager.instance.GetItemByIndex(data.Materials[j], ITEM_ROOM.MAINBAG) != null;
                            break;
                        }
                    }
                }
                // Stops at the first slot that matched.
                if (matchItem) break;
            }
            // Broadcasts only on a change, so listeners hear each flip once.
            if (HasTips != matchItem)
            {
                HasTips = matchItem;
                Messenger.Broadcast("Key_CoupleRingNoticeTips");
            }
        }
    }

    /// <summary>
    /// 是否可以升级
    /// </summary>
    public bool CanUpgrade(DirectionData data)
    {
        int playerLvl = Player.me.GetLevel();
        int lvl = GetSlotLvl(data);
        if (data.OpenLvl <= playerLvl && lvl < data.UpgradeData.Count)
        {
            for (int i = 0; i < data.Materials.Count; ++i)
            {
                if (ItemManager.instance.GetItemByIndex(data.Materials[i], ITEM_ROOM.MAINBAG) != null)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
    /// <summary>
    /// Listeners are registered once, when the singleton instance is built.
    /// </summary>
    public CoupleRingMgr()
    : base()
    {
        //功能提示消息
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<uint>.AddListener("RemoveItem", OnRemoveItem);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger.AddListener("PlayerLoginEnd", OnLoginEnd);
    }
}
