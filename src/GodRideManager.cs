/*
 * Tracks the god-ride mount's level and its four ride-equipment slots, keeps the player's NPC
 * attributes in step with them, and computes the red-dot tip flags for the god-ride UI. Levels and
 * experience are not stored here: they are read as task values in group GroupId, and changes
 * arrive through the messenger listeners registered in the constructor. Login or server exchange
 * applies the current magic, task-value changes remove the old level's attributes and apply the
 * new ones, and item, task and wardrobe events re-run NoticeRedTips. The tab-file loaders must run
 * before lookups and attribute application can find any data.
 */
using System.Collections.Generic;
using UnityEngine;

public class GodRideManager : Singleton<GodRideManager>
{
    public const int GroupId = 2113;
    public const int GodRideLvlTaskId = 33;
    public const int GodRideExpTaskId = 34;

    private int mCurGodRideLvl = 0;
    /// <summary>
    /// Enhancement table passed to WingSystemSetting.GetEnhantMulPercent to get the percentage
    /// bonus applied to each god-ride attribute in GetMagic.
    /// </summary>
    private Dictionary<string, Dictionary<int, Dictionary<int, int>>> mGodRideEnhant = new Dictionary<string, Dictionary<int, Dictionary<int, int>>>();
    /// <summary>
    /// Indexed by level minus one: god-ride level L uses entry L-1, so level 0 has no attributes.
    /// </summary>
    private List<WingSystemSettingData> mGodRideSettingData = new List<WingSystemSettingData>();
    /// <summary>
    /// Skill rows grouped by the table's ID column, which callers pass as the slot; each list keeps
    /// file order, which GetCurSkillData and GetNextSkillData scan as ascending unlock levels.
    /// </summary>
    private Dictionary<int, List<SkillData>> mGodRideSkillData = new Dictionary<int, List<SkillData>>();

    /// <summary>
    /// Ride-equipment rows keyed by MakeKey(equip position, level).
    /// </summary>
    private Dictionary<int, RideEquipData> mRideEquipDatas = new Dictionary<int, RideEquipData>();
    /// <summary>
    /// Holds the four ride-equipment positions with their level and exp task ids and the level
    /// whose attributes are currently applied; only positions present here get tips or attribute
    /// updates.
    /// </summary>
    private Dictionary<KE_EQUIP_POSITION, RideEquipValueInfo> mRideEquipValueInfo = new Dictionary<KE_EQUIP_POSITION, RideEquipValueInfo>();

    public GodRideManager()
    {
        // The listeners are added once in the constructor and never removed, so they live as long
        // as the singleton; a server exchange re-runs the same login handling.
        Messenger.AddListener("PlayerLoginEnd", OnLoginEnd);

        Messenger.AddListener("Key_ExchangeServerOver", OnLoginEnd);

        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<uint>.AddListener("RemoveItem", OnRevomeItem);

        Messenger<KE_WardrobeType, uint>.AddListener("Key_WardrobeActive", OnWardrobeActive);
        Messenger<int>.AddListener("Key_WardrobeLevelChange", OnWardrobeLevelChange);

        mRideEquipValueInfo[KE_EQUIP_POSITION.EQUIPPOS_RIDE] = new RideEquipValueInfo()
        {
            LvlTaskId = 36,
            ExpTaskId = 40,
            CurLvl = 0,
        };

        mRideEquipValueInfo[KE_EQUIP_POSITION.EQUIPPOS_HORSE_FOOT] = new RideEquipValueInfo()
        {
            LvlTaskId = 37,
            ExpTaskId = 41,
            CurLvl = 0,
        };

        mRideEquipValueInfo[KE_EQUIP_POSITION.EQUIPPOS_HOOSE_HEAD] = new RideEquipValueInfo()
        {
            LvlTaskId = 38,
            ExpTaskId = 42,
            CurLvl = 0,
        };

        mRideEquipValueInfo[KE_EQUIP_POSITION.EQUIPPOS_HORSE_BODY] = new RideEquipValueInfo()
        {
            LvlTaskId = 39,
            ExpTaskId = 43,
            CurLvl = 0,
        };
    }

    public bool HasRedTips
    {
        get
        {
            // Combines mount upgrade, wardrobe activation, beast-soul and ride-equipment tips;
            // CanUpgrade and CanActive are cached values refreshed by NoticeRedTips, the other two
            // are computed on each read.
            return CanUpgrade || CanActive || GhostRedPointState() || RideEquipHasTips();
        }
    }

    public bool GhostRedPointState()
    {
        // True as soon as any beast soul has at least one of its cost item in the bag and its
        // level, read from its task value, is below its maximum.
        Dictionary<int, GhostSoulManager.GhostSoulInfo> lst = GhostSoulManager.Instance.GetGhostSoulByType(GhostSoulManager.eGhostSoulType.eBeastSoul);
        foreach (var v in lst)
        {
            int have = ItemManager.instance.GetItemNumInBag(v.Value.mCostItem);
            int lvl = Player.me.GetTaskValue(GhostSoulManager.GhostSoulTaskGroup, v.Value.nId);
            if (have >= 1 && lvl < v.Value.maxLevel)
                return true;
        }
        return false;
    }

    public bool CanUpgrade { get; private set; }
    private bool CanActive { get; set; }

    public void LoadGodRideSkillData(byte[] data)
    {
        TabFileEx tabFileEx = new TabFileEx(data);
        // Data rows start at row 3 and the bound is inclusive.
        for (int i = 3; i <= tabFileEx.rows; ++i)
        {
            SkillData skillInfo = new SkillData();
            int id = tabFileEx.GetInteger(i, "ID");
            skillInfo.SkillId = tabFileEx.GetInteger(i, "SkillId");
            skillInfo.SkillLvl = tabFileEx.GetInteger(i, "SkillLevel");
            skillInfo.UnlockLvl = tabFileEx.GetInteger(i, "ReqUnLockLevel");
            skillInfo.BattlePoint = tabFileEx.GetInteger(i, "BattlePoint");

            List<SkillData> lstSkillData = null;
            if (!mGodRideSkillData.TryGetValue(id, out lstSkillData))
            {
                lstSkillData = new List<SkillData>();
                mGodRideSkillData[id] = lstSkillData;
            }
            lstSkillData.Add(skillInfo);
        }
    }

    public void SetGodRideSettingData(List<WingSystemSettingData> settingData)
    {
        mGodRideSettingData = settingData;
    }
    public void SetGodRideEnhantData(Dictionary<string, Dictionary<int, Dictionary<int, int>>> enhant)
    {
        mGodRideEnhant = enhant;
    }

    public MagicAttrib[] GetMagic(int level)
    {
        var settingData = GetGodRideData(level);
        if (settingData == null)
            return null;
        MagicAttrib[] magicAttribs = new MagicAttrib[settingData.magicAttrib.Length];
        for (int i = 0; i < settingData.magicAttrib.Length; ++i)
        {
            // The percentage is looked up by the attribute's string name and added to 100, e.g. a
            // base value of 200 with per 15 gives 200 * 115 / 100 = 230; integer division
            // truncates.
            int per = WingSystemSetting.Instance.GetEnhantMulPercent(mGodRideEnhant, MagicDesc.GetStringFromId(settingData.magicAttrib[i].attribType));
            magicAttribs[i] = new MagicAttrib();
            magicAttribs[i].attribType = settingData.magicAttrib[i].attribType;
            magicAttribs[i].value = new int[3];
            magicAttribs[i].value[0] = settingData.magicAttrib[i].value[0] * (100 + per) / 100;
            magicAttribs[i].value[1] = settingData.magicAttrib[i].value[1] * (100 + per) / 100;
            magicAttribs[i].value[2] = settingData.magicAttrib[i].value[2] * (100 + per) / 100;
        }
        return magicAttribs;
    }

    /// <summary>
    /// Negative levels return an empty settings object, levels from 0 to Count-1 return that row,
    /// and levels at or past Count return null.
    /// </summary>
    public WingSystemSettingData GetGodRideData(int level)
    {
        WingSystemSettingData settingData = null;          
        if (level >= 0 && level < mGodRideSettingData.Count)
        {
            settingData = mGodRideSettingData[level];            
        }
        else if (level < 0)
        {
            settingData = new WingSystemSettingData();       
        }
        return settingData;
    }

    public SkillData GetCurSkillData(int slot)
    {
        SkillData skillInfo = null;
        List<SkillData> skills = null;
        // Slots missing from the skill table fall through to the error log and a null result.
        if (mGodRideSkillData.TryGetValue(slot, out skills))
        {
            int level = GetGodRideLvl();
            // Keeps the last skill whose unlock level is at or below the mount level, e.g. unlock
            // levels 0, 5, 10 at level 7 give the second entry; if none is unlocked yet the first
            // entry is shown.
            for (int i = 0; i < skills.Count; ++i)
            {
                if (skills[i].UnlockLvl > level)
                    break;
                skillInfo = skills[i];
            }
            if (skillInfo == null)
                skillInfo = skills[0];
        }
        if (skillInfo == null)
            Debug.LogErrorFormat("Not exit skill slot:{0} in godrobotskill.txt", slot);
        return skillInfo;
    }

    public SkillData GetNextSkillData(int slot)
    {
        SkillData skillInfo = null;
        List<SkillData> skills = null;
        if (mGodRideSkillData.TryGetValue(slot, out skills))
        {
            int level = GetGodRideLvl();
            // Returns the first skill still above the current level, e.g. unlock levels 0, 5, 10
            // at level 7 give the third; null once every entry is unlocked.
            for (int i = 0; i < skills.Count; ++i)
            {
                if (skills[i].UnlockLvl > level)
                {
                    skillInfo = skills[i];
                    break;
                }
            }
        }
        return skillInfo;
    }

    public int GetGodRideLvl()
    {
        return Player.me.GetTaskValue(GroupId, GodRideLvlTaskId);            
    }

    public int GetGodRideExp()
    {
        return Player.me.GetTaskValue(GroupId, GodRideExpTaskId);
    }

    public class SkillData
    {
        public int SkillId;
        public int SkillLvl;
        public int UnlockLvl;
        public int BattlePoint;
    }

    public void C2SGodRideUpGrade(bool autoBuy)
    {
        // The upgrade request goes through the Lua table function; the reply arrives in
        // S2CGodRideUpGrade.
        LuaScriptMgr.Instance.CallTableFunction("WAndGW", "GodRideUpLevel", autoBuy);
    }

    public void S2CGodRideUpGrade(int result)
    {
        Messenger<int>.Broadcast("Key_GodRideUpgradeResult", result);
        // A result of 1 re-checks the tips, since an upgrade can consume the cost items.
        if (result == 1)
            NoticeRedTips();
    }

   

    private void OnLoginEnd()
    {
        // Caches the level whose attributes are now on the NPC; UpdateGodRideMagic later removes
        // exactly this level's attributes.
        mCurGodRideLvl = GetGodRideLvl();
        ApplyGodRideMagic(mCurGodRideLvl);

        using (var e = mRideEquipValueInfo.GetEnumerator())
        {
            while(e.MoveNext())
            {
                // Reads each equipment slot's level from its task value and applies that level's
                // attributes, recording it as CurLvl for later removal.
                e.Current.Value.CurLvl = GetRideEquipLvl(e.Current.Key);
                ApplyRideEquipMagic(e.Current.Key, e.Current.Value.CurLvl);
            }
        }
        
        NoticeRedTips();
    }

    private void OnAddItem(uint id, byte way)
    {
        NoticeRedTips(id);
    }

    private void OnSyncItemCount(uint id, ushort count)
    {
        NoticeRedTips(id);
    }

    private void OnRevomeItem(uint id)
    {
        NoticeRedTips();
    }

    private void OnTaskValueChange(int nGroupId, int nTaskId)
    {
        // Task changes before login completes are ignored, since OnLoginEnd applies everything
        // from scratch.
        if (GameClient.Instance.IsLoginEnd == false)
            return;

        if (nGroupId != GroupId)
            return;

        if (nTaskId == GodRideLvlTaskId)
        {
            // After this call mCurGodRideLvl holds the new level, so the lookup below reads the
            // settings row of the level just reached.
            UpdateGodRideMagic(GetGodRideLvl());
            var info = GetGodRideData(mCurGodRideLvl - 1);
            if(info.wardrobeId != null)
            {
                // The wardrobe id array is indexed by faction id minus one, so faction 1 takes
                // element 0; the appearance is activated and the quick-equip window offered.
                uint wardrobeId = (uint)info.wardrobeId[Player.me.GetFactionId() - 1];
                Player.me.mWardrobe.ApplyActivation(2, wardrobeId);
                UIManager.Instance.OpenUI(UIDefine.UIFastEquip, new UIFastEquipData(KE_WardrobeType.emWARDROBE_HORSE, (int)wardrobeId));
            }
            // Reaching level 1 opens the god-ride system window.
            if(mCurGodRideLvl == 1)
            {
                UIManager.Instance.OpenUI(UIDefine.UIGodRideSystem);
            }
            NoticeRedTips();
        }
        else
        {
            using (var e = mRideEquipValueInfo.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    // Any other task id in the group is matched against each slot's level and exp
                    // task; only the first match is handled and the loop returns after it.
                    if (e.Current.Value.LvlTaskId == nTaskId || e.Current.Value.ExpTaskId == nTaskId)
                    {
                        UpdateRideEquipMagic(e.Current.Key, GetRideEquipLvl(e.Current.Key));
                        NoticeRedTips();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// An itemId of 0 re-checks the upgrade flag unconditionally; a nonzero id re-checks it only
    /// when that item has the same index as the current level's cost item, so unrelated items leave
    /// CanUpgrade unchanged.
    /// </summary>
    private void NoticeRedTips(uint itemId = 0)
    {
        if (GameClient.Instance.IsLoginEnd && OpenSystemManager.Instance.IsOpened(UIDefine.UIGodRideSystem))
        {
            if (itemId < uint.MaxValue)
            {
                var info = GetGodRideData(GetGodRideLvl());
                if (info != null)
                {
                    // The cost item is a comma-separated string that must split into exactly four
                    // parts to be parsed into an item index; otherwise CanUpgrade keeps its old
                    // value.
                    var gdpl = info.GDPL.Split(',');
                    if (gdpl.Length == 4)
                    {
                        var itemIdx = UIHelper.Parse2ItemIndex(gdpl);
                        if (itemId > 0)
                        {
                            var item = ItemManager.instance.GetItemByID(itemId);
                            if (item != null && item.index == itemIdx)
                                CanUpgrade = ItemManager.instance.GetItemNumInBag(itemIdx) >= info.Count;
                        }
                        else
                        {
                            CanUpgrade = ItemManager.instance.GetItemNumInBag(itemIdx) >= info.Count;
                        }
                    }
                }
            }

            // CanActive is only recomputed while no upgrade is possible; when CanUpgrade is true
            // it keeps its last value.
            if(!CanUpgrade)
                CanActive = WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_HORSE);

            Messenger.Broadcast("Key_GodRideNoticeTips");
        }
        else
        {
            // Before login completes, or while the system is not opened, both flags are cleared
            // and no broadcast is sent.
            CanActive = false;
            CanUpgrade = false;
        }
    }

    private void OnWardrobeActive(KE_WardrobeType type, uint id)
    {
        if(type == KE_WardrobeType.emWARDROBE_HORSE)
        {
            CanActive = WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_HORSE);
            Messenger.Broadcast("Key_GodRideNoticeTips");
        }
    }

    private void OnWardrobeLevelChange(int process)
    {
        // A positive process removes the current level's god-ride attributes and any other value
        // re-applies them; the level is read fresh from the task value each time.
        if(process > 0)
        {
            RemoveGodRideMagic(GetGodRideLvl());
        }
        else
        {
            ApplyGodRideMagic(GetGodRideLvl());
        }
    }

    /// <summary>
    /// MagicLogic
    /// </summary>
    private void UpdateGodRideMagic(int level)
    {
        // Moves only upward or stays equal: a lower level leaves the applied attributes and
        // mCurGodRideLvl unchanged. The old level must be removed before the new one is applied so
        // the same attributes are not stacked twice.
        if (level >= mCurGodRideLvl)
        {
            RemoveGodRideMagic(mCurGodRideLvl);
            ApplyGodRideMagic(level);
            mCurGodRideLvl = level;
        }
    }

    private void RemoveGodRideMagic(int level)
    {
        // Level L maps to settings row L-1, and level 0 has no attributes to remove.
        level -= 1;
        if (level < 0)
            return;

        MagicAttrib[] magicAttrib = GetMagic(level);
        Npc playerNpc = Player.me.GetNpc();
        if (playerNpc != null && magicAttrib != null)
        {
            for (int i = 0; i < magicAttrib.Length; ++i)
            {
                playerNpc.RemoveMagicAttrib(magicAttrib[i], false);
            }
        }
    }

    private void ApplyGodRideMagic(int level)
    {
        // Same mapping as RemoveGodRideMagic: level L applies settings row L-1, and level 0
        // applies nothing.
        level -= 1;
        if (level < 0)
            return;

        MagicAttrib[] magicAttrib = GetMagic(level);
        Npc playerNpc = Player.me.GetNpc();
        if (playerNpc != null && magicAttrib != null)
        {
            for (int i = 0; i < magicAttrib.Length; ++i)
            {
                playerNpc.ApplyMagicAttrib(magicAttrib[i], false);
            }
        }
    }

    private class RideEquipValueInfo
    {
        public int LvlTaskId;
        public int ExpTaskId;

        public int CurLvl;
    }

    public class RideEquipData
    {
        public int Level;
        public int Exp;
        public MagicAttrib[] Attribs;
        public int BattlePoint;
        public int NeedRideLevel;
    }
    
    /// <summary>
    /// Converts an item detail type to its equipment position first; unknown positions give task id
    /// 0.
    /// </summary>
    public int GetRideEquipLvlTaskId(int detailType)
    {
        return GetRideEquipLvlTaskId((KE_EQUIP_POSITION)ItemManager.GetEquipPos(detailType));
    }

    public int GetRideEquipLvlTaskId(KE_EQUIP_POSITION equipPos)
    {
        RideEquipValueInfo info = null;
        if (mRideEquipValueInfo.TryGetValue(equipPos, out info))
            return info.LvlTaskId;
        return 0;
    }

    public int GetRideEquipExpTaskId(int detailType)
    {
        return GetRideEquipExpTaskId((KE_EQUIP_POSITION)ItemManager.GetEquipPos(detailType));
    }

    public int GetRideEquipExpTaskId(KE_EQUIP_POSITION equipPos)
    {
        RideEquipValueInfo info = null;
        if (mRideEquipValueInfo.TryGetValue(equipPos, out info))
            return info.ExpTaskId;
        return 0;
    }

    public int GetRideEquipLvl(int detailType)
    {
        return Player.me.GetTaskValue(GroupId, GetRideEquipLvlTaskId(detailType));
    }

    public int GetRideEquipLvl(KE_EQUIP_POSITION equipPos)
    {
        return Player.me.GetTaskValue(GroupId, GetRideEquipLvlTaskId(equipPos));
    }

    public int GetRideEquipExp(int detailType)
    {
        return Player.me.GetTaskValue(GroupId, GetRideEquipExpTaskId(detailType));
    }

    public int GetRideEquipExp(KE_EQUIP_POSITION equipPos)
    {
        return Player.me.GetTaskValue(GroupId, GetRideEquipExpTaskId(equipPos));
    }

    public bool RideEquipHasTips()
    {
        if (OpenSystemManager.Instance.IsOpened(eFunctionType.WingGodEquipGod))
        {
            using (var e = mRideEquipValueInfo.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    if (RideEquipHasTips(e.Current.Key))
                        return true;
                }
            }
        }
        return false;
    }

    public bool RideEquipHasTips(KE_EQUIP_POSITION equipPos)
    {           
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        uint itemId = room.GetCell((int)equipPos, 0);

        // Positions outside the four ride slots map to detail type 0 and never show a tip.
        int detailType = GetDetailType(equipPos);
        if (detailType > 0)
        {
            var equips = GetSameTypeEquip(detailType, true);
            Item equipItem = ItemManager.instance.GetItemByID(itemId);
            // With the slot empty, any usable same-type equipment in the bag is enough for a tip.
            if (equipItem == null)
                return equips.Count > 0;
            int totoalVal = 0;
            for(int i = 0; i < equips.Count; ++i)
            {
                // A usable bag equip with a higher battle point than the equipped one triggers the
                // tip at once, before the upgrade check.
                if (equips[i].battlePoint > equipItem.battlePoint)
                    return true;
                totoalVal += GetRecycleValue(equips[i]);
            }
            int godRideLvl = this.GetGodRideLvl();
            // The upgrade check needs a table row for the next level whose required ride level is
            // at or below the mount level; needExp is that row's Exp minus the current exp, e.g.
            // 100 - 60 = 40, so a total of 45 from the bag items shows the tip.
            int nextRideEquipLvl = GetRideEquipLvl(equipPos) + 1;
            var rideEquipData = GetRideEquipData(equipPos, nextRideEquipLvl);
            if (rideEquipData != null && rideEquipData.NeedRideLevel <= godRideLvl)
            {
                int expVal = GetRideEquipExp(equipPos);
                int needExp = rideEquipData.Exp - expVal;
                return (totoalVal >= needExp);
            }
        }
        return false;
    }

    /// <summary>
    /// Same upgrade test as RideEquipHasTips, but it requires an equipped item and does not compare
    /// battle points.
    /// </summary>
    public bool RideEquipCanUpgrade(KE_EQUIP_POSITION equipPos)
    {
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        uint itemId = room.GetCell((int)equipPos, 0);

        int detailType = GetDetailType(equipPos);
        if(detailType > 0)
        {
            var equips = GetSameTypeEquip(detailType, true);
            Item equipItem = ItemManager.instance.GetItemByID(itemId);
            if(equipItem != null)
            {
                int totoalVal = 0;
                for (int i = 0; i < equips.Count; ++i)
                {
                    totoalVal += GetRecycleValue(equips[i]);
                }
                int godRideLvl = this.GetGodRideLvl();
                int nextRideEquipLvl = GetRideEquipLvl(equipPos) + 1;
                var rideEquipData = GetRideEquipData(equipPos, nextRideEquipLvl);
                if (rideEquipData != null && rideEquipData.NeedRideLevel <= godRideLvl)
                {
                    int expVal = GetRideEquipExp(equipPos);
                    int needExp = rideEquipData.Exp - expVal;
                    return (totoalVal >= needExp);
                }
            }
        }
        return false;
    }

    public List<Item> GetSameTypeEquip(int detailType, bool filterCanUseEquip = false)
    {
        List<Item> lst = new List<Item>();
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
        // Scans every cell of the main bag grid; cells holding 0 are empty.
        for (int i = 0; i < room.width; ++i)
        {
            for (int j = 0; j < room.height; ++j)
            {
                var itemId = room.GetCell(i, j);
                if (itemId > 0)
                {
                    Item item = ItemManager.instance.GetItemByID(itemId);
                    if (item != null && item.IsEquip && item.index.nDetailType == detailType)
                    {
                        var setting = item.info as ItemSetting.BASICPROP_EQUIPMENT;
                        // With the filter on, only equipment whose requirements the player meets
                        // is kept.
                        if (!filterCanUseEquip || ItemManager.IsMatchReq(setting.aryReq))
                        {
                            lst.Add(item);
                        }
                    }
                }                    
            }
        }
        return lst;
    }

    public bool IsBetterEquip(Item equip)
    {
        var equipSetting = equip.info as ItemSetting.BASICPROP_EQUIPMENT;
        // Equipment whose requirements the player fails is never better; an empty slot makes any
        // usable piece better.
        if(ItemManager.IsMatchReq(equipSetting.aryReq))
        {
            ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
            int pos = ItemManager.GetEquipPos(equip.index.nDetailType);
            var itemId = room.GetCell(pos, 0);
            if(itemId > 0)
            {
                Item item = ItemManager.instance.GetItemByID(itemId);
                // Compares the equipped item's battlePoint with the candidate's baseBattlePoint.
                if (item == null || item.battlePoint < equip.baseBattlePoint)
                    return true;
            }
            else
            {
                return true;
            }            
        }
        return false;
    }

    /// <summary>
    /// Maps the four ride positions to their equipment detail types; any other position returns 0.
    /// </summary>
    public int GetDetailType(KE_EQUIP_POSITION equipPos)
    {
        int detailType = 0;
        switch (equipPos)
        {
            case KE_EQUIP_POSITION.EQUIPPOS_HORSE_BODY:
                detailType = (int)EQUIP_TYPE.DETAIL_EQUIP_HORSE_BODY;
                break;
            case KE_EQUIP_POSITION.EQUIPPOS_HORSE_FOOT:
                detailType = (int)EQUIP_TYPE.DETAIL_EQUIP_HORSE_FOOT;
                break;
            case KE_EQUIP_POSITION.EQUIPPOS_HOOSE_HEAD:
                detailType = (int)EQUIP_TYPE.DETAIL_EQUIP_HORSE_TOU;
                break;
            case KE_EQUIP_POSITION.EQUIPPOS_RIDE:
                detailType = (int)EQUIP_TYPE.DETAIL_EQUIP_QI;
                break;
        }
        return detailType;
    }

    public void LoadRideEquipTable(byte[] data)
    {
        TabFileEx tabfile = new TabFileEx(data);
        for(int i = 3;i <= tabfile.rows;++i)
        {
            int pos = tabfile.GetInteger(i, "EquipPos");
            int level = tabfile.GetInteger(i, "Level");

            RideEquipData equipData = new RideEquipData();
            equipData.Level = level;
            equipData.Exp = tabfile.GetInteger(i, "Exp");
            List<MagicAttrib> lstAttrib = new List<MagicAttrib>();
            // Reads up to four attributes per row and stops at the first empty name column, each
            // with three values from MagicNValue1 to MagicNValue3.
            for (int j = 1; j <= 4; ++j)
            {
                var magicName = tabfile.GetString(i, string.Format("Magic{0}Name", j));
                if (string.IsNullOrEmpty(magicName))
                    break;
                MagicAttrib magicAttrib = new MagicAttrib();
                magicAttrib.attribType = MagicDesc.GetIdFormString(magicName);
                magicAttrib.value = new int[3];
                for(int k = 0;k < 3;++k)
                {
                    magicAttrib.value[k] = tabfile.GetInteger(i, string.Format("Magic{0}Value{1}", j, k + 1));
                }
                lstAttrib.Add(magicAttrib);
            }
            equipData.Attribs = lstAttrib.ToArray();
            equipData.BattlePoint = tabfile.GetInteger(i, "BattlePoint");
            equipData.NeedRideLevel = tabfile.GetInteger(i, "ReqRideStarLevel");
            int key = MakeKey(pos, level);
            mRideEquipDatas[key] = equipData;
        }

    }

    /// <summary>
    /// The position goes in the high bits and the level in the low 24 bits, e.g. position 3, level
    /// 5 gives 3 * 16777216 + 5 = 50331653; levels must stay below 2^24 for keys to stay distinct.
    /// </summary>
    private int MakeKey(int pos, int level)
    {
        return (pos << 24 | level);
    }

    public RideEquipData GetRideEquipData(KE_EQUIP_POSITION equipPos, int level)
    {
        int key = MakeKey((int)equipPos, level);
        RideEquipData data = null;
        // Returns null when no row exists for that position and level, e.g. one past the top
        // level.
        this.mRideEquipDatas.TryGetValue(key, out data);
        return data;
    }

    public int GetRecycleValue(Item item)
    {
        var equipSetting = item.info as ItemSetting.BASICPROP_EQUIPMENT;
        if(equipSetting != null && equipSetting.StuffMaterial != null)
        {
            return equipSetting.StuffMaterial.Value.itemIndex.nDetailType;
        }
        return 0;
    }

    private void UpdateRideEquipMagic(KE_EQUIP_POSITION equipPos, int level)
    {
        RideEquipValueInfo value = null;
        // Only an increase is applied: the previous level's attributes come off before CurLvl is
        // updated and the new level's go on, so the removal uses the old level's row.
        if (mRideEquipValueInfo.TryGetValue(equipPos, out value) && level > value.CurLvl)
        {
            RemoveRideEquipMagic(equipPos, value.CurLvl);
            value.CurLvl = level;
            ApplyRideEquipMagic(equipPos, value.CurLvl);
        }
    }

    private void ApplyRideEquipMagic(KE_EQUIP_POSITION equipPos, int level)
    {
        // A level with no table row applies nothing.
        var equipData = GetRideEquipData(equipPos, level);
        Npc playerNpc = Player.me.GetNpc();
        if (equipData != null && playerNpc != null)
        {
            for (int i = 0; i < equipData.Attribs.Length; ++i)
            {
                playerNpc.ApplyMagicAttrib(equipData.Attribs[i], false);
            }
        }
    }

    private void RemoveRideEquipMagic(KE_EQUIP_POSITION equipPos, int level)
    {
        // A level with no table row removes nothing.
        var equipData = GetRideEquipData(equipPos, level);
        Npc playerNpc = Player.me.GetNpc();
        if (equipData != null && playerNpc != null)
        {
            for (int i = 0; i < equipData.Attribs.Length; ++i)
            {
                playerNpc.RemoveMagicAttrib(equipData.Attribs[i], false);
            }
        }
    }

}
