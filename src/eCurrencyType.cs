
/// <summary>
/// -1 is unknown, so a default 0 reads as the first currency.
/// </summary>
public enum eCurrencyType
{
	EC_UnKnown			        = -1,
	/// <summary>
	/// The rest count up from 0 in the order listed, so moving a line changes the values sent.
	/// </summary>
	EC_TYPE_RENMINBI			= 0, // 人民币
	EC_TYPE_XIANYU				    , // 仙玉
	EC_TYPE_LINGYU				    , // 灵玉
	EC_TYPE_JINBI				    , // 金币
	EC_TYPE_YINBI				    , // 银币
	EC_TYPE_Exp                     , // 经验
    EC_Type_XIAYI                   , // 侠义
    EC_Type_WUXUN                   , // 战功
    EC_Type_FAMILYDONATE            , // 帮会贡献
    EC_Type_FAMILYMONEY             , // 帮会铜钱
    EC_TYPE_JiangHun                , // 江魂币
    EC_TYPE_CuLian                  , // 淬炼石
    EC_TYPE_JiangXin                , // 匠心
    EC_TYPE_XunBaoBi                , // 寻宝比
	EC_TYPE_FAMLITYBATTLEPOINT		, // 家族战斗力
}
