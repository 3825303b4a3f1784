// CHATLNK_BEGIN，添加链接类型请修改到eChatLinkType中，原则: item + num
public enum eChatLinkType
{
    none = 0,
    item,   // 物品链接
    roleInfo,   // 玩家信息
    rolePos,//玩家定位
    teamInfo,//队伍招募信息
    im,//跳转到玩家
    followBattle,//跟随战斗房间
    wardrobe,//点击链接info打开游戏内的ui
    guessGameHelpReq,//猜灯谜求助
    guessGameHelpResp,//回答灯谜
    expression,//表情
    familyinfo,//帮派信息
    exchangesell,//寄售信息
    familySeekHelp,//邀请神兽降临
    pet,//宠物链接
    serverIndex,//游戏服务器链接
}
// CHATLNK_END，添加链接类型请修改到eChatLinkType中，原则: item + num
