namespace Networking
{
    /// <summary>
    /// A server script's request to the client's UI (s2c_playeruiscript): which one (m_bUIId, an
    /// enumUISCRIPT_NOTIFY), its options and parameter, the values some of them carry (news count,
    /// end time and place, server time, progress bar) and its text.
    /// </summary>
    public class PLAYER_UISCRIPT_SYNC : KgProtocol
    {
        /// <summary>The progress bar a script starts: its title and length (server time units).</summary>
        public class ProgressBar
        {
            public string szActionName;
            public uint dwInterVal;
        }

        const int ACTION_NAME_LENGTH = 32;

        public byte m_bUIId;
        public byte m_bOptionNum;
        public int m_nParam;
        public int m_Count;
        public long m_Time;
        public int m_mapId;
        public int m_mapX;
        public int m_mapY;
        public long m_Number;
        public ProgressBar m_progressbBar = new ProgressBar();
        public int m_nBufferLen;
        public string m_pContent;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            m_bUIId = pd.UnpackByte();
            m_bOptionNum = pd.UnpackByte();
            m_nParam = pd.UnpackInt();
            m_Count = pd.UnpackInt();
            m_Time = pd.UnpackInt64();
            m_mapId = pd.UnpackInt();
            m_mapX = pd.UnpackInt();
            m_mapY = pd.UnpackInt();
            m_Number = pd.UnpackInt64();
            m_progressbBar.dwInterVal = pd.UnpackUInt();
            m_progressbBar.szActionName = pd.UnpackString(ACTION_NAME_LENGTH);
            m_nBufferLen = pd.UnpackInt();
            m_pContent = m_nBufferLen > 0 ? pd.UnpackString(m_nBufferLen, false) : string.Empty;
        }
    }
}
