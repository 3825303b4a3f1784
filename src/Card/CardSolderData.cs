namespace Card
{
    /// <summary>
    /// One card set bonus: the cards and star level it needs and the attributes it gives.
    /// </summary>
    public class CardSolderData
    {
        public int SolderId;
        public string SolderName;
        public PropQuality SolderQlt;
        public int BattlePoint;
        public int[] CardNeedIds;
        public int NeedLevel;
        public int Rank;
        public MagicAttrib[] MagicAtts;
    }
}
