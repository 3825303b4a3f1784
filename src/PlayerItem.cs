/*
 * Keeps the client's record of the local player's items as a static table of item rooms, each a
 * grid of item ids, plus a map from item id to position. Placing and taking items goes through the
 * shared switchItem. Equipping into the EQUIP room adds the item's base, gem, enhance and random
 * magic attributes to the player's npc. Unequipping, or a durability change that breaks the item,
 * takes them off again, and a repair puts them back. Several methods build enhance, breakup and
 * pickup sync packets and send them through the network agent, and the S2C handlers turn server
 * results into Messenger broadcasts. Cooldowns are counted per cooldown type in FixedUpdate, and
 * automatic decomposition of new bag equipment is driven by bit flags stored in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using NetConnection = Networking.KgNetAgent;

public class PlayerItem
{
    /// <summary>
    /// Maps an item id to its room and cell. GetItemPos and s2cChangeDurability read it, and Clear
    /// empties it.
    /// </summary>
    public static Dictionary<uint, ItemPos> allItems = new Dictionary<uint, ItemPos>();
    /// <summary>
    /// Does the actual cell updates for this class: DropEquip and DropBase when adding, PickBase
    /// when removing.
    /// </summary>
    public static SwitchItem switchItem = new SwitchItem();
    /// <summary>
    /// Holds at most one entry per cooldown type. SetCDTypeTime adds or restarts an entry, and
    /// FixedUpdate counts it down and drops it once it expires.
    /// </summary>
    private static List<CDTypeInfo> cdTypeTimes = new List<CDTypeInfo>();
    /// <summary>
    /// The material id of the refine request still waiting for an answer, or 0 when none is
    /// waiting. ApplyRefine sets it, and S2CEnhanceResult reads it and resets it for SUCCINCT
    /// results.
    /// </summary>
    private static uint CurRefineMaterailId = 0;

    /// <summary>
    /// These values are cast to byte into sync.byMode and compared with result.byMode, so changing
    /// a number changes what is sent and which result branch runs.
    /// </summary>
    public enum ENHANCE_MODE
    {
        emENHANCE_MODE_NONE = 0,
        emENHANCE_MODE_ENHANCE = 1,
        emENHANCE_MODE_PEEL = 2,
        emENHANCE_MODE_COMPOSE = 3,
        emENHANCE_MODE_UPGRADE = 4,
        emENHANCE_MODE_REFINE = 5,
        emENHANCE_MODE_MUTATION = 6,
        emENHANCE_MODE_CHANGE = 7,
        emENHANCE_MODE_STARCARD = 8,
        emENHANCE_MODE_MATERIAL = 9,
        emENHANCE_MODE_RUNE = 10,
        emENHANCE_MODE_INHERIT = 11,
        emENHANCE_MODE_DEBIND = 12,
        emENHANCE_MODE_TG2BL = 13,
        emENHANCE_MODE_WARDROBE = 14,
        emENHANCE_MODE_FIGHTSOUL = 15,
        emENHANCE_MODE_RECASTE = 16,
        emENHANCE_MODE_DECOMPOSE = 17,
        emENHANCE_MODE_SUCCINCT = 18,
        emENHANCE_MODE_MOUNTING = 19,
        emENHANCE_MODE_SUITE = 20,
        emENHANCE_MODE_RIDE = 21,
        emENHANCE_MODE_NUM = 22,
    }

    public enum KE_ADD_ITEM_WAY
    {
        emKADDITEM_NONE = 0,// 静态表初始化的道具要表示特别来加
        emKADDITEM_LOAD,	// 数据库载入的物品要表示特别来加
        emKADDITEM_BUY,		// 买入的物品需要表示特别来加
        emKADDITEM_IBSHOP,	// 通过神秘商人购买的物品需要
        emKADDITEM_IBCOIN,	// 通过象牙币购买的物品需要
        emKADDITEM_MAIL,	// 邮件道具
        emKADDITEM_TRADE,	// 玩家之间交易到得道具
        emKADDITEM_PICK,	// 玩家从pickobj拾取到的道具
        emKADDITEM_RECYCLE,	// 从回收站01取出的物品
        emKADDITEM_TO_RECYCLE,  // 放入系统回收站的物品
        emKADDITEM_STALL_SELL,  // 摆摊出售
        emKADDITEM_STALL_RETURN,// 摆摊退回
        emKADDITEM_STALL_STACK, // 摆摊扣除道具
        emKADDITEM_STALL_BUY, // 摆摊购买
        emKADDITEM_TEAMSHARE,	// 组队共享物品
        emKADDITEM_TEAMRAMDOM,	// 组队分配得到物品
        emKADDITEM_NPCDROP,		// npc掉落物品
        emKADDITEM_REGEN,		// 点击跑环重生得到的新物品
        emKADDITEM_SPLIT,		// 物品合并
        emKADDITEM_MANTLE,		// 物品马甲
        emKADDITEM_BORN,		// 新手物品
        emKADDITEM_AUCRECYCLE,		// 从拍卖系统返回物品
        emKADDITEM_BYSCRIPT = 100     // 脚本生成物品
    };

    /// <summary>
    /// Cast straight into byMoneyType by ApplyInherit. ApplyEnhance takes an eRewardType for the
    /// same field.
    /// </summary>
    public enum MONEYTYPE
    {
        emBIND_MONEY = 0,    //绑定铜钱
        emNORMAL_MONEY = 1,    //非绑定铜钱
    }

    /// <summary>
    /// cdTime is the remaining time in the same units as Time.fixedDeltaTime, because FixedUpdate
    /// subtracts that value from it every step.
    /// </summary>
    class CDTypeInfo
    {
        public int cdType;
        public float cdTime;
    }

    /// <summary>
    /// Indexed by (int)ITEM_ROOM. GetRoom returns null for any value of 37 or more, and Init fills
    /// every slot, so a room in range is never null after the static constructor has run.
    /// </summary>
    private static ItemRoom[] rooms = new ItemRoom[37];

    /// <summary>
    /// Array index n gives the room for extension bag n. Init's loop bound of 3 must match this
    /// length.
    /// </summary>
    static ITEM_ROOM[] mExtBagPos2Room = new ITEM_ROOM[]
        {
            ITEM_ROOM.EXTBAG1,
            ITEM_ROOM.EXTBAG2,
            ITEM_ROOM.EXTBAG3
        };

    /// <summary>
    /// Init's loop bound of 5 must match this length.
    /// </summary>
    static ITEM_ROOM[] mExtRepPos2Room = new ITEM_ROOM[]
        {
            ITEM_ROOM.EXTREP1,
            ITEM_ROOM.EXTREP2,
            ITEM_ROOM.EXTREP3,
            ITEM_ROOM.EXTREP4,
            ITEM_ROOM.EXTREP5
        };

    /// <summary>
    /// Init's loop bound of 5 must match this length.
    /// </summary>
    static ITEM_ROOM[] mClothesChestRoom = new ITEM_ROOM[]
        {
            ITEM_ROOM.CLOSE_CHEST1,
            ITEM_ROOM.CLOSE_CHEST2,
            ITEM_ROOM.CLOSE_CHEST3,
            ITEM_ROOM.CLOSE_CHEST4,
            ITEM_ROOM.CLOSE_CHEST5
        };

    //Suite Attribute
    public static Dictionary<int, int> suiteCount = new Dictionary<int, int>();                                                                         

    /// <summary>
    /// Runs Init once before the class is first used, so GetRoom never hands back an unset slot.
    /// </summary>
    static PlayerItem()
    {
        Init();
    }

    /// <summary>
    /// Replaces every room with a fresh ItemRoom, which throws away any cells that were set, and
    /// then sizes the rooms listed below. A room not listed keeps a default-constructed ItemRoom.
    /// Clear calls this again on reset.
    /// </summary>
    public static void Init()
    {
        for (int i = 0; i < rooms.Length; i++)
        {
            rooms[i] = new ItemRoom();
        }
        
        GetRoom(ITEM_ROOM.EQUIP).Init(27, 1);
        GetRoom(ITEM_ROOM.EQUIPEX).Init(10, 1);
        GetRoom(ITEM_ROOM.MAINBAG).Init(5, 30);
        GetRoom(ITEM_ROOM.REPOSITORY).Init(5, 20);
        GetRoom(ITEM_ROOM.EXTBAGBAR).Init(3, 1);
        GetRoom(ITEM_ROOM.RECYCLE).Init(5, 4);
        GetRoom(ITEM_ROOM.TOTALEXBAG).Init(10, 6, -1, -1, 0);
        GetRoom(ITEM_ROOM.MAIL).Init(1, 1);

        // The counts 3, 5 and 5 are written out by hand rather than taken from the arrays'
        // lengths.
        for (int i = 0; i < 3; ++i)
        {
            GetRoom(mExtBagPos2Room[i]).Init(6, 4, 0, 0, -1);
        }

        for (int i = 0; i < 5; ++i)
        {
            GetRoom(mExtRepPos2Room[i]).Init(5, 20, 0, 0, -1);
        }

        for (int i = 0; i < 5; ++i)
        {
            GetRoom(mClothesChestRoom[i]).Init(5, 6, 0, 0, -1);
        }

        GetRoom(ITEM_ROOM.TRADE).Init(3, 5);
        GetRoom(ITEM_ROOM.TRADECLIENT).Init(3, 5);
        GetRoom(ITEM_ROOM.GIFT).Init(6, 4);
        GetRoom(ITEM_ROOM.ENHANCE_EQUIP).Init(1, 1);
        GetRoom(ITEM_ROOM.ENHANCE_ITEM).Init(4, 4);
        GetRoom(ITEM_ROOM.BREAKUP).Init(1, 1);
        GetRoom(ITEM_ROOM.AUCTION).Init(1, 1);
        GetRoom(ITEM_ROOM.COMPOSE_EX).Init(1, 4);
        GetRoom(ITEM_ROOM.PARTNER_FEED).Init(8, 1);
        GetRoom(ITEM_ROOM.COLORATION).Init(1, 1);
        GetRoom(ITEM_ROOM.COMPOSE_STUFF).Init(4, 1);
        GetRoom(ITEM_ROOM.CONVERT_EQUIP).Init(1, 1);
        GetRoom(ITEM_ROOM.WRAP_DEFERRAL).Init(4, 2);
        GetRoom(ITEM_ROOM.QLY_EXCHANGE).Init(1, 1);
        GetRoom(ITEM_ROOM.INHERIT_EXTENT).Init(1, 1);
    }

    /// <summary>
    /// Init runs first and rebuilds the rooms. The position map, the active cooldowns and the
    /// waiting refine id are then reset. No Key_CDTypeTimeOver broadcast is sent for the cooldowns
    /// dropped here.
    /// </summary>
    public static void Clear()
    {
        Init();
        allItems.Clear();
        cdTypeTimes.Clear();
        CurRefineMaterailId = 0;
    }

    /// <summary>
    /// Walks every cell of the EQUIP room and takes each equipped item's attributes off the player
    /// npc through ModifyAttrib(false). The cells themselves stay unchanged, so the items still
    /// count as equipped.
    /// </summary>
    public static void ClearAttrib()
    {
        Npc owner = GameClient.Instance.mainPlayerNpc;
        if (owner == null)
            return;
        ItemRoom room = GetRoom(ITEM_ROOM.EQUIP);
        for (int y = 0; y < room.height; y++)
        {
            for (int x = 0; x < room.width; x++)
            {
                uint id = room.GetCell(x, y);
                if (id > 0)
                {
                    Item item = ItemManager.instance.GetItemByID(id);
                    if (item != null)
                    {
                        PlayerItem.ModifyAttrib(item, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the upper bound is checked. A negative cast value reaches the array index and throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static ItemRoom GetRoom(ITEM_ROOM type)
    {
        if ((int)type >= 37)
            return null;

        return rooms[(int)type];
    }

    /// <summary>
    /// Remove uses IsNull() on the result to detect ids that have no recorded position.
    /// </summary>
    public static ItemPos GetItemPos(uint id)
    {
        return allItems.GetValue(id);
    }

    //根据物品属性获取所有物品
    public static List<Item> GetAllItemsByGDPL(ITEM_ROOM itemRoom, ItemIndex itemIndex)
    {
        // Scans the room column by column (x outer, y inner) and keeps the items whose whole
        // ItemIndex equals itemIndex under ==. The returned list is new each call and is empty
        // when nothing matches.
        List<Item> result = new List<Item>();
        ItemRoom room = GetRoom(itemRoom);

        for (int x = 0; x < room.width; x++)
        for (int y = 0; y < room.height; y++)
        {
            uint id = room.GetCell(x,y);
            // For a uint this test is true only for 0, so only empty cells are skipped.
            if (id <= 0)
                continue;

            Item item = ItemManager.instance.GetItemByID(id);
            if(item != null && item.index == itemIndex)
                result.Add(item);            
        }

        return result;
    }

    //根据物品属性获取所有物品
    public static List<Item> GetAllItemsByGDP(ITEM_ROOM itemRoom, int genre, int detail, int particular)
    {
        // Compares only genre, detail type and particular. Any other ItemIndex fields are ignored
        // here, unlike GetAllItemsByGDPL, which compares the whole index.
        List<Item> result = new List<Item>();
        ItemRoom room = GetRoom(itemRoom);

        for (int x = 0; x < room.width; x++)
        for (int y = 0; y < room.height; y++)
        {
            uint id = room.GetCell(x, y);
            if (id <= 0)
                continue;

            Item item = ItemManager.instance.GetItemByID(id);
            if (item != null 
                && item.index.nGenre == genre
                && item.index.nDetailType == detail
                && item.index.nParticular == particular)
                result.Add(item);
        }

        return result;
    }

    /// <summary>
    /// Items for EQUIP go to _AddEquip, which places them and applies their attributes. All other
    /// rooms only place the item. The return value comes from the placing path. The auto-decompose
    /// check that follows may send a breakup request, but its result is not returned.
    /// </summary>
    public static bool Add(Item item, ItemPos pos)
    {
        bool bRet = false;
        ITEM_ROOM type = pos.room;
        if (type == ITEM_ROOM.EQUIP)
        {
            bRet = _AddEquip(item, pos);
        }
        else
        {
            bRet = _AddBase(item, pos);
        }

        // Runs only for MAINBAG and only once IsLoginEnd is true, so adds made before that flag is
        // set never start a decompose.
        if (pos.room == ITEM_ROOM.MAINBAG && GameClient.Instance.IsLoginEnd)
        {
            DecomposeEquip(item);
        }

        return bRet;
    }

    /// <summary>
    /// Returns false when the id has no recorded position or ItemManager no longer knows the item.
    /// Otherwise _RemoveOnly takes it out of its cell and then deletes it from ItemManager.
    /// </summary>
    public static bool Remove(uint id)
    {
        ItemPos pos = GetItemPos(id);
        if (pos.IsNull())
            return false;

        Item item = ItemManager.instance.GetItemByID(id);
        if (item == null)
            return false;

        _RemoveOnly(item, pos);
        return true;
    }

    public static void ApplyNpcRes(int nEquipPos)
    {
      
    }

    /// <summary>
    /// Reads the equipped id at column nEquipPos, row 0, of the EQUIP room. Slots for which
    /// Equip2ResourcePart returns a negative part need no appearance change and report true.
    /// </summary>
    static bool EquipResForNPC(int nEquipPos)
    {
        ItemRoom room = GetRoom(ITEM_ROOM.EQUIP);        
        uint equipID = room.GetCell(nEquipPos, 0);
        Item item = ItemManager.instance.GetItemByID(equipID);
        int part = Equip2ResourcePart(nEquipPos);
        if (part < 0)
            return true;

        return ApplyItemRes(part, item);
    }

    /// <summary>
    /// Sets the part's resource to the item's model for the owner's sex, at normal priority.
    /// </summary>
    static bool ApplyItemRes(int part, Item item)
    {
        Npc owner = Player.me.GetNpc();
        owner.npcFeature.SetPartResourceId(part, owner.sex, item.GetResourceID(owner.sex), NpcFeature.FEATURE_PART_PRIORITY.part_prior_normal );
        return true;
    }

    /// <summary>
    /// Always sets the part's resource. Each colour scheme is applied to both the npc feature and
    /// the avatar mesh only when it is nonzero, so a 0 scheme leaves the current colour in place.
    /// </summary>
    public static bool ApplyWardrobeItemRes(int part, WardrobeItem item)
    {
        Npc owner = Player.me.GetNpc();
        owner.npcFeature.SetPartResourceId(part, owner.sex, item.GetResourceID(owner.sex), NpcFeature.FEATURE_PART_PRIORITY.part_prior_normal);

        uint colorScheme = item.GetColorScheme();
        if(colorScheme != 0)
        {
            owner.npcFeature.SetPartColorScheme(part, colorScheme, NpcFeature.FEATURE_PART_PRIORITY.part_prior_normal);
            owner.GetActor().GetAvatarMesh().ClothColor = GameUtils.Uint2Color(colorScheme);
        }

        uint colorScheme1 = item.GetColorScheme2();
        if (colorScheme1 != 0)
        {
            owner.npcFeature.SetPartColorScheme2(part, colorScheme1, NpcFeature.FEATURE_PART_PRIORITY.part_prior_normal);
            owner.GetActor().GetAvatarMesh().SecondClothColor = GameUtils.Uint2Color(colorScheme1);
        }

        return true;
    }

    /// <summary>
    /// Does nothing without a player npc but still returns true.
    /// </summary>
    public static bool ApplyHairItemRes(int part, uint color)
    {
        Npc owner = Player.me.GetNpc();
        if (owner != null)
        {
            owner.npcFeature.SetPartColorScheme(part, color, NpcFeature.FEATURE_PART_PRIORITY.part_prior_normal);
            owner.GetActor().GetAvatarMesh().HairColor = GameUtils.Uint2Color(color);
        }
        return true;
    }

    /// <summary>
    /// Same as the WardrobeItem overload but takes the resource id directly and sets no colours.
    /// </summary>
    public static bool ApplyWardrobeItemRes(int part, int id)
    {
        Npc owner = Player.me.GetNpc();
        owner.npcFeature.SetPartResourceId(part, owner.sex, id, NpcFeature.FEATURE_PART_PRIORITY.part_prior_normal);
        return true;
    }

    /// <summary>
    /// Setting resource id 0 on the part clears it at normal priority.
    /// </summary>
    public static bool RemoveWardrobeItemRes(int part)
    {
        Npc owner = Player.me.GetNpc();
        owner.npcFeature.SetPartResourceId(part, owner.sex, 0, NpcFeature.FEATURE_PART_PRIORITY.part_prior_normal);
        return true;
    }

    /// <summary>
    /// Maps an equip slot to an appearance part index; for example ITEMPART_BODY gives 4 and
    /// ITEMPART_HORSE gives 6. Any other slot gives -1, which EquipResForNPC treats as nothing to
    /// change.
    /// </summary>
    static int Equip2ResourcePart(int equip)
    {
        switch ((KE_EQUIP_POSITION)equip)
        {
            case KE_EQUIP_POSITION.ITEMPART_HAIR:
                return 0;
            case KE_EQUIP_POSITION.ITEMPART_HEAD:
                return 1;
            case KE_EQUIP_POSITION.ITEMPART_HANDA:
                return 2;
            case KE_EQUIP_POSITION.ITEMPART_FOOT:
                return 3;
            case KE_EQUIP_POSITION.ITEMPART_HORSE:
                return 6;
            case KE_EQUIP_POSITION.ITEMPART_BODY:
                return 4;
        }
        return -1;
    }

    // ----- some public internal functions ----------------
    public static Item GetItemByPos(ItemPos pos)
    {
        // An empty cell yields id 0, and that id is passed to ItemManager unchanged.
        uint itemID = GetRoom(pos.room).GetCell(pos.x, pos.y);
        Item item = ItemManager.instance.GetItemByID(itemID);
        return item;
    }

    /// <summary>
    /// The result depends only on the local player's npc: false if it is dead or IsCanUse() is
    /// false, otherwise true.
    /// </summary>
    public static bool CheckItemUseable(Item item)
    {
        Npc player = Player.me.GetNpc();
        if (player.IsDead())
        {
            return false;
        }
        if (!player.IsCanUse())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only types with a positive configured time are tracked. An existing entry for the type is
    /// reused, so each type appears once. A positive cd overrides the configured time; otherwise
    /// the configured time goes through ServerToUnityTime. For example, cd 2.5 stores 2.5 and cd 0
    /// stores the converted configured value. Each call, restarts included, broadcasts
    /// Key_CDTypeTimeBegin.
    /// </summary>
    public static void SetCDTypeTime(int cdType, float cd = 0)
    {
        int cdTime = ItemSetting.GetCDTime(cdType);
        if (cdTime > 0)
        {
            CDTypeInfo info = null;

            for (int i = 0; i < cdTypeTimes.Count; i++)
            {
                if (cdTypeTimes[i].cdType == cdType)
                {
                    info = cdTypeTimes[i];
                    break;
                }
            }

            if (info == null)
            {
                info = new CDTypeInfo();
                info.cdType = cdType;
                cdTypeTimes.Add(info);
            }

            info.cdTime = cd > 0 ? cd : GameUtils.ServerToUnityTime(cdTime);

            Messenger<int>.Broadcast("Key_CDTypeTimeBegin", cdType);
        }
    }

    /// <summary>
    /// Iterates backward so that RemoveAt does not shift entries that have not been visited yet. An
    /// entry with 0.01 left and a fixedDeltaTime of 0.02 reaches -0.01 and is broadcast as over and
    /// removed in the same step.
    /// </summary>
    public static void FixedUpdate()
    {
        if (cdTypeTimes.Count > 0)
        {
            for (int i = cdTypeTimes.Count - 1; i >= 0; i--)
            {
                cdTypeTimes[i].cdTime -= Time.fixedDeltaTime;

                if (cdTypeTimes[i].cdTime <= 0)
                {
                    Messenger<int>.Broadcast("Key_CDTypeTimeOver", cdTypeTimes[i].cdType);
                    cdTypeTimes.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 for a type with no active entry, so 0 means not cooling down.
    /// </summary>
    public static float GetCDTypeTime(int cdType)
    {
        float t = 0;
        for (int i = 0; i < cdTypeTimes.Count; i++)
        {
            if (cdTypeTimes[i].cdType == cdType)
            {
                t = cdTypeTimes[i].cdTime;
                break;
            }
        }

        return t;
    }

    /// <summary>
    /// Sends the use only when the recorded cell is not empty. The use count is 1 and the target is
    /// the player's own npc id.
    /// </summary>
    public static bool ApplyUseItem(uint itemID)
    {
        ItemPos pos = GetItemPos(itemID);
        if(GetRoom(pos.room).GetCell(pos.x, pos.y) == 0)
            return false;

        ProtocolFuns.UseItem(pos, Player.me.GetNpc().id, 1);
        return true;
    }

    /// <summary>
    /// nParam is truncated to a byte, keeping its low 8 bits, so 300 is sent as 44. The send result
    /// is not checked, so this always returns true.
    /// </summary>
    public static bool ApplyEnhance(eRewardType eMoneyType, uint dwEquipId, int nParam)
    {
        Networking.ITEM_ENHANCE_APPLY_SYNC sync = new Networking.ITEM_ENHANCE_APPLY_SYNC();

        sync.ProtocolType       = 125;
        sync.byMode             = (byte)ENHANCE_MODE.emENHANCE_MODE_ENHANCE;
        sync.byMoneyType        = (byte)eMoneyType;
        sync.byParam            = (byte)nParam;
        sync.byItemCount        = 0;
        sync.dwEquipId          = dwEquipId;

        Networking.KgNetAgent.Instance.Send(sync);

        return true;
    }

    /// <summary>
    /// The source equip goes in dwEquipId and the target in adwEquipIdEx1. Swapping the two
    /// arguments reverses the direction of the inherit.
    /// </summary>
    public static bool ApplyInherit(MONEYTYPE eMoneyType, uint fromEquipId, uint toEquipId)
    {
        Networking.ITEM_ENHANCE_APPLY_SYNC sync = new Networking.ITEM_ENHANCE_APPLY_SYNC();

        sync.ProtocolType   = 125;
        sync.byMode         = (byte)ENHANCE_MODE.emENHANCE_MODE_INHERIT;
        sync.byMoneyType    = (byte)eMoneyType;
        sync.byParam        = 0;
        sync.byItemCount    = 0;
        sync.adwEquipIdEx1  = toEquipId;
        sync.dwEquipId      = fromEquipId;

        Networking.KgNetAgent.Instance.Send(sync);

        return true;
    }

    /// <summary>
    /// The count is cast to byte while the array keeps every id, so a list of 256 ids is sent with
    /// a count of 0.
    /// </summary>
    public static bool ApplyBreakUp(List<uint> itemList)
    {
        Networking.ITEM_BREAKUP_APPLY_SYNC sync = new Networking.ITEM_BREAKUP_APPLY_SYNC();

        sync.ProtocolType   = 126;
        sync.byItemCount    = (byte)itemList.Count;
        sync.adwItemId      = itemList.ToArray();

        Networking.KgNetAgent.Instance.Send(sync);
        return true;
    }

    /// <summary>
    /// byParam packs equipIndex into the high nibble and materialIndex into the low nibble. For
    /// example, 2 and 3 give 0x23 = 35. An index above 15 overflows its nibble. The equip id goes
    /// in adwEquipIdEx1 and the material id in dwEquipId. The material id is kept so that
    /// S2CEnhanceResult can act on it.
    /// </summary>
    public static bool ApplyRefine(uint equipId, uint materialId, int equipIndex, int materialIndex)
    {
        Networking.ITEM_ENHANCE_APPLY_SYNC sync = new Networking.ITEM_ENHANCE_APPLY_SYNC();

        sync.ProtocolType       = 125;
        sync.byMode             = (byte)ENHANCE_MODE.emENHANCE_MODE_SUCCINCT;
        sync.byMoneyType        = 0;
        sync.byParam            = (byte)((byte)equipIndex << 4 | (byte)materialIndex);
        sync.byItemCount        = 0;
        sync.adwEquipIdEx1      = equipId;
        sync.dwEquipId          = materialId;

        Networking.KgNetAgent.Instance.Send(sync);

        CurRefineMaterailId = materialId;

        return true;
    }

    /// <summary>
    /// byParam packs slotIndex into the high nibble and the option's numeric value into the low
    /// nibble. For example, slot 1 with an option of value 2 gives 0x12 = 18.
    /// </summary>
    public static bool ApplyGemOption(uint equipId, uint gemId, eGemOption type, int slotIndex)
    {
        Networking.ITEM_ENHANCE_APPLY_SYNC sync = new Networking.ITEM_ENHANCE_APPLY_SYNC();

        sync.ProtocolType       = 125;
        sync.byMode             = (byte)ENHANCE_MODE.emENHANCE_MODE_MOUNTING;
        sync.byMoneyType        = 0;
        sync.byParam            = (byte)((byte)slotIndex << 4 | (byte)type);
        sync.byItemCount        = 0;
        sync.adwEquipIdEx1      = gemId;
        sync.dwEquipId          = equipId;

        Networking.KgNetAgent.Instance.Send(sync);
        // This broadcast fires straight after sending, before any server result has come back.
        Messenger<eGemOption>.Broadcast("GemOption",type);
        return true;
    }
    /// <summary>
    /// Uses SUITE mode with only the equip id. A success comes back through the SUITE branch of
    /// S2CEnhanceResult.
    /// </summary>
    public static bool ApplyAddRune(uint equipId)
    {
        Networking.ITEM_ENHANCE_APPLY_SYNC sync = new Networking.ITEM_ENHANCE_APPLY_SYNC();

        sync.ProtocolType = 125;
        sync.byMode = (byte)ENHANCE_MODE.emENHANCE_MODE_SUITE;
        sync.byMoneyType = 0;
        sync.byParam = 0;
        sync.byItemCount = 0;
        sync.dwEquipId = equipId;

        Networking.KgNetAgent.Instance.Send(sync);

        return true;
    }

    /// <summary>
    /// The equip position rides in byParam, and the materials go in adwItemId with their count cast
    /// to byte. dwEquipId is left at 0.
    /// </summary>
    public static bool ApplyEnhanceRideEquip(byte equipPos, List<uint> materialList)
    {
        Networking.ITEM_ENHANCE_APPLY_SYNC sync = new Networking.ITEM_ENHANCE_APPLY_SYNC();

        sync.ProtocolType = 125;
        sync.byMode = (byte)ENHANCE_MODE.emENHANCE_MODE_RIDE;
        sync.byMoneyType = 0;
        sync.byParam = equipPos;       
        sync.byItemCount = (byte)materialList.Count;
        sync.dwEquipId = 0;
        sync.adwItemId = materialList.ToArray();

        Networking.KgNetAgent.Instance.Send(sync);

        return true;
    }

    /// <summary>
    /// Key_EquipDevelop is broadcast for every mode. SUCCINCT and SUITE results then get extra
    /// handling below.
    /// </summary>
    public static void S2CEnhanceResult(Networking.ITEM_ENHANCE_RESULT_SYNC result)
    {
        Messenger<ENHANCE_MODE, int>.Broadcast("Key_EquipDevelop", (ENHANCE_MODE)result.byMode, result.byResult);
        Debug.Log(string.Format("S2CEnhanceResult({0})", result.byResult));
        // The waiting refine id is cleared whatever the result. Only a result of 1, with the
        // refine window closed or on another tab, broadcasts Key_EquipGC for the material, and
        // only if ItemManager still knows it.
        if (result.byMode == (byte)ENHANCE_MODE.emENHANCE_MODE_SUCCINCT)
        {
            if (CurRefineMaterailId > 0)
            {
                if (result.byResult == 1)
                {
                    //如果精炼界面没开，则直接销毁被精炼的装备。
                    UIEquipDevelop equipDevelop = UIManager.Instance.GetUIByName("UIEquipDevelop") as UIEquipDevelop;
                    // A null window, meaning the UI was never created, is treated the same as a
                    // window open on another tab.
                    if (equipDevelop == null || equipDevelop.GetComponent<UIBaseWindow>().curOpen != eFunctionType.EquipRefinement)
                    {
                        Item item = ItemManager.instance.GetItemByID(CurRefineMaterailId);
                        if (item != null)
                            Messenger<uint>.Broadcast("Key_EquipGC", CurRefineMaterailId);
                    }
                }

                CurRefineMaterailId = 0;
            }
        }
        else if (result.byMode == (byte)ENHANCE_MODE.emENHANCE_MODE_SUITE)
        {
            if (result.byResult == 1)
                Messenger<bool>.Broadcast("Key_EquipDevelopTips", UIEquipDevelopData.HasEquipDevelopTips());
        }
    }

    public static void S2CBreakUpResult(Networking.ITEM_S2C_BREAKUP_RESULT_SYNC result)
    {
        Messenger<int>.Broadcast("Key_EquipBreakUpResult", result.byResult);
    }

    static bool _AddBase(Item item, ItemPos pos)
    {
        switchItem.DropBase(item, pos);
        return true;
    }

    /// <summary>
    /// Places the item first, then updates the mesh, then applies its attributes through
    /// ModifyAttrib.
    /// </summary>
    static bool _AddEquip(Item item, ItemPos pos)
    {
        switchItem.DropEquip(item, pos);
        ChangeMesh(pos);

        ModifyAttrib(item, true);

        return true;
    }

    /// <summary>
    /// Takes the item out of its cell, then deletes it from ItemManager. No attributes are removed
    /// here.
    /// </summary>
    static bool _RemoveOnly(Item item, ItemPos pos)
    {
        switchItem.PickBase(item, pos);
        ItemManager.instance.Remove(item.id);
        return true;
    }

    /// <summary>
    /// Only sends the pickup request. No room or position map changes here.
    /// </summary>
    public static void PickUpObj(int objId)
    {
        Networking.KITEM_PICKUP_SYNC sync = new Networking.KITEM_PICKUP_SYNC();

        sync.ProtocolType   = 90;
        sync.nObjID         = objId;
        sync.nReserved      = 0;

        Networking.KgNetAgent.Instance.Send(sync);
    }


    public static void ChangeMesh(ItemPos pos)
    {
    }

    /// <summary>
    /// Does nothing without a player npc, with a null item, or when the item is broken.
    /// s2cChangeDurability handles the moments when an equipped item breaks or is repaired, so
    /// applying and removing stay paired.
    /// </summary>
    public static void ModifyAttrib(Item item, bool equip)
    {
        Npc owner = GameClient.Instance.mainPlayerNpc;
        if(owner == null || item == null)
            return;

        if (!item.IsEquipBroken)
        {
            if (equip)
            {
                ApplyBaseAttrib(item, owner);
                ApplyEnhanceAttrib(item, owner);
                ApplyRandomAttrib(item, owner);
            }
            else
            {
                RemoveBaseAttrib(item, owner);
                RemoveEnhanceAttrib(item, owner);
                RemoveRandomAttrib(item, owner);
            }
        }
    }

    /// <summary>
    /// Items that are not equipment are ignored. The item's own base attributes are applied first,
    /// then the base attributes of every socketed gem. RemoveBaseAttrib walks the same lists, so
    /// the two cancel out while the item and gems are unchanged.
    /// </summary>
    static void ApplyBaseAttrib(Item item, Npc npc)
    {
        if (!item.IsEquip)
            return;

        for (int i = 0; i < item.baseAtt.Length; i++)
        {
            MagicAttrib m = item.baseAtt[i];
            npc.ApplyMagicAttrib(m);
        }

        // 宝石属性
        if (item.gemData != null)
        {
            // Slots whose mGem is null are skipped.
            for (int i = 0; i < item.gemData.Length; i++)
            {
                Item gem = item.gemData[i].mGem;
                if (gem != null)
                {
                    for (int n = 0; n < gem.baseAtt.Length; n++)
                        npc.ApplyMagicAttrib(gem.baseAtt[n]);
                }
            }
        }
    }

    static void RemoveBaseAttrib(Item item, Npc npc)
    {
        if (!item.IsEquip)
            return;

        for (int i = 0; i < item.baseAtt.Length; i++)
        {
            MagicAttrib m = item.baseAtt[i];
            npc.RemoveMagicAttrib(m);
        }

        // 宝石属性
        if (item.gemData != null)
        {
            for (int i = 0; i < item.gemData.Length; i++)
            {
                Item gem = item.gemData[i].mGem;
                if (gem != null)
                {
                    for (int n = 0; n < gem.baseAtt.Length; n++)
                        npc.RemoveMagicAttrib(gem.baseAtt[n]);
                }
            }
        }
    }

    /// <summary>
    /// Counts equipped pieces per suite id. A removal at count 1 deletes the key, so the dictionary
    /// only holds positive counts. Removing a piece whose suite is not counted only logs a warning.
    /// Items that are not suite pieces are ignored, and no npc attributes change here.
    /// </summary>
    public static void ModifySuiteInfo(Item item, bool equip)
    {
        ItemSetting.BASICPROP_EQUIP_SUITE suiteInfo = item.info as ItemSetting.BASICPROP_EQUIP_SUITE;
        if (suiteInfo != null)
        {
            if (equip)
            {
                if (suiteCount.ContainsKey(suiteInfo.nSuiteID))
                {
                    suiteCount[suiteInfo.nSuiteID]++;
                }
                else
                {
                    suiteCount[suiteInfo.nSuiteID] = 1;
                }
            }
            else
            {
                int val = 0;
                if (suiteCount.TryGetValue(suiteInfo.nSuiteID, out val))
                {
                    if (val == 1)
                    {
                        suiteCount.Remove(suiteInfo.nSuiteID);
                    }
                    else
                    {
                        suiteCount[suiteInfo.nSuiteID]--;
                    }
                }
                else
                {
                    Debug.LogWarningFormat("Don't find suitid : {0} of {1} to pick",suiteInfo.nSuiteID, item.info.szName);
                }
            }
        }
    }

    /// <summary>
    /// First, for each suite in org, tiers whose nNum lies above the suiteCount value and at or
    /// below the org value are removed. For example, with org {7:3}, suiteCount {7:1} and tiers at
    /// 2 and 4, only tier 2 is removed. Second, for each suite in suiteCount but not in org, every
    /// tier at or below its count is applied. Suites in both dictionaries are not reapplied.
    /// </summary>
    static void ModifySuiteMagicAttrib(Dictionary<int, int> org, Npc npc)
    {
        //Remove...
        Dictionary<int, int>.Enumerator onceiter = org.GetEnumerator();
        while (onceiter.MoveNext())
        {
            ItemSetting.BASICPROP_SUITEINFO suiteInfo = ItemSetting.GetSuiteInfo(onceiter.Current.Key);
            int newSuiteNum = onceiter.Current.Value;
            int oldSuiteNum = 0;
            if (suiteCount.ContainsKey(onceiter.Current.Key))
            {
                oldSuiteNum = suiteCount[onceiter.Current.Key];
            }

            for (int n = 0; n < suiteInfo.arySuite.Length; n++)
            {
                if (suiteInfo.arySuite[n].nNum > oldSuiteNum
                    && suiteInfo.arySuite[n].nNum <= newSuiteNum)
                {
                    MagicAttrib attrib = new MagicAttrib();
                    attrib.attribType = suiteInfo.arySuite[n].nAttrib;
                    attrib.value = suiteInfo.arySuite[n].aryValue;
                    npc.RemoveMagicAttrib(attrib);
                }
            }
        }

        //Add attribute...
        Dictionary<int, int>.Enumerator twiceiter = suiteCount.GetEnumerator();
        // The suiteCount example {9:2}, with tiers at 2 and 4 and no key 9 in org, applies tier 2
        // only.
        while (twiceiter.MoveNext())
        {
            if (org.ContainsKey(twiceiter.Current.Key))
                continue;

            ItemSetting.BASICPROP_SUITEINFO suiteInfo = ItemSetting.GetSuiteInfo(twiceiter.Current.Key);
            for (int n = 0; n < suiteInfo.arySuite.Length; n++)
            {
                if (twiceiter.Current.Value >= suiteInfo.arySuite[n].nNum)
                {
                    MagicAttrib attrib = new MagicAttrib();
                    attrib.attribType = suiteInfo.arySuite[n].nAttrib;
                    attrib.value = suiteInfo.arySuite[n].aryValue;
                    npc.ApplyMagicAttrib(attrib);
                }
            }
        }
    }

    /// <summary>
    /// Applies every tier whose nTimes is at or below the current enhance level. For example,
    /// enhance 5 with tiers 3, 5 and 7 applies 3 and 5. RemoveEnhanceAttrib uses the same test, so
    /// the level must be unchanged between the two calls for them to cancel.
    /// </summary>
    static void ApplyEnhanceAttrib(Item item, Npc npc)
    {
        if (!item.IsEquip)
            return;

        for (int i = 0; i < item.enhanceAtt.Length; i++)
        {
            EnhanceMaSet baseAttrib = item.enhanceAtt[i];
            if (item.enhanceAtt[i].nTimes <= item.enhance)
            {
                npc.ApplyMagicAttrib(baseAttrib.sMagicAttrib);
            }
        }
    }

    static void RemoveEnhanceAttrib(Item item, Npc npc)
    {
        if (!item.IsEquip)
            return;

        for (int i = 0; i < item.enhanceAtt.Length; i++)
        {
            EnhanceMaSet baseAttrib = item.enhanceAtt[i];
            if (item.enhanceAtt[i].nTimes <= item.enhance)
            {
                npc.RemoveMagicAttrib(baseAttrib.sMagicAttrib);
            }
        }
    }

    /// <summary>
    /// Only entries with bActive set are applied, and RemoveRandomAttrib tests the same flag.
    /// </summary>
    static void ApplyRandomAttrib(Item item, Npc npc)
    {
        if (!item.IsEquip)
            return;

        for (int i = 0; i < item.randMaAtt.Length; i++)
        {
            RandomMaSet baseAttrib = item.randMaAtt[i];
            if (baseAttrib.bActive)
            {
                npc.ApplyMagicAttrib(baseAttrib.sMagicAttrib);
            }
        }
    }

    static void RemoveRandomAttrib(Item item, Npc npc)
    {
        if (!item.IsEquip)
            return;

        for (int i = 0; i < item.randMaAtt.Length; i++)
        {
            RandomMaSet baseAttrib = item.randMaAtt[i];
            if (baseAttrib.bActive)
            {
                npc.RemoveMagicAttrib(baseAttrib.sMagicAttrib);
            }
        }
    }

    /// <summary>
    /// Starts from canUseNum and subtracts each occupied cell in the grid. For example, 30 usable
    /// with 12 occupied gives 18. The result goes below zero if more cells are occupied than
    /// canUseNum. The loop names are swapped, but GetCell still gets the column (bounded by width)
    /// first.
    /// </summary>
    public static int GetLeftNum(ITEM_ROOM room)
    {

        ItemRoom bagItem = GetRoom(room);

        int left = bagItem.canUseNum;
        for (int y = 0; y < bagItem.width; y++)
        {
            for (int x = 0; x < bagItem.height; x++)
            {
                if (bagItem.GetCell(y, x) > 0)
                    left--;
            }
        }

        return left;
    }

    /// <summary>
    /// Equipped items sit in row 0 at column equipPos, so 0 means the slot is empty.
    /// </summary>
    public static uint GetEquip(int equipPos)
    {
        return GetRoom(ITEM_ROOM.EQUIP).GetCell(equipPos, 0);
    }

    public static void UpdateRideHorse(emRIDEMODE eRideMode, Npc npc)
    {
        npc.SetRideHorse(eRideMode);
    }

    /// <summary>
    /// Records whether the item was broken before updating its durability. Attributes change only
    /// for items in EQUIP and only when the broken state flips: repair applies them, breaking
    /// removes them. The npc passed in receives those changes.
    /// </summary>
    public static void s2cChangeDurability(Networking.ITEM_DURABILITY_CHANGE psSync,Npc npc)
    {
        Item item = ItemManager.instance.GetItemByID(psSync.uiItemID);
        if (item != null)
        {
            bool wasBrocken = item.IsEquipBroken;
            item.SetDurability(psSync.nCurDur, psSync.nCurMaxDur);

            ItemPos itemPos;
            if (allItems.TryGetValue(item.id, out itemPos))
            {
                if (itemPos.room == ITEM_ROOM.EQUIP)
                {
                    if (wasBrocken && !item.IsEquipBroken)
                    {
                        ApplyBaseAttrib(item, npc);
                        ApplyEnhanceAttrib(item, npc);
                        ApplyRandomAttrib(item, npc);
                    }
                    else if (!wasBrocken && item.IsEquipBroken)
                    {
                        RemoveBaseAttrib(item, npc);
                        RemoveEnhanceAttrib(item, npc);
                        RemoveRandomAttrib(item, npc);
                    }
                }
                // Sent only when the item's position is known. Key_DurabilityChange below goes out
                // for any item ItemManager knows.
                Messenger<ITEM_ROOM, ITEM_ROOM>.Broadcast("UpdateItemRoom", itemPos.room, itemPos.room);
            }
            Messenger<uint>.Broadcast("Key_DurabilityChange", item.id);
        }
    }

    /// <summary>
    /// Builds a key from the server id and the player name, giving each character on each server
    /// its own flags. It is empty when the player or the server info is missing, and the getter and
    /// IsSelPropQuality then treat auto-decompose as off.
    /// </summary>
    static string GetEquipAutoDecomposeStateString()
    {
        Npc player = Player.me.GetNpc();
        ServerInfo curserinfo = ServerLstMgr.Instance.mCurServerInfo;
        if (player != null && curserinfo != null)
        {
            return string.Format("AutoDec_{0}_{1}", curserinfo.nSvrId, player.name);
        }
        return string.Empty;
    }

    /// <summary>
    /// Bit 30 of the stored int is the master switch, and the lower bits, indexed by PropQuality,
    /// select qualities. For example, 0x40000004 reads as on. The setter writes and saves only when
    /// the value actually changes.
    /// </summary>
    public static bool IsAutoDecomposeEquip
    {
        get
        {
            string key = GetEquipAutoDecomposeStateString();
            if(!string.IsNullOrEmpty(key))
            {
                int val = PlayerPrefs.GetInt(key, 0);
                int mask = 1 << 30;
                return (val & mask) > 0;
            }
            return false;
        }
        set
        {
            string key = GetEquipAutoDecomposeStateString();
            if(!string.IsNullOrEmpty(key))
            {
                int val = PlayerPrefs.GetInt(key, 0);
                int sel = GetBitValue(val, 30, value);
                if(sel != val)
                {
                    PlayerPrefs.SetInt(key, sel);
                    PlayerPrefs.Save();
                }
            }
        }
    }

    /// <summary>
    /// Does nothing below the VIP threshold. Otherwise it sets or clears bit (int)pq, and for
    /// Orange it also sets bit 5 to the same state. PlayerPrefs is written only if the value
    /// changed.
    /// </summary>
    public static void SetEquipAutoDecomposeState(PropQuality pq, bool state)
    {
        int vipLevel = Player.me.curVipLevel;
        if (vipLevel >= ConstDefineMgr.Instance.EquipAutoDecomposeVip)
        {
            string key = GetEquipAutoDecomposeStateString();
            int val = PlayerPrefs.GetInt(key, 0);
            int sel = GetBitValue(val, (int)pq, state);
            if (pq == PropQuality.Orange)
            {
                sel = GetBitValue(sel, 5, state);
            }
            if (sel != val)
            {
                PlayerPrefs.SetInt(key, sel);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Example: val 0b1010 with bitIndex 0 and state true gives 0b1011; bitIndex 1 with state false
    /// gives 0b1000.
    /// </summary>
    static int GetBitValue(int val, int bitIndex, bool state)
    {
        int mask = (1 << bitIndex);

        if (state)
        {
            val |= mask;
        }
        else
        {
            val &= ~mask;
        }
        return val;
    }

    /// <summary>
    /// All three must hold: the VIP threshold is met, the master bit 30 is on, and the quality's
    /// bit is set.
    /// </summary>
    static bool CanEquipAutoDecompose(PropQuality pq)
    {
        int vipLevel = Player.me.curVipLevel;
        return vipLevel >= ConstDefineMgr.Instance.EquipAutoDecomposeVip && IsAutoDecomposeEquip && IsSelPropQuality(pq);
    }

    /// <summary>
    /// Reads the quality's own bit only; the master bit 30 is not checked here.
    /// </summary>
    public static bool IsSelPropQuality(PropQuality pq)
    {
        string key = GetEquipAutoDecomposeStateString();
        if (!string.IsNullOrEmpty(key))
        {
            int val = PlayerPrefs.GetInt(key, 0);
            int mask = 1 << (int)pq;
            val &= mask;
            return val > 0;
        }
        return false;
    }

    /// <summary>
    /// Auto-decomposes a new piece of equipment by comparing it with the item equipped in the
    /// matching slot. An empty slot or a refinement attribute (HasRefinementAtt) means no
    /// decompose. A faction requirement the player does not meet skips the battle-point comparison.
    /// Otherwise a higher baseBattlePoint on the new item keeps it; for example, equipped 500
    /// against new 450 decomposes, but new 600 is kept. Returns true once a breakup request has
    /// been sent.
    /// </summary>
    public static bool DecomposeEquip(Item item)
    {
        //自动分解
        if (item.IsEquip && item.CanBeAdvanced && CanEquipAutoDecompose(item.info.mPropQuality))
        {
            int equipPos = ItemManager.GetEquipPos(item.index.nDetailType);

            ItemRoom equipRoom = GetRoom(ITEM_ROOM.EQUIP);
            uint equipId = equipRoom.GetCell(equipPos, 0);
            Item equipItem = ItemManager.instance.GetItemByID(equipId);
            if (equipItem != null)
            {
                bool hasRefinement = UIEquipDevelopData.HasRefinementAtt(equipItem, item);

                if (!hasRefinement)
                {
                    bool canDecompose = true;
                    bool compareBattleAtt = true;
                    ItemSetting.BPT_EQUIP_REQATTR[] aryReq = ((item.info as ItemSetting.BASICPROP_EQUIPMENT)).aryReq;
                    // Stops at the first faction requirement. The comparison stays on when the
                    // player's faction matches it, and also when there is no faction requirement
                    // at all.
                    for (int j = 0; j < aryReq.Length; j++)
                    {
                        if (aryReq[j].eType == KE_ITEM_REQUIREMENT.emEQUIP_REQ_FACTION)
                        {
                            if (Player.me.GetFactionId() == aryReq[j].nValue)
                            {
                                break;
                            }
                            compareBattleAtt = false;
                            break;
                        }
                    }

                    if (canDecompose)
                    {
                        if (compareBattleAtt && equipItem.baseBattlePoint < item.baseBattlePoint)
                        {
                            canDecompose = false;
                        }
                    }

                    if (canDecompose)
                    {
                        ApplyBreakUp(new List<uint>() { item.id });
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
