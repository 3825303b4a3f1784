using System.Collections.Generic;

/// <summary>
/// What UIEquipDevelop opens on (the function tab and the worn slot to select), and the checks
/// behind the equipment development hints: whether a worn piece can be raised a star, refined,
/// set with gems or given a rune with what the bag holds.
/// </summary>
public class UIEquipDevelopData : UIData
{
    /// <summary>
    /// Worn equipment lies in the first 10 cells of the equip room, from HEAD on.
    /// </summary>
    const int EQUIP_SLOT_COUNT = 10;

    public eFunctionType mWhichOpen;
    public KE_EQUIP_POSITION mEquipPos;
    /// <summary>
    /// The bag equipment the inherit page opens with as its source (0 for none); used once.
    /// </summary>
    public uint mMaterialId;

    /// <summary>Without a slot, the window opens on the current job's default one.</summary>
    public UIEquipDevelopData(eFunctionType open, KE_EQUIP_POSITION pos = KE_EQUIP_POSITION.equip_pos_cur_job)
    {
        mWhichOpen = open;
        mEquipPos = pos;
    }

    /// <summary>
    /// The ids of the worn equipment, in slot order.
    /// </summary>
    public static List<uint> GetCurEquipment()
    {
        List<uint> ids = new List<uint>();
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        for (KE_EQUIPEX_POSITION i = KE_EQUIPEX_POSITION.HEAD; (int)i < EQUIP_SLOT_COUNT; ++i)
        {
            uint id = room.GetCell((int)i);
            if (id > 0 && ItemManager.instance.GetItemByID(id) != null)
                ids.Add(id);
        }
        return ids;
    }

    static List<Item> GetBagItems()
    {
        List<Item> items = new List<Item>();
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
        for (int i = 0; i < room.width; ++i)
        {
            for (int j = 0; j < room.height; ++j)
            {
                uint id = room.GetCell(i, j);
                Item item = id > 0 ? ItemManager.instance.GetItemByID(id) : null;
                if (item != null)
                    items.Add(item);
            }
        }
        return items;
    }

    static bool HasAll(IEnumerable<CommonMaterialData> costs)
    {
        if (costs == null)
            return false;
        bool any = false;
        foreach (CommonMaterialData cost in costs)
        {
            any = true;
            if (!ItemManager.HasEnoughNum(cost))
                return false;
        }
        return any;
    }

    /// <summary>
    /// Whether the bag holds what raising this worn piece one star costs.
    /// </summary>
    public static bool checkEnhanceMaterials(uint id)
    {
        Item item = ItemManager.instance.GetItemByID(id);
        if (item == null)
            return false;
        ItemSetting.EquipStarInfo info = ItemSetting.GetEquipStarInfo(item.index.nDetailType, item.enhance + 1);
        if (info == null)
            return false;
        return HasAll(info.mMaterials) && ItemManager.HasEnoughNum(eRewardType.REWARD_Type_Yinbi, info.mNeedBindMoneyNum);
    }

    public static bool CanUpStar()
    {
        foreach (uint id in GetCurEquipment())
        {
            Item item = ItemManager.instance.GetItemByID(id);
            ItemSetting.BASICPROP_EQUIPMENT equip = item.info as ItemSetting.BASICPROP_EQUIPMENT;
            if (equip != null && item.enhance < equip.nEnhanceLimit && checkEnhanceMaterials(id))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Whether item has a random attribute that equipped lacks, or holds at a lower level, so
    /// refining would carry it over.
    /// </summary>
    public static bool HasRefinementAtt(Item equipped, Item item)
    {
        if (equipped == null || item == null || item == equipped || item.randMaAtt == null)
            return false;
        for (int i = 0; i < item.randMaAtt.Length; i++)
        {
            RandomMaSet att = item.randMaAtt[i];
            if (att == null)
                continue;
            bool better = true;
            for (int j = 0; equipped.randMaAtt != null && j < equipped.randMaAtt.Length; j++)
            {
                RandomMaSet own = equipped.randMaAtt[j];
                if (own != null && own.sMagicAttrib.attribType == att.sMagicAttrib.attribType && own.nLvl >= att.nLvl)
                {
                    better = false;
                    break;
                }
            }
            if (better)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Whether an equipment in the bag for the slot of a worn piece could hand an attribute on to it.
    /// </summary>
    public static bool CanRefinement()
    {
        List<Item> bag = GetBagItems();
        foreach (uint id in GetCurEquipment())
        {
            Item equipped = ItemManager.instance.GetItemByID(id);
            int pos = ItemManager.GetEquipPos(equipped.index.nDetailType);
            for (int i = 0; i < bag.Count; i++)
            {
                if (bag[i].IsEquip && ItemManager.GetEquipPos(bag[i].index.nDetailType) == pos && HasRefinementAtt(equipped, bag[i]))
                    return true;
            }
        }
        return false;
    }

    static bool GemFits(Item equip, Item gem)
    {
        ItemSetting.BASICPROP_GEM info = gem.info as ItemSetting.BASICPROP_GEM;
        if (info == null)
            return false;
        if (info.arySlotEquipPos != null && info.arySlotEquipPos.Length > 0
            && System.Array.IndexOf(info.arySlotEquipPos, ItemManager.GetEquipPos(equip.index.nDetailType)) < 0)
            return false;
        if (info.bOnlyOne)
        {
            // A gem of the only-one kind is set once an equipment.
            for (int i = 0; equip.gemData != null && i < equip.gemData.Length; i++)
            {
                Item set = equip.gemData[i] != null ? equip.gemData[i].mGem : null;
                if (set != null && set.index.nDetailType == gem.index.nDetailType && set.index.nParticular == gem.index.nParticular)
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The bag's gems that can be set into this equipment; true when there is one.
    /// </summary>
    public static bool HasGemToStudded(Item equip, ref List<Item> items)
    {
        items = new List<Item>();
        if (equip == null)
            return false;
        foreach (Item item in GetBagItems())
        {
            if (GemFits(equip, item))
                items.Add(item);
        }
        return items.Count > 0;
    }

    /// <summary>
    /// Whether the bag holds what upgrading this set gem costs (the set gem counts as one copy).
    /// </summary>
    public static bool HasGemToUpGradeOnEquip(Item gem)
    {
        if (gem == null)
            return false;
        List<CommonMaterialData> costs = ItemSetting.GetGemUpgradeCost(gem.index);
        if (costs == null || costs.Count == 0)
            return false;
        for (int i = 0; i < costs.Count; i++)
        {
            if (costs[i].materialType == eRewardType.REWARD_Type_Item && costs[i].itemIndex == gem.index)
            {
                if (ItemManager.instance.GetItemNumInBag(gem.index) < UIGemTips.GemUpgradeCount(gem, true))
                    return false;
            }
            else if (!ItemManager.HasEnoughNum(costs[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The bag's gems of the same kind as the set one and of a higher level; true when there is one.
    /// </summary>
    public static bool HasBetterGemToReplace(Item equip, Item gem, ref List<Item> items)
    {
        items = new List<Item>();
        if (equip == null || gem == null)
            return false;
        foreach (Item item in GetBagItems())
        {
            if (item.info is ItemSetting.BASICPROP_GEM && item.index.nGenre == gem.index.nGenre
                && item.index.nDetailType == gem.index.nDetailType && item.index.nParticular == gem.index.nParticular
                && item.index.nLevel > gem.index.nLevel)
                items.Add(item);
        }
        return items.Count > 0;
    }

    /// <summary>
    /// Whether the bag holds what opening the gem slot at index (0 on) of this equipment costs.
    /// </summary>
    public static bool HasMaterailToOpenSlot(Item equip, int index)
    {
        if (equip == null)
            return false;
        return HasAll(ItemSetting.GetEquipOpenSlotCost(equip.index.nLevel, index + 1));
    }

    /// <summary>
    /// Whether a worn piece has an open empty slot with a gem to set, a set gem to upgrade or
    /// replace, or a locked slot it has the material to open.
    /// </summary>
    public static bool CanStudded()
    {
        foreach (uint id in GetCurEquipment())
        {
            Item equip = ItemManager.instance.GetItemByID(id);
            ItemSetting.BASICPROP_EQUIPMENT info = equip.info as ItemSetting.BASICPROP_EQUIPMENT;
            if (info == null || equip.gemData == null)
                continue;
            for (int i = 0; i < equip.gemData.Length && i < info.slotNum.nMax; i++)
            {
                EquipGemData slot = equip.gemData[i];
                List<Item> items = null;
                if (slot.mGemSlotState == EquipGemSlotState.Open)
                {
                    if (slot.mGem == null ? HasGemToStudded(equip, ref items)
                        : HasGemToUpGradeOnEquip(slot.mGem) || HasBetterGemToReplace(equip, slot.mGem, ref items))
                        return true;
                }
                else if (slot.mGemSlotState == EquipGemSlotState.Lock && HasMaterailToOpenSlot(equip, i))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Whether this equipment can take its next rune and the bag holds what that costs.
    /// </summary>
    public static bool CanAddRune(Item equip)
    {
        if (equip == null || !equip.CanAddRune)
            return false;
        return HasAll(Singleton<SuitManager>.Instance.GetNextRuneAttachCostMaterails(equip));
    }

    public static bool CanAddRune()
    {
        foreach (uint id in GetCurEquipment())
        {
            if (CanAddRune(ItemManager.instance.GetItemByID(id)))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Whether any opened development function has something to do (the main screen's hint).
    /// </summary>
    public static bool HasEquipDevelopTips()
    {
        OpenSystemManager open = OpenSystemManager.Instance;
        return (open.IsOpened(eFunctionType.EquipUpStar) && CanUpStar())
            || (open.IsOpened(eFunctionType.EquipRefinement) && CanRefinement())
            || (open.IsOpened(eFunctionType.EquipSlot) && CanStudded())
            || (open.IsOpened(eFunctionType.EquipRune) && CanAddRune());
    }
}
