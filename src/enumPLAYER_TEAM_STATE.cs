/// <summary>
/// Player team state: no team, captain or member, zero to two.
/// </summary>
public enum enumPLAYER_TEAM_STATE
{
	emPLAYER_TEAM_STATE_NONE			= 0,	// 无队伍
	emPLAYER_TEAM_STATE_CAPTAIN			= 1,		// 队长状态
	emPLAYER_TEAM_STATE_MEMBER			= 2,		// 队员状态
};
