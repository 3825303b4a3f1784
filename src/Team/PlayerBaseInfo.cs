/*
 * Holds one candidate player's name, level, faction and title level for the invite list.
 */
namespace Team
{
    public class PlayerBaseInfo
    {
        public string mPlayerName;
        public int mPlayerLvl;
        public int mPlayerFaction;
        public int mTitleLvl;
    }
}
