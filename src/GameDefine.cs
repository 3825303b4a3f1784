/*
 * Gathers the client's shared constants: protocol versions, skill and map ids, name lengths, and
 * item, NPC and faction limits. It also builds packed keys for task values. MakeInt forms each key
 * from a low 16-bit index and a high 16-bit group, using group 2025 for most keys and group 2083
 * for the VIP keys.
 */
using UnityEngine;

/// <summary>
/// Has no instance data, because every member is const or static, so the struct only serves as a
/// holder of named values.
/// </summary>
internal struct GameDefine
{
	public const int SKILL_ID_FLY = 2320;

	public const int SKILL_ID_JUMP = 513;

	public const int KPROTOCOL_VERSION = 57;

	public const int BISHOP_PROTOCOL_VERSION = 3;

	public const int BORN_MAP_ID = 1101;

	public const int _NAME_LEN = 32;

	public const int __KD_MAX_TITLE_NAME_LENGTH = 128;

	public const float SEND_RUN_INTERVAL = 0.1f;

	public const int DISTANT_SQR_RANGE = 5000000;

	public const int DISTANT_SQR_NEAR = 50000;

	public const int KD_MAGIC_INVALID = 0;

	public const int KD_MAGIC_VALUE_NUM = 3;

	public const int KD_ITEM_INVALID_TYPE = 0;

	public const int KD_ITEM_MAX_STACK_COUNT = 1;

	public const int KD_ITEM_NO_SERIES_LIMIT = -1;

	public const int KD_ITEM_NO_LEVEL_LIMIT = 0;

	public const int KD_ITEM_NO_BIND_LIMIT = -1;

	public const int KD_ITEM_NO_TIMEOUT_LIMIT = -1;

	public const int KD_ITEM_INVALID_SUITEID = 0;

	public const int KD_ITEM_MIN_LEVEL = 1;

	public const int KD_ITEM_MAX_EQUIP_LEVEL = 100;

	public const int KD_ITEM_MAX_EQUIP_ENHANCE = 30;

	public const int KD_ITEM_MAX_EQUIP_MUTATION = 2;

	public const int KD_ITEM_MAX_EQUIP_ENHANCE_RES = 8;

	public const int KD_ITEM_ABRADE_SECOND = 5;

	public const int KD_ITEM_ABRADE_PRE_TIME = 2;

	public const int KD_ITEM_MAX_RANDATTRIB_LEVEL = 300;

	public const int MAXMUTATUIONNUM = 2;

	public const int MAXENHANCENUM = 8;

	public const int MAXRECORVECURRENCYNUM = 2;

	public const int KD_ITEM_COUNT_GENINFO = 12;

	public const int KD_ITEM_COUNT_BASE = 10;

	public const int KD_ITEM_COUNT_REQ = 6;

	public const int KD_ITEM_COUNT_RANDOM = 6;

	public const int KD_ITEM_COUNT_ENHANCE = 8;

	public const int KD_ITEM_COUNT_RIDE = 1;

	public const int KD_ITEM_COUNT_SUITE = 4;

	public const int KD_ITEM_COUNT_EXTPARAM = 20;

	public const int KD_ITEM_COUNT_SOCKET = 6;

	public const int PLAYER_MALE_NPCTEMPLATEID = 65535;

	public const int PLAYER_FEMALE_NPCTEMPLATEID = 65534;

	public const int MAX_NPCSTYLE = 65535;

	public const int MAX_NPCAISTYLE = 65535;

	public const int KD_MAX_FACTION = 12;

	public const int KD_FACTION_NONE = 0;

	public const int KD_FACTION_MAX_ROUTE = 3;

	public const int KD_FACTION_ROUTE_MAX_SKILL = 20;

	public const int KD_FACTION_ROUTE_NONE = 0;

	public const int FRESHMAN_LIMIT = 20;

	public const int AUCTION_SHOW_TIME = 600;

	public const int TASK_BIT_DAY_VALUE = 2025;

	public const int TASK_BIT_WEEK_VALUE = 2083;

	/// <summary>
	/// Each key in this group puts its index in the low half and 2025 in the high half; 2025
	/// matches TASK_BIT_DAY_VALUE. Index 11 is not used in this group.
	/// </summary>
	public static int TASKVALUE_BINDCOIN = GameDefine.MakeInt(1, 2025);

	public static int TASKVALUE_MACHINECOIN = GameDefine.MakeInt(2, 2025);

	public static int TASKVALUE_BINDMONEY = GameDefine.MakeInt(3, 2025);

	public static int TASKVALUE_MONEY = GameDefine.MakeInt(4, 2025);

	public static int TASKVALUE_CHARMVALUE = GameDefine.MakeInt(5, 2025);

	public static int TASKVALUE_CHARMLEVEL = GameDefine.MakeInt(6, 2025);

	public static int TASKVALUE_XIAYI = GameDefine.MakeInt(7, 2025);

	public static int TASKVALUE_WUXUN = GameDefine.MakeInt(8, 2025);

	public static int TASKVALUE_FAMILYDONATE = GameDefine.MakeInt(9, 2025);

	public static int TASKVALUE_JIANGHUN = GameDefine.MakeInt(10, 2025);

	public static int TASKVALUE_CULIAN = GameDefine.MakeInt(12, 2025);

	public static int TASKVALUE_JIANGXIN = GameDefine.MakeInt(13, 2025);

	public static int TASKVALUE_ZHUANPAN = GameDefine.MakeInt(14, 2025);

	public static int TASKVALUE_FAMILYBATTLEPOINT = GameDefine.MakeInt(15, 2025);

	/// <summary>
	/// These keys use 2083 (TASK_BIT_WEEK_VALUE) as the high half, so VIPTIME differs from JIANGHUN
	/// even though both have low index 10.
	/// </summary>
	public static int TASKVALUE_VIPTIME = GameDefine.MakeInt(10, 2083);

	public static int TASKVALUE_VIPTIMELIMITLEVEL = GameDefine.MakeInt(11, 2083);

	/// <summary>
	/// These two are static but not const or readonly, so unlike the values above they can be
	/// reassigned at run time.
	/// </summary>
	public static float CORRECT_SYNC_RANGE = 22f;

	public static float MAX_SYNC_TIMES_NPC = 6f;

	/// <summary>
	/// Masks a and b to 16 bits, then puts a in bits 0 to 15 and b in bits 16 to 31. For example,
	/// MakeInt(1, 2025) = 2025 × 65536 + 1 = 132710401. The shift binds tighter than |, and a high
	/// half of 32768 or more sets the sign bit, so the int comes out negative.
	/// </summary>
	public static int MakeInt(int a, int b)
	{
		return (ushort)(a & 65535) | (ushort)(b & 65535) << 16;
	}
}
