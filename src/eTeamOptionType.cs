
/// <summary>
/// Implicit from 0.
/// </summary>
public enum eTeamOptionType
{       
    Invitation,    //入队邀请
    MoveCaptain,   //转移队长
    ChangeCaptain, //更改周围队员队长可见性
}
