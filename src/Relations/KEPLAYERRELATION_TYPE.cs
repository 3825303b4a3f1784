/*
 * Player relation kinds numbered implicitly from 0, temporary friend through divorce list,
 * followed by a count marker.
 */
namespace Relations
{
    #region Enum KEPLAYERRELATION_TYPE

    /// 关系的定义
    public enum KEPLAYERRELATION_TYPE
    {
        emKPLAYERRELATION_TYPE_TMPFRIEND,	// 临时好友
        emKPLAYERRELATION_TYPE_BLACKLIST,	// 黑名单
        emKPLAYERRELATION_TYPE_BINDFRIEND,	// 试验服绑定好友
        emKPLAYERRELATION_TYPE_SIBLING,		// 兄弟
        emKPLAYERRELATION_TYPE_ENEMEY,		// 仇人
        emKPLAYERRELATION_TYPE_TRAINING,	// 师生关系, 学生平时存放教师的列表
        emKPLAYERRELATION_TYPE_TRAINED,		// 师生关系, 只有老师才有学生列表
        emKPLAYERRELATION_TYPE_COUPLE,		// 夫妻

        emKPLAYERRELATION_TYPE_INTRODUCTION,// 介绍人
        emKPLAYERRELATION_TYPE_BUDDY,		// 结拜关系
        emKPLAYERRELATION_TYPE_DIVORCE,		// 离婚申请队列(最近离婚的配偶)
        /// <summary>
        /// Equals 11, the number of relation kinds declared above it.
        /// </summary>
        emKPLAYERRELATION_TYPE_COUNT,
    }

    #endregion Enum KEPLAYERRELATION_TYPE
}
