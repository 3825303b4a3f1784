/*
 * Tracks the player's items by id and answers lookups, counts and display questions about them.
 * Add, Remove and Clear maintain the id-to-Item dictionary, while the room grids hold only item
 * ids; lookups either walk a grid and resolve each id through the dictionary, or walk the
 * dictionary and ask PlayerItem where an item sits. Static helpers turn quality names into NGUI
 * color tags, requirement arrays into colored text and checks, and enhance levels into star
 * sprites, with StarCount (10) stars per tier. ItemRoom is the fixed-size grid of item ids in
 * which a cell value of zero means empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ItemManager
{
	/// <summary>
	/// Eagerly created shared instance; the static helpers such as HasEnoughNum reach the item
	/// dictionary through it.
	/// </summary>
	public static readonly ItemManager instance = new ItemManager();
    /// <summary>
    /// Number of stars per tier used by the star helpers: an enhance value of 25 is 2 full tiers
    /// plus 5 stars.
    /// </summary>
    static int StarCount = 10;

    /// <summary>
    /// Item id to Item, filled by Add and emptied by Remove or Clear; grids store only ids, so
    /// every grid lookup resolves through this map.
    /// </summary>
    Dictionary<uint, Item> m_Items = new Dictionary<uint, Item>();
    /// <summary>
    /// Direct id lookup through a GetValue extension on the dictionary; the grid scans below still
    /// check the result for null.
    /// </summary>
    public Item GetItemByID(uint id) { return m_Items.GetValue(id); }
    /// <summary>
    /// Scans the room column by column (x outer, y inner) up to its current width and height and
    /// returns the first item whose index matches, or null. Cells with id 0 are empty and skipped.
    /// </summary>
    public Item GetItemByIndex(ItemIndex index, ITEM_ROOM eRoom = ITEM_ROOM.MAINBAG)
    {
        var room = PlayerItem.GetRoom(eRoom);
        for (var i = 0; i < room.width; ++i)
        {
            for (var j = 0; j < room.height; ++j)
            {
                var id = room.GetCell(i, j);
                if (id > 0)
                {
                    var item = GetItemByID(id);
                    if (item != null && item.index == index) return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same column-by-column walk as GetItemByIndex, but calls act for every matching item instead
    /// of stopping at the first, so a stack split across cells is visited once per cell.
    /// </summary>
    public void ForeachItemByIndex(Action<Item> act, ItemIndex index, ITEM_ROOM eRoom = ITEM_ROOM.MAINBAG)
    {
        var room = PlayerItem.GetRoom(eRoom);
        for (var i = 0; i < room.width; ++i)
        {
            for (var j = 0; j < room.height; ++j)
            {
                var id = room.GetCell(i, j);
                if (id > 0)
                {
                    var item = GetItemByID(id);
                    if (item != null && item.index == index)
                        act(item);
                }
            }
        }
    }

    /// <summary>
    /// Like GetItemByIndex, but an item must also have the requested bind flag; a bound and an
    /// unbound stack of the same index are told apart this way.
    /// </summary>
    public Item GetItemByIndexAndCheckBind(ItemIndex index, bool bind, ITEM_ROOM eRoom = ITEM_ROOM.MAINBAG)
    {
        var room = PlayerItem.GetRoom(eRoom);
        for (var i = 0; i < room.width; ++i)
        {
            for (var j = 0; j < room.height; ++j)
            {
                var id = room.GetCell(i, j);
                if (id > 0)
                {
                    var item = GetItemByID(id);
                    if (item != null && item.index == index && item.bind == bind) return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sums the count of every stack in the room per ItemIndex, walking rows outer and columns
    /// inner; two stacks of 3 and 5 of one index give 8. Empty cells are skipped, and an empty room
    /// gives an empty dictionary.
    /// </summary>
    public Dictionary<ItemIndex, int> GetPropsCount(ITEM_ROOM room = ITEM_ROOM.MAINBAG)
    {
        Dictionary<ItemIndex, int> dict = new Dictionary<ItemIndex, int>();
        var items = PlayerItem.GetRoom(room);
        for (var j = 0; j < items.height; j++)
        {
            for (var i = 0; i < items.width; ++i)
            {
                uint item = items.GetCell(i, j);
                if (item > 0)
                {
                    var it = GetItemByID(item);
                    // An id in the grid with no entry in m_Items is skipped rather than counted.
                    if (it == null) continue;
                    int acount = 0;
                    // TryGetValue leaves acount at 0 for an index not seen yet, so the first stack
                    // starts the total.
                    dict.TryGetValue(it.index, out acount);
                    acount += it.count;
                    dict[it.index] = acount;
                }
            }
        }
        return dict;
    }

    /// <summary>
    /// Searches the whole dictionary rather than one room grid, so an item in any room can match;
    /// which item comes first when several match follows dictionary enumeration order.
    /// </summary>
    public Item GetItemByIndexInAllRoom(ItemIndex index)
    {
        foreach (var it in m_Items)
        {
            if (it.Value.index == index)
                return it.Value;
        }
        return null;
    }
    /// <summary>
    /// Builds an Item from the info and stores it under its id, replacing any earlier item with
    /// that id; a null result from CreateItem is returned without being stored.
    /// </summary>
    public Item Add(VIEWITEMINFO info)
    {
        var it = Item.CreateItem(info);
        if (it != null)
            m_Items[it.id] = it;
        return it;
    }

    /// <summary>
    /// Removes only the dictionary entry; any grid cell still holding this id will be skipped by
    /// the grid scans because the lookup no longer finds an item.
    /// </summary>
    public void Remove(uint id)
    {
        m_Items.Remove(id);
    }

    private void Init()
    {
    }

    /// <summary>
    /// Clears PlayerItem attributes, then the item dictionary, then PlayerItem itself.
    /// </summary>
    public void Clear()
    {
        PlayerItem.ClearAttrib();
        m_Items.Clear();
        PlayerItem.Clear();
    }

    #region Other
    /// <summary>
    /// Maps a color name to a round box quality; the match is exact and case-sensitive, and any
    /// other string, null included, gives Normal.
    /// </summary>
    static public RoundBoxQuality GetRoundBoxQuality(string nameColor)
    {
        RoundBoxQuality quality = RoundBoxQuality.Normal;
        switch (nameColor)
        {
            case "green":
                quality = RoundBoxQuality.Green;
                break;
            case "blue":
                quality = RoundBoxQuality.Blue;
                break;
            case "purple":
                quality = RoundBoxQuality.Purple;
                break;
            case "orange":
                quality = RoundBoxQuality.Orange;
                break;
        }
        return quality;
    }
    /// <summary>
    /// Maps a color name to a PropQuality by exact, case-sensitive match; unknown names give
    /// Normal. The result feeds GetColorStr.
    /// </summary>
    static public PropQuality GetPropQuality(string nameColor)
    {
        PropQuality quality = PropQuality.Normal;
        switch (nameColor)
        {
            case "green":
                quality = PropQuality.Green;
                break;
            case "blue":
                quality = PropQuality.Blue;
                break;
            case "purple":
                quality = PropQuality.Purple;
                break;
            case "orange":
                quality = PropQuality.Orange;
                break;
            case "orange2":
                quality = PropQuality.Orange2;
                break;
            case "orange3":
                quality = PropQuality.Orange3;
                break;
            case "red1":
                quality = PropQuality.Red1;
                break;
            case "red2":
                quality = PropQuality.Red2;
                break;
            case "red3":
                quality = PropQuality.Red3;
                break;
            case "gold1":
                quality = PropQuality.Gold1;
                break;
            case "gold2":
                quality = PropQuality.Gold2;
                break;
            case "gold3":
                quality = PropQuality.Gold3;
                break;

        }
        return quality;
    }

    /// <summary>
    /// Wraps content in the quality's color tag and closes it with "[-]", the NGUI end-of-color
    /// marker, so text after it returns to the previous color.
    /// </summary>
    static public string GetColorStr(string content, PropQuality pq, bool useLightColor = false)
    {
        string colorStr = GetColorStr(pq, useLightColor);
        return string.Format("{0}{1}[-]", colorStr, content);
    }
    /// <summary>
    /// Returns an NGUI color tag for a quality from one of two palettes chosen by useLightColor;
    /// Orange2 and Orange3 share Orange's tag, and the Red and Gold tiers share one tag within each
    /// palette.
    /// </summary>
    static public string GetColorStr(PropQuality pq, bool useLightColor = false)
    {
        if (useLightColor)
        {
            switch (pq)
            {
                case PropQuality.Green:
                    return "[66c00e]";
                case PropQuality.Blue:
                    return "[1fe7ff]";
                case PropQuality.Purple:
                    return "[bb5aff]";
                case PropQuality.Orange:
                case PropQuality.Orange2:
                case PropQuality.Orange3:
                    return "[ff7f29]";
                case PropQuality.Red1:
                    return "[cc1a1a]";
                case PropQuality.Red2:
                    return "[cc1a1a]";
                case PropQuality.Red3:
                    return "[cc1a1a]";
                case PropQuality.Gold1:
                    return "[cc1a1a]";
                case PropQuality.Gold2:
                    return "[cc1a1a]";
                case PropQuality.Gold3:
                    return "[cc1a1a]";
                case PropQuality.black:
                    return "[f7d475]";
            }
            // A light-palette quality with no case here, such as Normal, gets this tag.
            return "[ffffff]";
        }
        else
        {
            switch (pq)
            {
                case PropQuality.Green:
                    return "[00ff00]";
                case PropQuality.Blue:
                    return "[00a0ff]";
                case PropQuality.Purple:
                    return "[ff00e2]";
                case PropQuality.Orange:
                    return "[ff5900]";
                case PropQuality.Orange2:
                    return "[ff5900]";
                case PropQuality.Orange3:
                    return "[ff5900]";
                case PropQuality.Red1:
                    return "[ff0000]";
                case PropQuality.Red2:
                    return "[ff0000]";
                case PropQuality.Red3:
                    return "[ff0000]";
                case PropQuality.Gold1:
                    return "[ff0000]";
                case PropQuality.Gold2:
                    return "[ff0000]";
                case PropQuality.Gold3:
                    return "[ff0000]";
                case PropQuality.black:
                    return "[572508]";
            }
        }
        // A quality with no case in the normal palette, such as Normal, gets this tag.
        return "[9b5c25]";
    }

    /// <summary>
    /// Converts a quality to a Color; black is handled first with a fixed mid-grey, and every other
    /// quality is parsed from its normal-palette tag.
    /// </summary>
    static public Color GetQltColorRGB(PropQuality pq)
    {
        if (pq == PropQuality.black)
            return new Color(0.5f, 0.5f, 0.5f);

        // Offset 1 skips the leading "[" so the six hex digits after it are parsed.
        return NGUIText.ParseColor24(GetColorStr(pq), 1);
    }

    // 部位描述
    static public string GetPartDes(Item item)
    {
	    // Non-equipment gets an empty string; equipment is looked up by its detail type.
	    if (!item.IsEquip) return string.Empty;
        return GetPartDes(item.index.nDetailType);
    }


    /// <summary>
    /// Casts the raw detail type to ITEM_EQUIP_DETAILTYPE and returns the localized part name;
    /// values with no case return an empty string.
    /// </summary>
    static public string GetPartDes(int detailType)
    {
        switch ((ITEM_EQUIP_DETAILTYPE)detailType)
        {
            case ITEM_EQUIP_DETAILTYPE.equip_meleeweapon:
                return StringsMgr.GetString("ItemName_meleeweapon");
            case ITEM_EQUIP_DETAILTYPE.equip_rangeweapon:
                return StringsMgr.GetString("ItemName_meleeweapon");
            case ITEM_EQUIP_DETAILTYPE.equip_armor:
                return StringsMgr.GetString("ItemName_armor");
            case ITEM_EQUIP_DETAILTYPE.equip_ring:
                return StringsMgr.GetString("ItemName_ring");
            case ITEM_EQUIP_DETAILTYPE.equip_necklace:
                return StringsMgr.GetString("ItemName_necklace");
            case ITEM_EQUIP_DETAILTYPE.equip_amulet:
                return StringsMgr.GetString("ItemName_amulet");
            case ITEM_EQUIP_DETAILTYPE.equip_boots:
                return StringsMgr.GetString("ItemName_boots");
            case ITEM_EQUIP_DETAILTYPE.equip_belt:
                return StringsMgr.GetString("ItemName_belt");
            case ITEM_EQUIP_DETAILTYPE.equip_helm:
                return StringsMgr.GetString("ItemName_helm");
            case ITEM_EQUIP_DETAILTYPE.equip_cuff:
                return StringsMgr.GetString("ItemName_cuff");
            case ITEM_EQUIP_DETAILTYPE.equip_pendant:
                return StringsMgr.GetString("ItemName_pendant");
            case ITEM_EQUIP_DETAILTYPE.equip_horse:
                return StringsMgr.GetString("ItemName_horse");
            case ITEM_EQUIP_DETAILTYPE.equip_mask:
                return StringsMgr.GetString("ItemName_mask");
            case ITEM_EQUIP_DETAILTYPE.equip_book:
                return StringsMgr.GetString("ItemName_book");
            case ITEM_EQUIP_DETAILTYPE.equip_zhen:
                return StringsMgr.GetString("ItemName_zhen");
            case ITEM_EQUIP_DETAILTYPE.equip_signet:
                return StringsMgr.GetString("ItemName_signet");
            case ITEM_EQUIP_DETAILTYPE.equip_mantle:
                return StringsMgr.GetString("ItemName_mantle");
            case ITEM_EQUIP_DETAILTYPE.equip_chop:
                return StringsMgr.GetString("ItemName_chop");
            case ITEM_EQUIP_DETAILTYPE.equip_token:
                return StringsMgr.GetString("ItemName_token");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_helm:
                return StringsMgr.GetString("ItemName_wrap_helm");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_coat:
                return StringsMgr.GetString("ItemName_wrap_coat");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_bottoms:
                return StringsMgr.GetString("ItemName_wrap_bottoms");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_belt:
                return StringsMgr.GetString("ItemName_wrap_belt");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_boots:
                return StringsMgr.GetString("ItemName_wrap_boots");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_back:
                return StringsMgr.GetString("ItemName_wrap_back");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_mask:
                return StringsMgr.GetString("ItemName_wrap_mask");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_face:
                return StringsMgr.GetString("ItemName_wrap_face");
            case ITEM_EQUIP_DETAILTYPE.equip_wrap_headdress:
                return StringsMgr.GetString("ItemName_wrap_headdress");

            default: break;
        }
        return string.Empty;
    }
    /// <summary>
    /// Builds one line per level or faction requirement, each colored by whether npc meets it,
    /// joined with "\n". With no npc given it falls back to the client's main player npc and
    /// returns empty if there is none; other requirement types add nothing.
    /// </summary>
    static public string GetEquipReqDes(ItemSetting.BPT_EQUIP_REQATTR[] req, Npc npc = null)
    {
        // Both null checks are needed: the fallback player npc can also be missing.
        if (null == npc)
        {
            npc = GameClient.Instance.mainPlayerNpc;
        }
        if (null == npc)
        {
            return string.Empty;
        }

        string strReq = string.Empty;
        for (int i = 0; i < req.Length; ++i)
        {
            string strTmp = "";
            switch (req[i].eType)
            {
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_LEVEL:
                    // A level requirement of 30 with npc level 25 passes the first color tag and
                    // the value 30 to the localized template.
                    strTmp = string.Format(StringsMgr.GetString("ItemManager_0"), npc.level < req[i].nValue ? "[ff0000]" : "[00ff00]", req[i].nValue);                     
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_FACTION:
                    strTmp = string.Format(StringsMgr.GetString("ItemManager_1"), npc.factionId == req[i].nValue ? "[00ff00]" : "[ff0000]", GetJobString((Job)req[i].nValue));  
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_ROUTE:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_TIRE:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_FORCE:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_AGILITY:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_SERIES:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_SEX:
                    break;
            }

            // Skipped requirement types leave strTmp empty, so they add no blank lines and the
            // first real line has no leading "\n".
            if (!string.IsNullOrEmpty(strTmp))
            {
                if (string.IsNullOrEmpty(strReq))
                {
                    strReq = strTmp;
                }
                else
                {
                    strReq = string.Format("{0}\n{1}", strReq, strTmp);
                }
            }
        }

        return strReq;
    }

    /// <summary>
    /// Returns the message for the first unmet level or faction requirement in array order, or an
    /// empty string when all are met or no npc is available.
    /// </summary>
    static public string GetEquipReqTips(ItemSetting.BPT_EQUIP_REQATTR[] req, Npc npc = null)
    {
        if (null == npc)
        {
            npc = GameClient.Instance.mainPlayerNpc;
        }
        if (null == npc)
        {
            return string.Empty;
        }

        for (int i = 0; i < req.Length; ++i)
        {
            switch (req[i].eType)
            {
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_LEVEL:
                    if (npc.level < req[i].nValue)
                    {
                        return string.Format(StringsMgr.GetString("ItemManager_2"), req[i].nValue);
                    }
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_FACTION:
                    if ((int)npc.job != req[i].nValue)
                    {
                         return string.Format(StringsMgr.GetString("ItemManager_3"), GetJobString((Job)req[i].nValue));
                    }
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_ROUTE:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_TIRE:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_FORCE:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_AGILITY:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_SERIES:
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_SEX:
                    break;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// True only if npc meets every level and job requirement; other requirement types are ignored.
    /// Falls back to Player.me's npc and returns false when there is none.
    /// </summary>
    static public bool IsMatchReq(ItemSetting.BPT_EQUIP_REQATTR[] req, Npc npc = null)
    {
        if (null == npc)
        {
            npc = Player.me.GetNpc();
        }
        if (null == npc)
        {
            return false;
        }

        for (int i = 0; i < req.Length; ++i)
        {
            switch (req[i].eType)
            {
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_LEVEL:
                    if (npc.level < req[i].nValue)
                    {
                       return false;
                    }
                    break;
                case KE_ITEM_REQUIREMENT.emEQUIP_REQ_FACTION:
                    if ((int)npc.job != req[i].nValue)
                    {
                        return false;
                    }
                    break;
            }
        }

        return true;
    }


    /// <summary>
    /// Maps an equip type number to a KE_EQUIP_POSITION value and returns it as an int; 1 and 2
    /// both give the weapon slot, and any number outside 1 to 19 gives equippos_unusable.
    /// </summary>
    static public int GetEquipPos(int type)
    {
        KE_EQUIP_POSITION pos = KE_EQUIP_POSITION.equippos_unusable;
        switch (type)
        {
            case 1:
            case 2:
                pos = KE_EQUIP_POSITION.equippos_weapon;
                break;
            case 3:
                pos = KE_EQUIP_POSITION.equippos_armor;
                break;
            case 4:
                pos = KE_EQUIP_POSITION.equippos_ring1;
                break;
            case 5:
                pos = KE_EQUIP_POSITION.equippos_necklace;
                break;
            case 6:
                pos = KE_EQUIP_POSITION.equippos_pendant;
                break;
            case 7:
                pos = KE_EQUIP_POSITION.equippos_boots;
                break;
            case 8:
                pos = KE_EQUIP_POSITION.equippos_belt;
                break;
            case 9:
                pos = KE_EQUIP_POSITION.equippos_helm;
                break;
            case 10:
                pos = KE_EQUIP_POSITION.equippos_cuff;
                break;
            case 11:
                pos = KE_EQUIP_POSITION.equippos_mask;
                break;
            case 12:
                pos = KE_EQUIP_POSITION.wrap_coat;
                break;
            case 13:
                pos = KE_EQUIP_POSITION.wrap_bottoms;
                break;
            case 14:
                pos = KE_EQUIP_POSITION.wrap_belt;
                break;
            case 15:
                pos = KE_EQUIP_POSITION.wrap_boots;
                break;
            case 16:
                pos = KE_EQUIP_POSITION.wrap_helm;
                break;
            case 17:
                pos = KE_EQUIP_POSITION.wrap_back;
                break;
            case 18:
                pos = KE_EQUIP_POSITION.wrap_mask;
                break;
            case 19:
                pos = KE_EQUIP_POSITION.wrap_face;
                break;
        }

        return (int)pos;
    }
  
    /// <summary>
    /// Looks up the faction name by the job cast to byte; any exception from the lookup yields an
    /// empty string.
    /// </summary>
    static public string GetJobString(Job job)
    {
        try
        {
            return FactionSetting.Instance.GetFactionName((byte)job);
        }
        catch (Exception e)
        {
            e.ToString();
        }
        return "";
    }

    #endregion

    // 设置强化星星
    static public void SetStarEx(UISprite[] stars, int enhance, int limit)
    {
        // Shows the tier sprite and a count label on stars[0] only. With StarCount 10, enhance 25
        // gives star 2, rem 5, sprite "icon_star3" and label "x5"; enhance 20 divides evenly, so
        // it becomes star 1, rem 10, "icon_star2", "x10".
        int maxEnhance = StarCount;
        int star = enhance / maxEnhance;
        int rem = enhance % maxEnhance;
        // An exact multiple is shown as a full previous tier rather than an empty next one;
        // enhance 0 stays at star 0, rem 0.
        if (enhance != 0 && rem == 0)
        {
            star--; rem = maxEnhance;
        }
        // Maps limit onto 1 to 10 for a non-zero multiple of 10, e.g. 30 gives 10, 28 gives 8.
        int limitNum = limit % maxEnhance;
        if (limit != 0)
            limitNum = limitNum == 0 ? maxEnhance : limitNum;

        // Tier sprites are numbered from 1, so star 0 uses "icon_star1".
        stars[0].spriteName = string.Format("icon_star{0}", star + 1);
        // The label search includes inactive children, so a hidden label is still updated.
        var label = stars[0].gameObject.GetComponentInChildren<UILabel>(true);
        if (label != null)
            label.text = string.Format("x{0}", rem);
    }
    // 设置强化星星
    static public void SetStar(UISprite[] stars, int enhance, int limit)
    {
        // Fills the first rem stars with the tier sprite and the rest with "icon_star0", hiding
        // empty slots past the limit in the last tier. Example: enhance 25, limit 28 gives star 2,
        // rem 5; leftMax is true because 30 >= 28 and limitNum is 8, so stars 0 to 4 use
        // "icon_star3", 5 to 7 stay empty and visible, and 8 onward are hidden.
        int maxEnhance = StarCount;
        int star = enhance / maxEnhance;
        int rem = enhance % maxEnhance;
        if (enhance != 0 && rem == 0)
        {
            star--; rem = maxEnhance;
        }
        // True when the current tier reaches or passes limit, i.e. this is the final tier and
        // slots beyond limitNum can't be filled; with limit 0 it is always true and every empty
        // slot is hidden.
        bool leftMax = (star + 1) * maxEnhance >= limit;
        int limitNum = limit % maxEnhance;
        if (limit != 0)
            limitNum = limitNum == 0 ? maxEnhance : limitNum;

        string lvlStar = string.Format("icon_star{0}", star + 1);
        string emptyStar = "icon_star0";
        for (int i = 0; i < stars.Length; ++i)
        {
            bool hide = false;
            if (i < rem)
            {
                stars[i].spriteName = lvlStar;
            }
            else 
            {
                if (leftMax && i >= limitNum)
                    hide = true;
                stars[i].spriteName = emptyStar;
            }
            stars[i].gameObject.SetActive(!hide);
        }
    }


    static public void ResetStar(UISprite[] stars)
    {
        for (int i = 0; i < stars.Length; ++i)
        {
            stars[i].spriteName = "icon_star0";
            stars[i].MakePixelPerfect();
        }
    }

    /// <summary>
    /// Splits enhance into a 1-based tier and a count within it: 25 gives starLvl 3, starNum 5; 20
    /// gives starLvl 2, starNum 10; 0 gives 0 and 0.
    /// </summary>
    static public void GetStarInfo(int enhance, out int starLvl, out int starNum)
    {
        starNum = enhance % StarCount;
        starLvl = enhance / StarCount;
        if (enhance > 0)
        {
            if (starNum == 0)
            {
                starNum = StarCount;
            }
            else
            {
                ++starLvl;
            }
        }
    }

    /// <summary>
    /// Sums counts of all items with this index whose position, as PlayerItem reports it, is the
    /// main bag; it walks the dictionary, not the grid.
    /// </summary>
    public int GetItemNumInBag(ItemIndex index)
    {
        var items = m_Items.GetEnumerator();
        int realCount = 0;
        while (items.MoveNext())
        {
            if (items.Current.Value.index == index)
            {
                if (PlayerItem.GetItemPos(items.Current.Key).room == ITEM_ROOM.MAINBAG)
                    realCount += items.Current.Value.count;
            }
        }
        return realCount;
    }

    /// <summary>
    /// Same as GetItemNumInBag but only stacks whose bind flag equals bind are counted.
    /// </summary>
    public int GetItemNumInBgByBind(ItemIndex index , bool bind)
    {
        var items = m_Items.GetEnumerator();
        int realCount = 0;
        while (items.MoveNext())
        {
            if (items.Current.Value.index == index)
            {
                if (items.Current.Value.bind == bind)
                {
                    if (PlayerItem.GetItemPos(items.Current.Key).room == ITEM_ROOM.MAINBAG)
                        realCount += items.Current.Value.count;
                }
            }
        }
        return realCount;
    }

    /// <summary>
    /// Checks the first ten equip slots, starting at HEAD; with canBeAdvanceFilter it needs an item
    /// that can be advanced, otherwise any non-empty slot is enough.
    /// </summary>
    public bool IsEquippedEquipment(bool canBeAdvanceFilter = true)
    {
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        // The loop compares the enum's integer value, so it covers the positions from HEAD up to
        // value 9; the cell is read with x as the position and y 0.
        for (KE_EQUIPEX_POSITION i = KE_EQUIPEX_POSITION.HEAD; (int)i < 10; ++i)
        {
            uint itemID = room.GetCell((int)i);
            if (canBeAdvanceFilter)
            {
                Item item = GetItemByID(itemID);
                if (item != null && item.CanBeAdvanced)
                {
                    return true;
                }
            }
            else if (itemID > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Item materials are counted in the main bag only; every other reward type is checked against
    /// what Player.me owns.
    /// </summary>
    public static bool HasEnoughNum(CommonMaterialData data) 
    {
        if (data.materialType == eRewardType.REWARD_Type_Item)
        {
            int countInBag = ItemManager.instance.GetItemNumInBag(data.itemIndex);
            return countInBag >= data.materialNum;
        }
        return HasEnoughNum(data.materialType, data.materialNum);
    }

    /// <summary>
    /// Owned amount must be at least num; a num of 0 or less always passes.
    /// </summary>
    public static bool HasEnoughNum(eRewardType type, int num) 
    {
        int own = Player.me.GetNumOfRewardType(type);
        return own >= num;
    }

    /// <summary>
    /// Converts the reward type to a currency type and returns that currency's icon name.
    /// </summary>
    public static string GetISpriteNameOfRewardType(eRewardType type)
    {
        eCurrencyType ecType = UIHelper.RewardType2CurrencyType(type);
        return UIHelper.GetEC_IconName(ecType);
    }

    /// <summary>
    /// For item materials, a temporary Item is created from the index only to read its name and
    /// quality, and the name is wrapped in its quality color; if creation fails the result is
    /// empty.
    /// </summary>
    public static string GetNameOfRewardType(CommonMaterialData data)
    {
        if (data.materialType == eRewardType.REWARD_Type_Item)
        {
            Item item = Item.CreateItem(data.itemIndex);
            if (item != null)
            {
                return ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality);
            }
        }
        else
        {
            return ItemManager.GetNameOfRewardType(data.materialType);
        }
        return "";
    }

    /// <summary>
    /// Returns the localized currency name for five reward types; all others give an empty string.
    /// </summary>
    public static string GetNameOfRewardType(eRewardType type)
    {
        switch (type)
        {
            case eRewardType.REWARD_Type_Exp:
                return StringsMgr.GetString("Currency_Exp");
            case eRewardType.REWARD_Type_Jinbi:
                return StringsMgr.GetString("Currency_JinBi");
            case eRewardType.REWARD_Type_Yinbi:
                return StringsMgr.GetString("Currency_YinBi");
            case eRewardType.REWARD_Type_Xianyu:
                return StringsMgr.GetString("Currency_YuanBao");
            case eRewardType.REWARD_Type_Lingyu:
                return StringsMgr.GetString("Currency_BangYuan");
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the short inline tag for the reward type, used in place of its name in text; types
    /// without a tag give an empty string.
    /// </summary>
    public static string GetEmotionNameOfRewardType(eRewardType type)
    {
        switch (type)
        {
            case eRewardType.REWARD_Type_Exp:
                return "<exp>";
            case eRewardType.REWARD_Type_Jinbi:
                return "<s>";
            case eRewardType.REWARD_Type_Yinbi:
                return "<bs>";
            case eRewardType.REWARD_Type_Xianyu:
                return "<g>";
            case eRewardType.REWARD_Type_Lingyu:
                return "<bg>";
            case eRewardType.REWARD_Type_CuLian:
                return "<cl>";
            case eRewardType.REWARD_Type_JiangXin:
                return "<jx>";

        }
        return string.Empty;
    }
}

/// <summary>
/// 道具栏位描述
/// </summary>
public class ItemRoom
{
    /// <summary>
    /// Cells hold item ids, zero meaning empty, and the array is sized by the max dimensions while
    /// access is bounded by the current width and height, so those must not exceed the maxima.
    /// </summary>
    uint[,] items;

    /// <summary>
    /// 栏位的最大宽
    /// </summary>
    public int maxWidth
    {
        get; private set;
    }

    /// <summary>
    /// 栏位的最大高
    /// </summary>
    public int maxHeight
    {
        get; private set;
    }

    /// <summary>
    /// 当前栏位的宽
    /// </summary>
    public int width
    {
        get;
        set;
    }

    /// <summary>
    /// 当前栏位的高
    /// </summary>
    public int height
    {
        get;
        set;
    }

    /// <summary>
    /// 有效格子数量
    /// </summary>
    public int canUseNum
    {
        get;
        set;
    }
    /// <summary>
    /// Negative width or height default to the maximum, and a negative canUseNum defaults to the
    /// full maxWidth × maxHeight, e.g. a 5×4 room gets 20.
    /// </summary>
    public void Init(int _maxWidth, int _maxHeight, int _width = -1, int _height = -1, int _canUseNum = -1)
    {
        if (_width < 0)
        {
            _width = _maxWidth;
        }
        if (_height < 0)
        {
            _height = _maxHeight;
        }
        maxWidth = _maxWidth;
        maxHeight = _maxHeight;
        width = _width;
        height = _height;
        // A new array is allocated on every call, so re-initializing a room drops all stored ids.
        items = new uint[maxWidth, maxHeight];

        // canUseNum is only stored here; GetCell and SetCell bound access by width and height, not
        // by this count.
        if (_canUseNum < 0)
        {
            canUseNum = maxWidth * maxHeight;
        }
        else
        {
            canUseNum = _canUseNum;
        }
    }

    /// <summary>
    /// Out-of-range coordinates, negative or past the current width or height, read as 0, the same
    /// as an empty cell; the default arguments read cell (0, 0).
    /// </summary>
    public uint GetCell(int x = 0, int y = 0)
    {
        if (x < 0 || y < 0)
        {
            return 0;
        }
        // Cells beyond the current width or height but inside the array are treated as absent.
        if (x >= width || y >= height)
        {
            return 0;
        }

        return items[x, y];
    }

    /// <summary>
    /// 放入指定位置
    /// </summary>
    public bool SetCell(uint n, int x, int y)
    {
        if (x < 0 || y < 0)
        {
            return false;
        }
        if (x >= width || y >= height)
        {
            return false;
        }

        items[x, y] = n;

        return true;
    }

    /// <summary>
    /// Clears the cell only if it holds exactly item n; n of 0 (the unsigned check n &lt;= 0)
    /// fails, and an out-of-range cell reads 0 so it never matches a real id.
    /// </summary>
    public bool PickItem(uint n, int x, int y)
    {
        var it = GetCell(x, y);
        // Because uint can't be negative, n <= 0 is true only for 0.
        if (n <= 0 || (it != n))
        {
            return false;
        }
        else
        {
            SetCell(0, x, y);
            return true;
        }
    }

    /// <summary>
    /// Places n only when the cell reads as empty; it refuses id 0 and never overwrites another
    /// item.
    /// </summary>
    public bool DropItem(uint n, int x, int y)
    {
        var it = GetCell(x, y);
        if (n <= 0 || (it > 0))
        {
            return false;
        }
        else
        {
            SetCell(n, x, y);
            return true;
        }
    }
}
