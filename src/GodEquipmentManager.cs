/*
 * Keeps the client-side state of the god equipment feature. It loads the roll and skill tables
 * from tab files and takes the level table and enhancement table from callers. It reads the
 * current level and experience from the player's task values in group 2113. Login, task-value,
 * item and wardrobe messages either re-apply the level's magic attributes to the player's Npc, or
 * recompute the CanUpgrade and CanActive flags behind HasRedTips and broadcast
 * "Key_GodEquipmentNoticeTips". Level N takes its attributes from table entry N-1, so level 0
 * applies nothing. Requests leave through RPC or a Lua table function, and the S2C methods turn
 * replies into broadcasts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战神装备系统
/// </summary>
public class GodEquipmentManager : Singleton<GodEquipmentManager>
{
    /// <summary>
    /// Task group under which the four task ids below are read through Player.me.GetTaskValue.
    /// </summary>
    public const int GroupId = 2113;
    //等级
    public const int GodEquipmentLvlTaskId = 13;
    //经验
    public const int GodEquipmentExpTaskId = 14;
    //激活值
    public const int GodEquipmentActiveValueTaskId = 15;
    //随机进阶次数
    public const int GodEquipmentTrainCountTaskId = 16;

    public class RollData
    {
        public int Id;
        //显示的客户端数值
        public int DisplayValue;
        /// <summary>
        /// Parsed from the "Rewards" column: entries are separated by ';' and fields by ','.
        /// </summary>
        public CommonMaterialData[] Rewards;
    }

    public class SkillData
    {
        public int SkillId;
        public int SkillLvl;
        /// <summary>
        /// Level from which this entry counts as current. GetCurSkillData and GetNextSkillData rely
        /// on the entries of a slot being in ascending UnlockLvl order, which is the file row
        /// order.
        /// </summary>
        public int UnlockLvl;
        public int BattlePoint;
    }

    /// <summary>
    /// Level whose magic is currently applied to the player's Npc. UpdateGodEquipmentMagic removes
    /// that level's bonus before applying a new one.
    /// </summary>
    private int mCurGodEquipmentLvl = 0;
    /// <summary>
    /// Passed to WingSystemSetting.GetEnhantMulPercent. SetGodEquipmentEnhantData replaces it
    /// wholesale.
    /// </summary>
    private Dictionary<string, Dictionary<int, Dictionary<int,int>>> mGodEquipmentEnhant = new Dictionary<string,Dictionary<int,Dictionary<int,int>>>();
    /// <summary>
    /// Indexed by level. Entry i holds the attributes granted at level i+1 and, through GDPL and
    /// Count, the cost of upgrading from level i.
    /// </summary>
    private List<WingSystemSettingData> mGodEquipmentSettingData = new List<WingSystemSettingData>();
    private List<RollData> mGodRollSettingData = new List<RollData>();
    /// <summary>
    /// Skill entries keyed by the table's ID column (the slot), each list kept in row order.
    /// </summary>
    private Dictionary<int, List<SkillData>> mGodEquipmentSkillData = new Dictionary<int, List<SkillData>>();

    public GodEquipmentManager()
    {
        // Both the login end and the server exchange end re-run OnLoginEnd, so the cached level
        // and applied magic are rebuilt after either one.
        Messenger.AddListener("PlayerLoginEnd", OnLoginEnd);
        Messenger.AddListener("Key_ExchangeServerOver", OnLoginEnd);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<UInt32, byte>.AddListener("AddItem", OnAddItem);
        Messenger<UInt32, UInt16>.AddListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<UInt32>.AddListener("RemoveItem", OnRevomeItem);
        Messenger<KE_WardrobeType, UInt32>.AddListener("Key_WardrobeActive", OnWardrobeActive);
        Messenger<int>.AddListener("Key_WardrobeLevelChange", OnWardrobeLevelChange);
    }

    public bool HasRedTips
    {
        // Both flags are forced to false by NoticeRedTips while not logged in or while the system
        // is not opened.
        get { return CanUpgrade || CanActive; }
    } 

    public bool CanUpgrade{get;private set;}

    private bool CanActive { get; set; }

    #region data
    /// <summary>
    /// Appends to mGodRollSettingData without clearing it, so loading twice duplicates entries.
    /// </summary>
    public void LoadRollData(byte[] data)
    {
        List<CommonMaterialData> commonMaterialDataList = new List<CommonMaterialData>();
        TabFileEx  mTabFile = new TabFileEx(data);

        //Skip first two rows which are chinese name and description
        for (int i = 3; i <= mTabFile.rows; ++i)
        {
            RollData rollData = new RollData();
            rollData.Id = mTabFile.GetInteger(i, "ID");
            rollData.DisplayValue = mTabFile.GetInteger(i, "RollValue");

            string str = mTabFile.GetString(i, "Rewards");
            var strZone = str.Split(';');
            // The buffer is reused for every row. ToArray below takes a copy, so each RollData
            // keeps its own rewards array.
            commonMaterialDataList.Clear();
            for (int index = 0; index < strZone.Length; ++index)
            {
                var tmps = strZone[index].Split(',');
                // Segments with fewer than two fields, such as an empty piece after a trailing
                // ';', are skipped.
                if (tmps.Length > 1)
                {
                    commonMaterialDataList.Add(ItemSetting.ParseCommonMaterialData(tmps));
                }
            }
            rollData.Rewards = commonMaterialDataList.ToArray();

            mGodRollSettingData.Add(rollData);
        }
    }

    public void LoadGodEquipmentSkillData(byte[] data)
    {
        TabFileEx mTabFile = new TabFileEx(data);

        //Skip first two rows which are chinese name and description
        for (int i = 3; i <= mTabFile.rows; ++i)
        {
            SkillData skillData = new SkillData();
            int slot = mTabFile.GetInteger(i, "ID");
            skillData.SkillId = mTabFile.GetInteger(i, "SkillId");
            skillData.SkillLvl = mTabFile.GetInteger(i, "SkillLevel");
            skillData.UnlockLvl = mTabFile.GetInteger(i, "ReqUnLockLevel");
            skillData.BattlePoint = mTabFile.GetInteger(i, "BattlePoint");

            List<SkillData> listData = null;
            if (!mGodEquipmentSkillData.TryGetValue(slot, out listData))
            {
                listData = new List<SkillData>();
                mGodEquipmentSkillData[slot] = listData;
            }

            listData.Add(skillData);
        }
    }

    public void SetGodEquipmentSettingData(List<WingSystemSettingData> settingData)
    {
        mGodEquipmentSettingData = settingData;
    }

    public void SetGodEquipmentEnhantData(Dictionary<string, Dictionary<int, Dictionary<int, int>>> enhant)
    {
        mGodEquipmentEnhant = enhant;
    }

    /// <summary>
    /// Returns null when the level has no table entry. Each of the three values is scaled with
    /// integer math as value*(100+percent)/100, where percent is looked up per attribute by its
    /// name string. Example: 250 with percent 15 gives 250*115/100 = 287.
    /// </summary>
    public MagicAttrib[] GetMagic(int level)
    {
        WingSystemSettingData data = GetGodEquipmentData(level);
        if(data == null)
        {
            return null;
        }

        MagicAttrib[] magicAttribs = new MagicAttrib[data.magicAttrib.Length];
        for(int j = 0; j < data.magicAttrib.Length; ++j)
        {
            int percent = WingSystemSetting.Instance.GetEnhantMulPercent(mGodEquipmentEnhant, MagicDesc.GetStringFromId(data.magicAttrib[j].attribType));
            magicAttribs[j] = new MagicAttrib();
            magicAttribs[j].attribType = data.magicAttrib[j].attribType;
            magicAttribs[j].value = new int[3];
            magicAttribs[j].value[0] = data.magicAttrib[j].value[0] * (100 + percent) / 100;
            magicAttribs[j].value[1] = data.magicAttrib[j].value[1] * (100 + percent) / 100;
            magicAttribs[j].value[2] = data.magicAttrib[j].value[2] * (100 + percent) / 100;
        }

        return magicAttribs;
    }

    public List<RollData> GodRollSettingData
    {
        get { return mGodRollSettingData; }
    }

    /// <summary>
    /// An index inside the table returns that entry. A negative index returns a fresh empty
    /// WingSystemSettingData. An index at or past Count returns null.
    /// </summary>
    public WingSystemSettingData GetGodEquipmentData(int level)
    {
        WingSystemSettingData data = null;
        if (level >= 0 && level < mGodEquipmentSettingData.Count)
        {
            data = mGodEquipmentSettingData[level];
        }
        else if (level < 0)
        {
            data = new WingSystemSettingData();
        }

       return data;
    }

    /// <summary>
    /// Keeps the last entry whose UnlockLvl is at or below the current level and stops at the first
    /// entry above it. If none is unlocked, it returns the first entry. Example: unlock levels 1,
    /// 5, 10 at level 6 give the 5 entry, and at level 0 give the 1 entry. A missing slot logs an
    /// error and returns null.
    /// </summary>
    public SkillData GetCurSkillData(int slot)
    {
        SkillData data = null;
        List<SkillData> listData = null;
        if (mGodEquipmentSkillData.TryGetValue(slot,out listData))
        {
            int lvl = GetGodEquipmentLvl();
            for (int i = 0; i < listData.Count;++i )
            {
                if(listData[i].UnlockLvl > lvl)
                {
                    break;
                }
                data = listData[i];
            }
            if(data == null)
            {
                data = listData[0];
            }
        }

        if(data == null)
        {
            Debug.LogErrorFormat("Not exit skill slot:{0} in godrobotskill.txt", slot);
        }

        return data;
    }

    /// <summary>
    /// Returns the first entry still above the current level. Returns null when every entry is
    /// unlocked or the slot is missing.
    /// </summary>
    public SkillData GetNextSkillData(int slot)
    {
        SkillData data = null;
        List<SkillData> listData = null;
        if (mGodEquipmentSkillData.TryGetValue(slot, out listData))
        {
            int lvl = GetGodEquipmentLvl();
            for (int i = 0; i < listData.Count; ++i)
            {
                if (listData[i].UnlockLvl > lvl)
                {
                    data = listData[i];
                    break;
                }
            }
        }

        return data;
    }

    public int GetGodEquipmentLvl()
    {
        return Player.me.GetTaskValue(GodEquipmentManager.GroupId, GodEquipmentManager.GodEquipmentLvlTaskId);
    }

    public int GetGodEquipmentExp()
    {
        return Player.me.GetTaskValue(GodEquipmentManager.GroupId, GodEquipmentManager.GodEquipmentExpTaskId);
    }
    #endregion

    #region rpc
    public void C2SActiveValueRollStart()
    {
        Networking.RemoteProcedureCall.CallServerScript("GodRobotCmd", "ApplyGodRobotRoll");
    }

    /// <summary>
    /// Hands the server-selected roll id to listeners of "Key_GodEquipmentRollId".
    /// </summary>
    public void S2CActiveValueRollStart(int selId)
    {
        Messenger<int>.Broadcast("Key_GodEquipmentRollId", selId);
    }

    public void C2SActiveValueRollEnd()
    {
        Networking.RemoteProcedureCall.CallServerScript("GodRobotCmd", "ApplyGodRobotRollReward");
    }

    public void S2CActiveValueRollEnd()
    {
    }

    public void C2SActiveGodEquipment() { Networking.RemoteProcedureCall.CallServerScript("GodRobotCmd", "ApplyGodActivate"); }

    public void C2SGodEquipmentUpGrade(bool autoBuy)
    {
        // Unlike the other requests, the upgrade goes through a Lua table function, with autoBuy
        // passed through.
        LuaInterface.LuaScriptMgr.Instance.CallTableFunction("WAndGW", "GodRobotUpLevel", autoBuy);
    }

    /// <summary>
    /// The result is always broadcast, while red tips are refreshed only on success.
    /// </summary>
    public void S2CGodEquipmentUpGrade(int result)
    {
        Messenger<int>.Broadcast("Key_GodEquipmentUpgradeResult", result);
        if(result == (int)EC_LUAEQUIP_UPGRADE_RESULT.EC_LUAEQUIP_RESULT_SUCCESS)
        {
            NoticeRedTips();
        }
    }
    #endregion

    private void OnLoginEnd()
    {
        // Caches the level first, because UpdateGodEquipmentMagic later removes the bonus of this
        // cached level.
        mCurGodEquipmentLvl = GetGodEquipmentLvl();
        ApplyGodEquipmentMagic(mCurGodEquipmentLvl);
        NoticeRedTips();
    }

    private void OnAddItem(UInt32 id, byte way)
    {
        NoticeRedTips(id);
    }

    private void OnSyncItemCount(UInt32 id, UInt16 count)
    {
        NoticeRedTips(id);
    }

    /// <summary>
    /// No item id is passed, so CanUpgrade is recomputed whichever item was removed.
    /// </summary>
    private void OnRevomeItem(UInt32 id)
    {
        NoticeRedTips();
    }

    private void OnTaskValueChange(int nGroupId, int nTaskId)
    {
        // Reacts only to the level task, and only after login, so values synced during login are
        // handled by OnLoginEnd instead.
        if (GameClient.Instance.IsLoginEnd && nGroupId == GodEquipmentManager.GroupId && nTaskId == GodEquipmentLvlTaskId)
        {
            //刷新属性，计算战力
            UpdateGodEquipmentMagic(GetGodEquipmentLvl());

            // After the update, mCurGodEquipmentLvl is the new level, so index level-1 is the
            // entry just reached. If that entry carries wardrobe ids, the mask for the player's
            // faction (1-based id, 0-based array) is activated, equipped and shown.
            WingSystemSettingData data = GetGodEquipmentData(mCurGodEquipmentLvl - 1);
            if (data.wardrobeId != null)
            {
                UInt32 id = (UInt32)data.wardrobeId[Player.me.GetFactionId() - 1];
                Player.me.mWardrobe.ApplyActivation((int)KE_WardrobeType.emWARDROBE_MASK, id, 0, 0);
                Player.me.mWardrobe.ApplyEquip((int)KE_WardrobeType.emWARDROBE_MASK, id);
                UIManager.Instance.OpenUI("UIFastEquip", new UIFastEquipData(KE_WardrobeType.emWARDROBE_MASK, (int)id), "");
            }

            // Reaching level 1, meaning the first activation, opens the system panel.
            if (mCurGodEquipmentLvl == 1)
            {
                UIManager.Instance.OpenUI("UIGodEquipmentSystem", null, "");
            }

            NoticeRedTips();
        }
    }

    /// <summary>
    /// With itemId 0, CanUpgrade is recomputed unconditionally. With another id, it is recomputed
    /// only when that item is the current level's cost item, and otherwise keeps its old value. The
    /// cost uses the entry at the current level: GDPL must split into 4 parts, and the bag must
    /// hold at least Count.
    /// </summary>
    private void NoticeRedTips(UInt32 itemId = 0)
    {
        if (GameClient.Instance.IsLoginEnd &&OpenSystemManager.Instance.IsOpened("UIGodEquipmentSystem"))
        {
            if(itemId < UInt32.MaxValue)
            {
                WingSystemSettingData data = GetGodEquipmentData(GetGodEquipmentLvl());
                if(data != null)
                {
                    var vec = data.GDPL.Split(',');
                    if (vec.Length == 4)
                    {
                        ItemIndex itemIndex = UIHelper.Parse2ItemIndex(vec);
                        if (itemId > 0)
                        {
                            Item item = ItemManager.instance.GetItemByID(itemId);
                            if (item != null && item.index == itemIndex)
                            {
                                CanUpgrade = (ItemManager.instance.GetItemNumInBag(itemIndex) >= data.Count);
                            }
                        }
                        else
                        {
                            CanUpgrade = (ItemManager.instance.GetItemNumInBag(itemIndex) >= data.Count);
                        }
                    }
                }
            }
            
            // CanActive is re-evaluated only when CanUpgrade is false; otherwise it keeps its last
            // value.
            if (!CanUpgrade)
            {
                CanActive = WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_MASK);
            }
            Messenger.Broadcast("Key_GodEquipmentNoticeTips");
        }
        else
        {
            CanActive = false;
            CanUpgrade = false;
        }
    }

    private void OnWardrobeActive(KE_WardrobeType type, UInt32 id)
    {
        if (type == KE_WardrobeType.emWARDROBE_MASK)
        {
            CanActive = WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_MASK);
            Messenger.Broadcast("Key_GodEquipmentNoticeTips");
        }
    }

    /// <summary>
    /// A positive process removes the current level's magic, and anything else applies it again.
    /// </summary>
    private void OnWardrobeLevelChange(int process)
    {
        if (process > 0)
        {
            RemoveGodEquipmentMagic(GetGodEquipmentLvl());
        }
        else
        {
            ApplyGodEquipmentMagic(GetGodEquipmentLvl());
        }
    }

    /// <summary>
    /// A lower level is ignored and leaves the cached level unchanged. An equal level removes and
    /// re-applies the same level, picking up the current enhancement percent.
    /// </summary>
    private void UpdateGodEquipmentMagic(int level)
    {
        if (level >= mCurGodEquipmentLvl)
        {
            RemoveGodEquipmentMagic(mCurGodEquipmentLvl);
            ApplyGodEquipmentMagic(level);
            mCurGodEquipmentLvl = level;
        }
    }

    /// <summary>
    /// Recomputes the values through GetMagic, so it cancels an earlier apply exactly only while
    /// the enhancement table and level table are unchanged. Level 0 maps to index -1 and does
    /// nothing.
    /// </summary>
    private void RemoveGodEquipmentMagic(int level)
    {
        level--;
        if(level < 0)
        {
            return;
        }
        var magic = GetMagic(level);
        Npc npc = Player.me.GetNpc();
        if (npc != null && magic != null)
        {
            for (int i = 0; i < magic.Length; ++i)
            {
                npc.RemoveMagicAttrib(magic[i], false);
            }
        }
    }

    /// <summary>
    /// Level N applies table entry N-1, and level 0 returns without touching the Npc.
    /// </summary>
    private void ApplyGodEquipmentMagic(int level)
    {
        level--;
        if (level < 0)
        {
            return;
        }
        var magic = GetMagic(level);
        Npc npc = Player.me.GetNpc();
        if (npc != null && magic != null)
        {
            for (int i = 0; i < magic.Length; ++i)
            {
                npc.ApplyMagicAttrib(magic[i], false);
            }
        }
    }
}
