namespace Networking
{
    /// <summary>
    /// A player's whole profile (emKPLAYER_PROFILE_PROTOCOL_S2C_PLAYER_PROFILE_ALL): whether the
    /// player is on this server, name, base data (level, faction, VIP, title, family), the card the
    /// player filled in (real data), looks (as PLAYER_FEATURE_SYNC carries them) and the items worn,
    /// one a KE_EQUIP_POSITION.
    /// </summary>
    public class ProfileInfo : SubVariableLengthKgProtocol
    {
        const int NAME_LENGTH = 32;
        const int BIRTH_LENGTH = 16;
        const int LABEL_LENGTH = 64;
        const int COMMENT_LENGTH = 128;
        const int EQUIP_COUNT = (int)KE_EQUIP_POSITION.equip_pos_cur_job;

        public class BaseData
        {
            public int level;
            public int faction;
            public int vip;
            /// <summary>The ability title level.</summary>
            public int title;
            public string szKinName;
        }

        /// <summary>The profile card: sex, city, birthday ("year-month-day"), own title and words.</summary>
        public class RealData
        {
            public byte nSex;
            public uint nCityCode;
            public string szBirth;
            public string szLabel;
            public string szComment;
        }

        public class EquipData
        {
            public VIEWITEMINFO[] asInfo = new VIEWITEMINFO[EQUIP_COUNT];
        }

        public byte bOnthisServer;
        public string szPlayerName;
        public BaseData baseData = new BaseData();
        public byte bHaveRealData;
        public RealData realData = new RealData();
        public PLAYER_FEATURE_SYNC sFeature = new PLAYER_FEATURE_SYNC();
        public EquipData sEquip = new EquipData();

        readonly NpcFeature mFeature = new NpcFeature();

        /// <summary>The resource of one equipment part of the player's looks.</summary>
        public NpcFeature.KNPCRESPART GetResInfo(eNpcResPartLayer layer, ePlayerActorEquipPart part)
        {
            return mFeature.m_asPartInfo[(int)layer, (int)part];
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            bOnthisServer = pd.UnpackByte();
            szPlayerName = pd.UnpackString(NAME_LENGTH);

            baseData.level = pd.UnpackInt();
            baseData.faction = pd.UnpackByte();
            baseData.vip = pd.UnpackByte();
            baseData.title = pd.UnpackInt();
            baseData.szKinName = pd.UnpackString(NAME_LENGTH);

            bHaveRealData = pd.UnpackByte();
            realData.nSex = pd.UnpackByte();
            realData.nCityCode = pd.UnpackUInt();
            realData.szBirth = pd.UnpackString(BIRTH_LENGTH);
            realData.szLabel = pd.UnpackString(LABEL_LENGTH);
            realData.szComment = pd.UnpackString(COMMENT_LENGTH);

            sFeature.DecodeBody(pd);
            mFeature.SetNpcResBaseForm(sFeature);

            for (int i = 0; i < EQUIP_COUNT; i++)
            {
                VIEWITEMINFO item = new VIEWITEMINFO();
                item.DecodeFromEquip(pd);
                sEquip.asInfo[i] = item;
            }
        }
    }
}
