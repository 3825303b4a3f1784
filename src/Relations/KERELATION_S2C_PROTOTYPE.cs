/*
 * Relation messages sent from server to client, numbered implicitly from 1 to 28, with no count
 * marker. The ids cover relation sync, friend info and notices, teacher and student searches and
 * requests, custom groups, popularity values and friend finding.
 */
namespace Relations
{
    #region Enum KERELATION_S2C_PROTOTYPE

    /// 服务器发往客户端的关系相关协议

    public enum KERELATION_S2C_PROTOTYPE
    {
        /// <summary>
        /// The explicit 1 leaves 0 unassigned, so a zero value matches no member.
        /// </summary>
        emKRELATION_S2C_PROTO_SYNCRELATION = 1,           // 同步关系
        emKRELATION_S2C_PROTO_START_SYNCRELATION,        // 同步关系开始
        emKRELATION_S2C_PROTO_DELRELATION,            // 删除关系
        emKRELATION_S2C_PROTO_FRIENDINFO,            // 返回好友信息
        emKRELATION_S2C_PROTO_RELATIONLISTLOADED,    // 各个关系列表载入完毕
        emKRELATION_S2C_PROTO_DELFAVOR,                // 恩师去世
        emKRELATION_S2C_PROTO_NOTIFYONLINE,            // 通知上线
        emKRELATION_S2C_PROTO_NOTIFYRELATION,        // 关系变化
        emKRELATION_S2C_PROTO_DELETEPLAYER,            // 玩家删除
        emKRELATION_S2C_PROTO_SEARCHTEACHER,        // 返回导师列表
        emKRELATION_S2C_PROTO_SEARCHSTUDENT,        // 返回徒弟列表
        emKRELATION_S2C_PROTO_APPLYINGTEACHER,        // 徒弟拜师申请
        emKRELATION_S2C_PROTO_APPLYINGSTUDENT,        // 老师拜师申请
        emKRELATION_S2C_PROTO_TRAININGOPTION,        // 返回师生开关信息
        emKRELATION_S2C_PROTO_MYSELFLEFTCHECKINTIME,// 徒弟滞留许诺列表
        emKRELATION_S2C_PROTO_STUDENTLEFTCHECKINTIME,// 师傅滞留许诺列表
        emKRELATION_S2C_PROTO_TRAININGAPPLY,        // 老师请求查看师徒关系
        emKRELATION_S2C_PROTO_SYNC_CUSTOM_GROUPS,    // 同步自定义组信息
        emKRELATION_S2C_PROTO_ADD_GROUP_SUCCESS,    // 添加组成功
        emKRELATION_S2C_PROTO_REQUEST_ADD_FRIEND,    // 其他玩家请求添加自己为好友
        emKRELATION_S2C_PROTO_SYNC_REQUEST_DEL_INFO,// 同步发起删除好友方的信息
        emKRELATION_S2C_PROTO_SOMEPLAYER_FEATURE,  //同步某个玩家的属性到被关注该玩家的列表内的所有关注者中
        emKRELATION_S2C_PROTO_SYNC_POPULARITY_VALUE,//同步人气值
        emKRELATION_S2C_PROTO_BROADCAST_POP_VALUE, //广播人气值变化
        emKRELATION_S2C_PROTO_FELLOW_LIST,		   //收取见面礼同步好友列表
        emKRELATION_S2C_PROTO_FRIEND_REJECT,	   //对方拒绝好友申请
        emKRELATION_S2C_PROTO_FIND_FRIEND,		   //同步寻找的玩家信息
        /// <summary>
        /// Last member, value 28. Because nothing follows it, an id appended after it becomes 29
        /// without moving any existing number.
        /// </summary>
        emKRELATION_S2C_PROTO_FRIEND_RECOMMEND	   //同步推荐好友信息
    }

    #endregion Enum KERELATION_S2C_PROTOTYPE
}
