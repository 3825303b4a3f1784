/// <summary>
/// Declares item enumerations: binding types, equipment and medicine detail types, extra-bag sizes,
/// genres and storage rooms. The equipment detail types and the rooms end with a member one past
/// the highest value, which can size arrays.
/// </summary>
public enum ITEM_BINDTYPE
{
    emITEM_BIND_NONE = 0,
    emITEM_BIND_GET = 1,
    emITEM_BIND_EQUIP = 2,
    emITEM_BIND_OWN = 3,
    emITEM_BIND_DEALING = 4,
}

public enum ITEM_EQUIP_DETAILTYPE
{
    equip_meleeweapon = 1,
    equip_rangeweapon = 2,
    equip_armor = 3,
    equip_ring = 4,
    equip_necklace = 5,
    equip_amulet = 6,
    equip_boots = 7,
    equip_belt = 8,
    equip_helm = 9,
    equip_cuff = 10,
    equip_pendant = 11,
    equip_horse = 12,
    equip_mask = 13,
    equip_book = 14,
    equip_zhen = 15,
    equip_signet = 16,
    equip_mantle = 17,
    equip_chop = 18,
    equip_token = 19,
    equip_wrap_helm = 20,
    equip_wrap_coat = 21,
    equip_wrap_bottoms = 22,
    equip_wrap_belt = 23,
    equip_wrap_boots = 24,
    equip_wrap_back = 25,
    equip_wrap_mask = 26,
    equip_wrap_face = 27,
    equip_wrap_headdress = 28,
    /// <summary>
    /// Values start at 1, so equip_detailnum, 29, counts 28 types. An array indexed by value needs
    /// 29 slots, with slot 0 unused.
    /// </summary>
    equip_detailnum = 29,
}

public enum ITEM_EXTBAG_DETAILTYPE
{
    /// <summary>
    /// Values are not cell counts: extbag_4cell is 1 and extbag_20cell is 9.
    /// </summary>
    extbag_4cell = 1,
    extbag_6cell = 2,
    extbag_8cell = 3,
    extbag_10cell = 4,
    extbag_12cell = 5,
    extbag_14cell = 6,
    extbag_16cell = 7,
    extbag_18cell = 8,
    extbag_20cell = 9,
}

public enum ITEM_GENRE
{
    item_equip_general = 1,
    item_equip_purple = 2,
    item_equip_gold = 3,
    item_equip_green = 4,
    item_equip_wrap = 5,
    item_equip_half_purple = 6,
    /// <summary>
    /// Values jump from 6 to 17, so 7 to 16 name no genre.
    /// </summary>
    item_medicine = 17,
    item_script = 18,
    item_skill = 19,
    item_quest = 20,
    item_extbag = 21,
    item_stuff = 22,
    item_plan = 23,
    item_Collection = 24,
    item_Rune = 25,
    item_Gem = 26,
}

public enum ITEM_MEDICINE_DETAILTYPE
{
    medicine_blood = 1,
    medicine_mana = 2,
    medicine_both = 3,
    medicine_stamina = 4,
    medicine_antipoison = 5,
    /// <summary>
    /// medicine_detailnum shares 5 with medicine_antipoison, so a switch cannot label both, and
    /// ToString on 5 may return either name.
    /// </summary>
    medicine_detailnum = 5,
}

public enum ITEM_ROOM
{
    NONE = -1,
    EQUIP = 0,
    EQUIPEX = 1,
    MAINBAG = 2,
    REPOSITORY = 3,
    EXTBAGBAR = 4,
    EXTBAG1 = 5,
    EXTBAG2 = 6,
    EXTBAG3 = 7,
    EXTREP1 = 8,
    EXTREP2 = 9,
    EXTREP3 = 10,
    EXTREP4 = 11,
    EXTREP5 = 12,
    MAIL = 13,
    TRADE = 14,
    TRADECLIENT = 15,
    GIFT = 16,
    ENHANCE_EQUIP = 17,
    ENHANCE_ITEM = 18,
    BREAKUP = 19,
    RECYCLE = 20,
    AUCTION = 21,
    COMPOSE_EX = 22,
    PARTNER_FEED = 23,
    TOTALEXBAG = 24,
    COLORATION = 25,
    COMPOSE_STUFF = 26,
    CLOSE_CHEST1 = 27,
    CLOSE_CHEST2 = 28,
    CLOSE_CHEST3 = 29,
    CLOSE_CHEST4 = 30,
    CLOSE_CHEST5 = 31,
    CONVERT_EQUIP = 32,
    WRAP_DEFERRAL = 33,
    QLY_EXCHANGE = 34,
    INHERIT_EXTENT = 35,
    ZHENFA = 36,
    /// <summary>
    /// NUM is 37, one past ZHENFA, so an array of rooms indexed by value needs 37 slots; NONE at -1
    /// falls outside it.
    /// </summary>
    NUM = 37,
}
