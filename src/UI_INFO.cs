
/// <summary>
/// Implicit from SELECTDIALOG = 0, so order sets the values; COUNT gives the number of entries and
/// must stay last.
/// </summary>
public enum UI_INFO
{
    /// <summary>
    /// Inserting a member shifts every id after it, which would break any peer that uses the same
    /// numbering.
    /// </summary>
    SELECTDIALOG = 0,	// 选择对话
    FACETALK,			// 头顶对话
    NOTEINFO,			// 气泡TIP
    MSGINFO,			// 主菜单TIP
    NEWSMSG,			// 消息
    OPENITEMBUSSINESS,	// 交易
    DORECIPE,			// 配方合成vv
    SYNCLIFESKILL,		// 同步生活技能
    SYNCRECIPELIST,		// 残留配方
    DORECIPERESULT,		// 配方合成结果
    STOPPRODUCE,		// 通知取消采集
    PROGRESSBAR,		// 开始采集进度条
    STOPTASKPROCESSTAG,	// 通知取消任务流程
    STOPGENERALPROCESS,	// 通知取消通用流程
    ITEMGIFT,			// 物品赠送信息组
    ENHANCE,			// 强化 _CS
    INPUT,				// 通用输入框请求
    COMPOSEEX,			// 合成
    SKILLLEARN,			// 帮助学习技能
    COLORATION,			// 染色
    COMPOSE_CARD,		// 合卡
    OPENDICEUI,         // 打开玩骰子界面
    PLAYMUSIC,          // 播放音乐
    SYNCSERVERTIME,     //时间同步
    SYNCTEMPSKILL,      //同步临时技能
    NOCHANGESPEED,      //解开游戏速度修正状态
    FORBIDSKILL,        //禁止技能
    SETIMMEDIATELYSKILL,//设置即时技
    COUNT
}
