namespace Relations
{
    /// <summary>
    /// One player of a relation list (friend, black list, enemy...): the name that keys it and
    /// what the lists show of that player.
    /// </summary>
    public class KRelationInfo
    {
        public string szRelation;
        public byte byFaction;
        public ushort wLevel;
        public byte byTitle;
        public byte nOnline;
        public string szKinName;
    }
}
