
/// <summary>
/// Explicit from 1 to 12; REWARD_Type_Max takes 13.
/// </summary>
public enum eRewardType
{
    REWARD_Type_None = 0,
    REWARD_Type_Exp = 1,		//经验，可设置经验倍率
    REWARD_Type_Jinbi = 2,		//绑定金币
    REWARD_Type_Yinbi = 3,		//绑定银币
    REWARD_Type_Xianyu = 4,		//绑定仙玉
    REWARD_Type_Lingyu = 5,		//元宝
    REWARD_Type_Item = 6,		//物品
    REWARD_Type_XiaYi = 7,      //侠义
    REWARD_Type_WuXun = 8,      //战功
    REWARD_Type_FamilyDonate = 9,   //帮会贡献
    REWARD_Type_FamilyMoney = 10,   //帮会铜币
    REWARD_Type_CuLian = 11,        // 淬炼石
    REWARD_Type_JiangXin = 12,      // 匠心
    REWARD_Type_Max,
}
