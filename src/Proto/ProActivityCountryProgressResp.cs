namespace Proto
{
    /// <summary>
    /// Server reply with the progress of the country treasure hunt (国家寻宝) that the activity
    /// script hands to CountryGuardingProxy: the activity and the player's ranking entry, and the
    /// name of the script value holding the rest of the data.
    /// </summary>
    public class ProActivityCountryProgressResp
    {
        public class Origin
        {
            public int rank;
            public PbDunwei dunwei;
            public ItemIndex rwIcon;
            public string rwContent;
            public string country;
        }

        public class Source
        {
            public string eName;
            public Origin origin;
        }

        public Source source;
        public string remain;
    }
}
