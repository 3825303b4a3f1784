namespace Card
{
    /// <summary>
    /// The attributes and battle point a card gives at one level.
    /// </summary>
    public class CardMagicData
    {
        public int BattlePoint;
        public MagicAttrib[] MagicAtts;
    }
}
