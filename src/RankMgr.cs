/// <summary>
/// The rank lists that windows open by their id in rank_menu.txt.
/// </summary>
public class RankMgr
{
    public enum RankType
    {
        LockMonsterTower = 22,
    }
}
