
/// <summary>
/// Team states: none, searching for a team, or in a team.
/// </summary>
public enum eTeamState
{
    None = 0,
    TeamSearch = 1,
    Team = 2,
}
