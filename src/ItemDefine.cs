/// <summary>
/// Holds fixed grid sizes for item storage areas, each given as a width and height pair, plus a few
/// standalone limits. An area's slot count is width times height: the main bag holds 5 × 30 = 150
/// slots and the repository 5 × 20 = 100. These are compile-time constants, so code in other
/// assemblies that references them must be rebuilt when a value changes.
/// </summary>
public class ItemDefine
{
    public const int ROOM_EQUIP_WIDTH = 27;

    public const int ROOM_EQUIP_HEIGHT = 1;

    public const int ROOM_EQUIPEX_WIDTH = 10;

    public const int ROOM_EQUIPEX_HEIGHT = 1;

    public const int ROOM_MAINBAG_WIDTH = 5;

    public const int ROOM_MAINBAG_HEIGHT = 30;

    public const int ROOM_REPOSITORY_WIDTH = 5;

    public const int ROOM_REPOSITORY_HEIGHT = 20;

    public const int ROOM_CLOTHESCHEST_WIDTH = 5;

    public const int ROOM_CLOTHESCHEST_HEIGHT = 6;

    public const int ROOM_EXTBAGBAR_WIDTH = 3;

    public const int ROOM_EXTBAGBAR_HEIGHT = 1;

    public const int ROOM_EXTBAG_WIDTH = 6;

    public const int ROOM_EXTBAG_HEIGHT = 4;

    public const int ROOM_EXTREP_WIDTH = 5;

    public const int ROOM_EXTREP_HEIGHT = 20;

    public const int ROOM_MAIL_WIDTH = 1;

    public const int ROOM_MAIL_HEIGHT = 1;

    public const int ROOM_TRADE_WIDTH = 3;

    public const int ROOM_TRADE_HEIGHT = 5;

    public const int ROOM_GIFT_WIDTH = 6;

    public const int ROOM_GIFT_HEIGHT = 4;

    public const int ROOM_ENHANCE_EQUIP_WIDTH = 1;

    public const int ROOM_ENHANCE_EQUIP_HEIGHT = 1;

    public const int ROOM_ENHANCE_ITEM_WIDTH = 4;

    public const int ROOM_ENHANCE_ITEM_HEIGHT = 4;

    public const int ROOM_BREAKUP_WIDTH = 1;

    public const int ROOM_BREAKUP_HEIGHT = 1;

    public const int ROOM_RECYCLE_WIDTH = 5;

    public const int ROOM_RECYCLE_HEIGHT = 4;

    public const int ROOM_AUCTION_WIDTH = 1;

    public const int ROOM_AUCTION_HEIGHT = 1;

    public const int ROOM_COMPOSE_WIDTH = 1;

    public const int ROOM_COMPOSE_HEIGHT = 4;

    public const int ROOM_PARTNER_FEED_WIDTH = 8;

    public const int ROOM_PARTNER_FEED_HEIGHT = 1;

    public const int ROOM_STALL_WIDTH = 6;

    public const int ROOM_STALL_HEIGHT = 6;

    /// <summary>
    /// Gives 10 × 6 = 60 slots.
    /// </summary>
    public const int ROOM_TOTALEXBAG_WIDTH = 10;

    public const int ROOM_TOTALEXBAG_HEIGHT = 6;

    public const int ROOM_COLORAIOTN_WIDTH = 1;

    public const int ROOM_COLORAIOTN_HEIGHT = 1;

    public const int ROOM_COMPOSE_CARD_WIDTH = 4;

    public const int ROOM_COMPOSE_CARD_HEIGHT = 1;

    public const int ROOM_COMPOSE_RESULT_WIDTH = 1;

    public const int ROOM_COMPOSE_RESULT_HEIGHT = 1;

    /// <summary>
    /// Stands apart from the width and height pairs and is smaller than ROOM_REPOSITORY_HEIGHT of
    /// 20.
    /// </summary>
    public const int ROOM_REPOSITORY_MAX_ROW = 12;

    /// <summary>
    /// A single count rather than a grid; the clothes chest grid above is 5 × 6 = 30 slots.
    /// </summary>
    public const int ROOM_CLOTHSECHEST_MAX_COUNT = 200;

    public const int ROOM_CONVERT_EQUIP_WIDTH = 1;

    public const int ROOM_CONVERT_EQUIP_HEIGHT = 1;

    public const int ROOM_WRAP_DEFERRAL_WIDTH = 4;

    public const int ROOM_WRAP_DEFERRAL_HEIGHT = 2;

    public const int ROOM_QLY_EXCHANGE_WIDTH = 1;

    public const int ROOM_QLY_EXCHANGE_HEIGHT = 1;

    public const int ROOM_INHERIT_EXTENT_WIDTH = 1;

    public const int ROOM_INHERIT_EXTENT_HEIGHT = 1;

    public const int ROOM_ZHENFA_WIDTH = 1;

    public const int ROOM_ZHENFA_HEIGHT = 1;

    /// <summary>
    /// A separate height value for the main bag, apart from ROOM_MAINBAG_HEIGHT of 30; at width 5,
    /// ten rows come to 50 slots.
    /// </summary>
    public const int ROOM_MAINBAG_HEIGHT_EXT = 10;

    /// <summary>
    /// Likewise for the repository: 17 rows at width 5 come to 85 slots.
    /// </summary>
    public const int ROOM_REPOSITORY_HEIGHT_EXT = 17;
}
