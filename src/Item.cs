using System;

/// <summary>
/// One item of the player or one shown from the item table: its id (0 for an item made from the
/// table only), its index and table row, its count, and what an equipment carries (enhance level,
/// base, enhance and random attributes, gems, rune, durability, battle point).
/// </summary>
public class Item
{
    /// <summary>
    /// Bytes of an item in a chat link (ChatManager.GetLinkLength).
    /// </summary>
    public const int LINK_DATA_LENGTH = 102;
    const int LINK_RAND_ATT_COUNT = 6;
    public const int RAND_ATT_BYTES = LINK_RAND_ATT_COUNT * 8;
    const int LINK_GEM_COUNT = 4;

    public uint id;
    public ItemIndex index;
    public ItemSetting.BASICPROP_BASEDATA info;
    public ushort count = 1;
    public bool bind;
    public byte byWay;
    public int enhance;
    // When it runs out (timeOutType 0), in seconds; 0 for never.
    public uint timeOut;
    public int timeOutType;
    public uint exchangeForbiddenTime;
    public int curDur;
    public int maxDur;
    public int battlePoint;
    public int baseBattlePoint;
    public bool IsTrak;
    public bool IsProSelBox;

    public MagicAttrib[] baseAtt = new MagicAttrib[0];
    public EnhanceMaSet[] enhanceAtt = new EnhanceMaSet[0];
    public RandomMaSet[] randMaAtt = new RandomMaSet[0];
    public EquipGemData[] gemData = new EquipGemData[0];
    public KEXTRA_SKILL[] tabExtraSkill;

    eRuneLevel mRuneLevel = eRuneLevel.None;

    public Item()
    {
    }

    /// <summary>
    /// Reads an item from the bytes of a chat link, as GetData wrote them. An index the item table
    /// does not know leaves info null.
    /// </summary>
    public Item(byte[] data, int offset)
    {
        int p = offset;
        id = BitConverter.ToUInt32(data, p); p += 4;
        index = ReadIndex(data, ref p);
        count = BitConverter.ToUInt16(data, p); p += 2;
        bind = data[p++] != 0;
        enhance = data[p++];
        mRuneLevel = (eRuneLevel)data[p++];
        int randCount = Math.Min((int)data[p++], LINK_RAND_ATT_COUNT);
        timeOut = BitConverter.ToUInt32(data, p); p += 4;
        curDur = BitConverter.ToUInt16(data, p); p += 2;
        maxDur = BitConverter.ToUInt16(data, p); p += 2;
        battlePoint = BitConverter.ToInt32(data, p); p += 4;
        randMaAtt = ReadRandAtts(data, ref p, randCount);
        // The row, its stars' growth and its slots with the link's gems, as the bag's item is read.
        VIEWITEMINFO view = new VIEWITEMINFO() { byGenre = (byte)index.nGenre, wDetail = (ushort)index.nDetailType, wParticular = (ushort)index.nParticular, byLevel = (byte)index.nLevel, byEnhance = (byte)enhance, aGems = new ItemIndex[LINK_GEM_COUNT] };
        for (int i = 0; i < LINK_GEM_COUNT; i++)
        {
            view.aGems[i] = ReadIndex(data, ref p);
        }
        Item row = CreateItem(view);
        if (row != null)
        {
            info = row.info;
            baseAtt = row.baseAtt;
            enhanceAtt = row.enhanceAtt;
            gemData = row.gemData;
            baseBattlePoint = row.baseBattlePoint;
        }
    }

    /// <summary>
    /// The first count of the RAND_ATT_SLOTS random attributes at p (each its type, level, active
    /// flag and value, 8 bytes), as a chat link and ITEM_SYNC carry them.
    /// </summary>
    static RandomMaSet[] ReadRandAtts(byte[] data, ref int p, int count)
    {
        RandomMaSet[] atts = new RandomMaSet[Math.Min(count, LINK_RAND_ATT_COUNT)];
        for (int i = 0; i < LINK_RAND_ATT_COUNT; i++)
        {
            MAGIC_ATTRIB type = (MAGIC_ATTRIB)BitConverter.ToUInt16(data, p);
            int lvl = data[p + 2];
            bool active = data[p + 3] != 0;
            int value = BitConverter.ToInt32(data, p + 4);
            p += 8;
            if (i < atts.Length)
            {
                atts[i] = new RandomMaSet() { bActive = active, bVisible = true, nLvl = lvl, sMagicAttrib = new MagicAttrib(type, value, 0, 0) };
            }
        }
        return atts;
    }

    /// <summary>
    /// The item of the table row of this index, with no id.
    /// </summary>
    public static Item CreateItem(ItemIndex index)
    {
        ItemSetting.BASICPROP_BASEDATA row = ItemSetting.Get<ItemSetting.BASICPROP_BASEDATA>(index);
        if (row == null)
            return null;
        Item item = new Item();
        item.index = index;
        item.info = row;
        // An item of a cooldown type (nCDType) times out as a cooldown.
        if (item.CurCDType > 0)
            item.timeOutType = (int)item_timeout_type.Time_CD;
        ItemSetting.BASICPROP_EQUIPMENT equip = row as ItemSetting.BASICPROP_EQUIPMENT;
        if (equip != null)
        {
            item.baseAtt = ToMagicAttribs(equip.aryBasic);
            MagicAttrib[] enh = ToMagicAttribs(equip.aryEnh);
            item.enhanceAtt = new EnhanceMaSet[enh.Length];
            for (int i = 0; i < enh.Length; i++)
            {
                // The n-th enhance attribute comes with the n-th enhance level.
                item.enhanceAtt[i] = new EnhanceMaSet() { nTimes = i + 1, sMagicAttrib = enh[i] };
            }
            // slotNum: nMin slots open, the rest up to nMax locked (opened with material).
            item.gemData = new EquipGemData[Math.Max(equip.slotNum.nMax, equip.slotNum.nMin)];
            for (int i = 0; i < item.gemData.Length; i++)
            {
                item.gemData[i] = new EquipGemData() { mGemSlotState = i < equip.slotNum.nMin ? EquipGemSlotState.Open : EquipGemSlotState.Lock };
            }
        }
        return item;
    }

    /// <summary>
    /// The attributes of a row with the lowest value of each range.
    /// </summary>
    static MagicAttrib[] ToMagicAttribs(ItemSetting.BPT_ATTR[] attrs)
    {
        if (attrs == null)
            return new MagicAttrib[0];
        MagicAttrib[] result = new MagicAttrib[attrs.Length];
        for (int i = 0; i < attrs.Length; i++)
        {
            result[i] = new MagicAttrib((MAGIC_ATTRIB)attrs[i].nAttrib, 0, 0, 0);
            for (int j = 0; attrs[i].aryRange != null && j < attrs[i].aryRange.Length && j < result[i].value.Length; j++)
            {
                result[i].value[j] = attrs[i].aryRange[j].nMin;
            }
        }
        return result;
    }

    /// <summary>
    /// The item of a view the server sent: the table row of its index, with the view's id,
    /// count, enhance level, random attributes and gems. Null when the table does not know the index.
    /// </summary>
    public static Item CreateItem(VIEWITEMINFO view)
    {
        ItemIndex idx = new ItemIndex() { nGenre = view.byGenre, nDetailType = view.wDetail, nParticular = view.wParticular, nLevel = view.byLevel };
        Item item = CreateItem(idx);
        if (item != null)
        {
            item.id = view.dwID;
            item.count = view.wCount;
            item.enhance = view.byEnhance;
            // Each star adds its growth (attribgrow.txt) to the base attributes.
            ItemSetting.BASICPROP_EQUIPMENT equip = item.info as ItemSetting.BASICPROP_EQUIPMENT;
            for (int i = 0; equip != null && i < item.baseAtt.Length && i < equip.aryBasic.Length; i++)
            {
                item.baseAtt[i].value[0] += ItemSetting.GetGrowthValue(equip.aryBasic[i].growID, item.enhance).nMin;
            }
            int p = 0;
            item.randMaAtt = ReadRandAtts(view.abyRandAtt, ref p, view.byRandAttCount);
            for (int i = 0; i < view.aGems.Length && i < item.gemData.Length; i++)
            {
                if (!view.aGems[i].IsEmpty())
                {
                    item.gemData[i] = new EquipGemData() { mGemSlotState = EquipGemSlotState.Open, mGem = CreateItem(view.aGems[i]) };
                }
            }
        }
        return item;
    }

    /// <summary>
    /// The bytes of this item in a chat link (LINK_DATA_LENGTH long); new Item(data, offset) reads
    /// them back.
    /// </summary>
    public byte[] GetData()
    {
        byte[] data = new byte[LINK_DATA_LENGTH];
        int p = 0;
        Write(data, ref p, BitConverter.GetBytes(id));
        WriteIndex(data, ref p, index);
        Write(data, ref p, BitConverter.GetBytes(count));
        data[p++] = (byte)(bind ? 1 : 0);
        data[p++] = (byte)enhance;
        data[p++] = (byte)mRuneLevel;
        int randCount = randMaAtt == null ? 0 : Math.Min(randMaAtt.Length, LINK_RAND_ATT_COUNT);
        data[p++] = (byte)randCount;
        Write(data, ref p, BitConverter.GetBytes(timeOut));
        Write(data, ref p, BitConverter.GetBytes((ushort)curDur));
        Write(data, ref p, BitConverter.GetBytes((ushort)maxDur));
        Write(data, ref p, BitConverter.GetBytes(battlePoint));
        for (int i = 0; i < LINK_RAND_ATT_COUNT; i++)
        {
            if (i < randCount && randMaAtt[i] != null)
            {
                MagicAttrib m = randMaAtt[i].sMagicAttrib;
                Write(data, ref p, BitConverter.GetBytes((ushort)m.attribType));
                data[p++] = (byte)randMaAtt[i].nLvl;
                data[p++] = (byte)(randMaAtt[i].bActive ? 1 : 0);
                Write(data, ref p, BitConverter.GetBytes(m.value != null && m.value.Length > 0 ? m.value[0] : 0));
            }
            else
            {
                p += 8;
            }
        }
        for (int i = 0; i < LINK_GEM_COUNT; i++)
        {
            Item gem = gemData != null && i < gemData.Length && gemData[i] != null ? gemData[i].mGem : null;
            WriteIndex(data, ref p, gem != null ? gem.index : default(ItemIndex));
        }
        return data;
    }

    static ItemIndex ReadIndex(byte[] data, ref int p)
    {
        ItemIndex idx = new ItemIndex();
        idx.nGenre = data[p];
        idx.nDetailType = BitConverter.ToUInt16(data, p + 1);
        idx.nParticular = BitConverter.ToUInt16(data, p + 3);
        idx.nLevel = data[p + 5];
        p += 6;
        return idx;
    }

    static void WriteIndex(byte[] data, ref int p, ItemIndex idx)
    {
        data[p] = (byte)idx.nGenre;
        BitConverter.GetBytes((ushort)idx.nDetailType).CopyTo(data, p + 1);
        BitConverter.GetBytes((ushort)idx.nParticular).CopyTo(data, p + 3);
        data[p + 5] = (byte)idx.nLevel;
        p += 6;
    }

    static void Write(byte[] data, ref int p, byte[] bytes)
    {
        bytes.CopyTo(data, p);
        p += bytes.Length;
    }

    public bool IsEquip
    {
        get { return info is ItemSetting.BASICPROP_EQUIPMENT; }
    }

    /// <summary>
    /// An item the player owns (it has an id), not one made from the table to be shown.
    /// </summary>
    public bool IsRealProp
    {
        get { return id > 0; }
    }

    public bool IsEquipBroken
    {
        get { return IsEquip && maxDur > 0 && curDur <= 0; }
    }

    public void SetDurability(int cur, int max)
    {
        curDur = cur;
        maxDur = max;
    }

    public eRuneLevel RuneLevel
    {
        get { return mRuneLevel; }
    }

    public void SetRuneLevel(uint level)
    {
        mRuneLevel = (eRuneLevel)level;
    }

    public bool HasAddedRune
    {
        get { return mRuneLevel > eRuneLevel.None; }
    }

    /// <summary>
    /// An equipment whose next rune level is in the rune table.
    /// </summary>
    public bool CanAddRune
    {
        get
        {
            return IsEquip && mRuneLevel + 1 < eRuneLevel.Count
                && Singleton<SuitManager>.Instance.GetRuneInfo(index.nDetailType, index.nLevel, mRuneLevel + 1) != null;
        }
    }

    public eEquipGroupType EquipGroupType
    {
        get { return Singleton<SuitManager>.Instance.GetGroupType(index.nDetailType); }
    }

    public bool HasEquipSkill
    {
        get
        {
            if (tabExtraSkill == null) return false;
            for (int i = 0; i < tabExtraSkill.Length; i++)
            {
                if (tabExtraSkill[i].nSkillID > 0) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// An equipment nothing was put into (no enhance level, rune or gem), so nothing is lost when
    /// it is broken down.
    /// </summary>
    public bool IsGarbageEquip
    {
        get
        {
            if (!IsEquip || enhance > 0 || HasAddedRune) return false;
            for (int i = 0; gemData != null && i < gemData.Length; i++)
            {
                if (gemData[i] != null && gemData[i].mGem != null) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// An equipment that can be developed (its row allows enhance levels).
    /// </summary>
    public bool CanBeAdvanced
    {
        get
        {
            ItemSetting.BASICPROP_EQUIPMENT equip = info as ItemSetting.BASICPROP_EQUIPMENT;
            return equip != null && equip.nEnhanceLimit > 0;
        }
    }

    public bool CanSellToNPC
    {
        get { return info != null && info.nPrice > 0; }
    }

    /// <summary>
    /// Shown with the valuable mark: an item of orange quality or above.
    /// </summary>
    public bool IsValuable
    {
        get { return info != null && info.mPropQuality >= PropQuality.Orange; }
    }

    /// <summary>
    /// A wrap: an item whose ext param 0 names a row of the wrap table (UIWrapItemTips shows it).
    /// </summary>
    public bool IsWrapItem
    {
        get { return !IsEquip && info != null && GetExtParam(0) > 0 && ItemSetting.GetWrapItemShowData(GetExtParam(0)) != null; }
    }

    /// <summary>
    /// An item that opens into others (a wrap or a box to choose from).
    /// </summary>
    public bool CanOpen
    {
        get { return IsWrapItem || IsProSelBox; }
    }

    public bool CanStack(Item other)
    {
        if (other == null || other == this || IsEquip || other.index != index || other.bind != bind || other.timeOut != timeOut)
            return false;
        ItemSetting.BASICPROP_OTHER prop = info as ItemSetting.BASICPROP_OTHER;
        return prop != null && prop.nStackMax > 1;
    }

    public int GetExtParam(int i)
    {
        if (info == null || info.aryExtParam == null || i < 0 || i >= info.aryExtParam.Length)
            return 0;
        return info.aryExtParam[i];
    }

    /// <summary>
    /// The cooldown type of a usable item, 0 for none.
    /// </summary>
    public int CurCDType
    {
        get
        {
            ItemSetting.BASICPROP_OTHER prop = info as ItemSetting.BASICPROP_OTHER;
            return prop != null ? prop.nCDType : 0;
        }
    }

    /// <summary>
    /// The cooldown of the item's type, in server frames.
    /// </summary>
    public int GetCDTime()
    {
        return ItemSetting.GetCDTime(CurCDType);
    }

    /// <summary>
    /// Seconds of cooldown left.
    /// </summary>
    public float CurCDTime
    {
        get { return PlayerItem.GetCDTypeTime(CurCDType); }
    }

    public float TotalCDTime
    {
        get { return GameUtils.ServerToUnityTime(GetCDTime()); }
    }

    /// <summary>
    /// A copy of the base attributes that can be changed without changing this item's.
    /// </summary>
    public MagicAttrib[] CopyBaseAtt()
    {
        MagicAttrib[] copy = new MagicAttrib[baseAtt.Length];
        for (int i = 0; i < baseAtt.Length; i++)
        {
            copy[i] = baseAtt[i];
            if (baseAtt[i].value != null)
                copy[i].value = (int[])baseAtt[i].value.Clone();
        }
        return copy;
    }

    /// <summary>
    /// An item made from the table carries no rolled attributes: its battle point is its base.
    /// </summary>
    public void SetBattlePoint()
    {
        battlePoint = baseBattlePoint;
    }

    /// <summary>
    /// The model resource of an equipment for a male (sex 1) or female player, 0 for an item that
    /// is no equipment or a name the resource table does not know.
    /// </summary>
    public int GetResourceID(int sex)
    {
        ItemSetting.BASICPROP_EQUIPMENT equip = info as ItemSetting.BASICPROP_EQUIPMENT;
        return equip == null ? 0 : ItemSetting.ResName2Id(sex == 1 ? equip.szResMale : equip.szResFemale);
    }
}
