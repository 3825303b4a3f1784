/*
 * Relation requests sent from client to server, numbered from 1 so that 0 matches no member. The
 * first fifteen take implicit values 1 to 15. From ADD_GROUP on, values are written out as 16 to
 * 27, continuing the same sequence without a gap.
 */
namespace Relations
{
    #region Enum KERELATION_C2S_PROTOTYPE

    /// 客户端发往服务的关系相关协议
    public enum KERELATION_C2S_PROTOTYPE
    {
        emKRELATION_C2S_PROTO_ADDRELATION = 1,          // 增加关系
        emKRELATION_C2S_PROTO_DELRELATION,              // 删除关系
        emKRELATION_C2S_PROTO_REQUESTTEACHER,           // 弟子申请拜师
        emKRELATION_C2S_PROTO_REQUESTSTUDENT,           // 老师申请收徒
        emKRELATION_C2S_PROTO_SEARCHTEACHER,            // 请求查询导师列表
        emKRELATION_C2S_PROTO_SEARCHSTUDENT,            // 请求徒弟列表
        emKRELATION_C2S_PROTO_SETTRAININGOPTION,        // 设置师生开关信息
        emKRELATION_C2S_PROTO_GETTRAININGOPTION,        // 请求师生开关信息
        emKRELATION_C2S_PROTO_REPLYTEACHERREQ,          // 回复拜师请求
        emKRELATION_C2S_PROTO_REPLYSTUDENTREQ,          // 回复出师请求
        emKRELATION_C2S_PROTO_TRAININGVIEWINFO,         // 拜师师徒关系查看通告
        emKRELATION_C2S_PROTO_TRAININGLEFTCHECKINTIME,  // 滞留徒弟许诺列表
        emKRELATION_C2S_PROTO_TRAININGMAKEFRIEND,       // 师徒给好友发送短信
        emKRELATION_C2S_PROTO_TRAININGAPPLY,            // 老师请求查看师徒关系
        emKRELATION_C2S_PROTO_WISHTEACHERCOMEHERE,      // 讨导师来
        /// <summary>
        /// The explicit 16 equals the implicit value after WISHTEACHERCOMEHERE (15). A member
        /// inserted above would shift the implicit ones up to 16 while this and every later
        /// explicit value stays fixed, leaving two members equal.
        /// </summary>
        emKRELATION_C2S_PROTO_ADD_GROUP        = 16,// 请求添加自定义组
        emKRELATION_C2S_PROTO_ERASE_GROUP      = 17,// 请求删除自定义组
        emKRELATION_C2S_PROTO_RENAME_GROUP     = 18,// 请求重命名自定义组
        emKRELATION_C2S_PROTO_CHANGE_GROUP     = 19,// 改变好友所在组
        emKRELATION_C2S_PROTO_REQUEST_ADD_FRIEND= 20, // 请求添加好友
        emKRELATION_C2S_PROTO_REPLY_ADD_FRIEND  = 21, // 回复添加好友请求
        emKRELATION_C2S_PROTO_DISCARD_DEL_FRIEND = 22,//丢弃删除好友的请求
        emKRELATION_C2S_PROTO_SOMEPLAYER_FEATURE = 23,//设置玩家对系统的协议
        emKRELATION_C2S_PROTO_FIND_FRIEND = 24,     // 寻找好友
        emKRELATION_C2S_PROTO_FRIEND_RECOMMEND = 25,//好友推荐
        emKRELATION_C2S_PROTO_SEND_PRESENT   = 26,  // 发送见面礼
        emKRELATION_C2S_PROTO_DELETE_FROM_LIST   = 27,  // 从好友列表删除
    }

    #endregion Enum KERELATION_C2S_PROTOTYPE
}
