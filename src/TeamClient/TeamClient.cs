/*
 * Two enums for team target choice and team query mode; both start at 1, so 0 matches neither.
 */
using System;

namespace TeamClient
{
    #region Enum TeamTargetType

    // 组队目的选择类型
    public enum TeamTargetType
    {
        Predefined   = 1, // 预定义的目标
        Customized   = 2, // 自定义的目标
    }

    #endregion Enum TeamTargetType
    #region Enum QueryTeamsType

    // 队伍查询的类型
    public enum QueryTeamsType
    {
        SpecifyTeamIds = 1, // 指定队伍
        SpecifyTargetId = 2,// 指定查询的目标ID
    }

    #endregion Enum QueryTeamsType
}
