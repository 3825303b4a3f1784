/*
 * Team messages built on SteamKgProtocolHead, which carries a btMsgID and a wLength. Each client
 * request sets btMsgID from TeamMsgId in its constructor and adds its body size to wLength, and
 * its Encode must write exactly that many bytes after the base fields. Server messages only
 * decode: each reads the base fields first, then its own fields in wire order, which in several
 * classes differs from declaration order. The member lists and search results always decode five
 * entries.
 */
using System;
using Engine;
using Engine.Network;

namespace Networking
{
    //----------------------------------------------
    //向Server请求第几页玩家信息
    //----------------------------------------------
    public class C2S_APPLY_TEAM_SEARCH_INFO_PAGE : SteamKgProtocolHead
    {
        public byte btSearchType = 0;
        public byte btSortType = 0;
        public int nSortKeyHigh = 0;
        public int nSortKeyLow = 0;
        public byte btPage = 0;
        public byte btMaxCount = 0;

        public C2S_APPLY_TEAM_SEARCH_INFO_PAGE()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_APPLY_SEARCH_INFO;
            // Adds the body size: two bytes, two 4-byte ints and two more bytes, 2 + 8 + 2 = 12,
            // matching the six Pack calls in Encode. If a field changes, this sum must change with
            // it.
            wLength += sizeof(byte) * 2 + sizeof(int) * 2 + sizeof(byte) * 2;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(btSearchType);
            pe.Pack(btSortType);
            pe.Pack(nSortKeyHigh);
            pe.Pack(nSortKeyLow);
            pe.Pack(btPage);
            pe.Pack(btMaxCount);
        }
    }
    //-------------------------------------------
    //自己设定查询信息
    //-------------------------------------------
    public class C2S_TEAM_SELF_SEARCH_INFO : SteamKgProtocolHead
    {
        public byte btSearchType = 0;

        public C2S_TEAM_SELF_SEARCH_INFO()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_APPLY_SELF_SEARCH_INFO;
            // One byte of body, matching the single Pack in Encode.
            wLength += sizeof(byte);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(btSearchType);
        }
    }
    //-------------------------------------------
    //查询某人的队伍状态
    //-------------------------------------------
    public class C2S_SOMEPLAYER_FEATURE : SteamKgProtocolHead
    {
        public string somePlayerName = null;

        public C2S_SOMEPLAYER_FEATURE()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_SOMEPLAYER_FEATURE;
            // 32 bytes, because Encode writes the name with PackFixedSizeString at a fixed width
            // of 32, whatever the string's length.
            wLength += 32;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.PackFixedSizeString(somePlayerName, 32);
        }
    }
    public class C2S_APPLY_TEAM_KICK_SOMEONE : SteamKgProtocolHead
    {
        public int nPlayerId = 0;

        public C2S_APPLY_TEAM_KICK_SOMEONE()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_APPLY_KICK_SOMEONE;
            // 4 bytes for the int player id.
            wLength += sizeof(int);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nPlayerId);
        }
    }
    public class C2S_ANSWER_TEAM_KICK_SOMEONE : SteamKgProtocolHead
    {
        public int bAgree = 0;

        public C2S_ANSWER_TEAM_KICK_SOMEONE()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_ANSWER_KICK_SOMEONE;
            // bAgree is an int rather than a bool, so the body is sizeof(int) bytes.
            wLength += sizeof(int);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(bAgree);
        }
    }
    //------------------------------------------
    //队伍目标
    //------------------------------------------
    public class S2C_TEAM_TARGET : SteamKgProtocolHead //队伍目标的数据
    {
        public UInt16 nTarget = 0;//目标的数据

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The body is a single 2-byte target value.
            nTarget = pd.UnpackUShort();
        }

    }
    //-------------------------------------------
    //自己查询信息
    //-------------------------------------------
    public class S2C_SELF_SEARCH_INFO : SteamKgProtocolHead
    {
        public byte btSearchType = 0;
        public String szMsg = null;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            btSearchType = pd.UnpackByte();
            // The message is read as a C-style string with size 41, the same size used for each
            // szMsg in the search results.
            szMsg = pd.UnpackCStyleString(41);
        }

    }
    public class S2C_TEAM_SEARCH_INFO : SteamKgProtocolHead
    {
        /// <summary>
        /// Always five slots; each Decode replaces every slot with a new OneInfo.
        /// </summary>
        public OneInfo[] Info = new OneInfo[5];

        public byte btSearchType = 0;
        public byte btSortType = 0;
        public byte btPage = 0;
        public byte btHaveNextPage = 0;

        public class OneInfo
        {
            public int nPlayerID = 0;
            public byte byLevel = 0;
            public byte byFaction = 0;
            public int nMapID = 0;
            public String szName = null;
            public String szMsg = null;

            /// <summary>
            /// Field order is two ints and two bytes interleaved (id, level, faction, map), then
            /// the name and message read with sizes 32 and 41.
            /// </summary>
            public void Decode(PacketDecoder pd)
            {
                nPlayerID = pd.UnpackInt();
                byLevel = pd.UnpackByte();
                byFaction = pd.UnpackByte();
                nMapID = pd.UnpackInt();
                szName = pd.UnpackString(32, true);
                szMsg = pd.UnpackString(41, true);
            }
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            btSearchType = pd.UnpackByte();
            btSortType = pd.UnpackByte();
            btPage = pd.UnpackByte();
            btHaveNextPage = pd.UnpackByte();
            // All five entries are decoded whatever btHaveNextPage holds, so the decoder expects
            // five records in every message.
            for (int i = 0; i < Info.Length; i++)
            {
                Info[i] = new OneInfo();
                Info[i].Decode(pd);
            }
        }
    }

    public class S2C_TEAM_INFO : SteamKgProtocolHead //送队伍人物的 ID
    {
        public int[] nMember = new int[5];//5个队员ID
        public int nCaptain = 0;															//队长
        public uint dwTeamServerID = 0;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The captain id comes first on the wire, before the five member ids and the team
            // server id, although it is declared after nMember.
            nCaptain = pd.UnpackInt();
            for (int i = 0; i < nMember.Length; i++)
            {
                nMember[i] = pd.UnpackInt();
            }
            dwTeamServerID = pd.UnpackUInt();
        }
    }
    public class S2C_TEAM_SELF_INFO : SteamKgProtocolHead //发给个人 个人信息
    {
        /// <summary>
        /// Five member slots, each refilled with a new TEAM_MEMBER on every Decode.
        /// </summary>
        public TEAM_MEMBER[] aMember = new TEAM_MEMBER[5];//队员信息
        public byte btState = 0;													//teamlogic 的状态
        public uint dwTeamID = 0;													//队伍ID teamlogic ID
        public uint dwSharedFlag = 0;											//队伍掉物共享标记
        public UInt16 nTarget = 0;                                //队伍目标
        public byte bQuickMatchState = 0;                         //快速组队状态

        public class TEAM_MEMBER
        {
            public uint dwPlayerID = 0;
            /// <summary>
            /// Read as a 2-byte value despite the bt prefix.
            /// </summary>
            public ushort btLevel = 0;
            public byte btSex = 0;
            public byte btFaction = 0;
            public byte btOnline = 0;//上线状态
            public ushort wRoleNo = 0;
            public byte byServerId = 0;
            public uint dwMapId = 0;
            public byte byTitle = 0;
            public string szNpcName = null;

            public void Decode(PacketDecoder pd)
            {
                dwPlayerID = pd.UnpackUInt();
                btLevel = pd.UnpackUShort();
                btSex = pd.UnpackByte();
                btFaction = pd.UnpackByte();
                btOnline = pd.UnpackByte();
                wRoleNo = pd.UnpackUShort();
                byServerId = pd.UnpackByte();
                dwMapId = pd.UnpackUInt();
                byTitle = pd.UnpackByte();
                szNpcName = pd.UnpackString(32, true);
            }
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The team-wide fields come before the member records: state byte, team id, shared
            // flag, 2-byte target and quick-match byte, then five TEAM_MEMBER entries.
            btState = pd.UnpackByte();
            dwTeamID = pd.UnpackUInt();
            dwSharedFlag = pd.UnpackUInt();
            nTarget = pd.UnpackUShort();
            bQuickMatchState = pd.UnpackByte();
            for (int i = 0; i < aMember.Length; i++)
            {
                aMember[i] = new TEAM_MEMBER();
                aMember[i].Decode(pd);
            }
        }
    }
    public class S2C_TEAM_APPLY_INFO_FALSE :SteamKgProtocolHead   //网络应答错误
    {
        public byte btParam = 0;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            btParam = pd.UnpackByte();
        }
    }

    /// <summary>
    /// The body is one 4-byte uint, of the same width and name as the last field of S2C_TEAM_INFO.
    /// </summary>
    public class S2C_TEAM_CREATE_TEAM_SUCCESS : SteamKgProtocolHead   //成功创建队伍
    {
        public uint dwTeamServerID = 0;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwTeamServerID = pd.UnpackUInt();
        }
    }

    public class S2C_TEAM_CREATE_TEAM_FALSE :SteamKgProtocolHead    //创建队伍错误
    {
        public byte btErrorID = 0;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            btErrorID = pd.UnpackByte();
        }
    }

    public class S2C_TEAM_OPEN_CLOSE : SteamKgProtocolHead  //队伍开启和关闭消息
    {
        public byte btOpenClose = 0;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            btOpenClose = pd.UnpackByte();
        }
    }


    public class S2C_TEAM_APPLY_ADD : SteamKgProtocolHead  //别人申请加入队伍
    {
        public byte byFaction = 0;
        public byte byFriend = 0;
        /// <summary>
        /// A 2-byte level despite the by prefix.
        /// </summary>
        public UInt16 byLevel = 0;
        public byte bySameKin = 0;//是否同家族
        public byte bySameTong = 0;//是否同帮会
        public string szName = "";
        public uint dwTarPlayerID = 0;


        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // Wire order: target player id, the name read with size 32, faction, 2-byte level,
            // then the friend, same-kin and same-tong bytes. This is not the declaration order.
            dwTarPlayerID = pd.UnpackUInt();
            szName = pd.UnpackString(32, true);
            byFaction = pd.UnpackByte();
            byLevel = pd.UnpackUShort();
            byFriend = pd.UnpackByte();
            bySameKin = pd.UnpackByte();
            bySameTong = pd.UnpackByte();
        }

    }

    public class S2C_TEAM_ADD_MEMBER : SteamKgProtocolHead //新队员加入
    {
        public uint dwPlayerID = 0;//加入队伍的 玩家
        public UInt16 btLevel = 0;
        public byte btSex = 0;
        public byte btFaction = 0;
        public byte btOnline = 0;
        public ushort wRoleNo = 0;
        public byte btServerId = 0;
        public uint dwMapId = 0;
        public byte byTitle = 0;
        public String szName = "";

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // Wire order differs from both TEAM_MEMBER and the declarations here. The server id
            // comes before the role number, and the player id follows the map id instead of
            // leading.
            btLevel = pd.UnpackUShort();
            btSex = pd.UnpackByte();
            btFaction = pd.UnpackByte();
            btOnline = pd.UnpackByte();
            btServerId = pd.UnpackByte();
            wRoleNo = pd.UnpackUShort();
            dwMapId = pd.UnpackUInt();
            dwPlayerID = pd.UnpackUInt();
            byTitle = pd.UnpackByte();
            szName = pd.UnpackString(32, true);
        }
    }

    /// <summary>
    /// No body: only the base fields are decoded.
    /// </summary>
    public class S2C_TEAM_SELF_ADD : SteamKgProtocolHead //加入队伍成功
    {
    }

    public class S2C_TEAM_LEAVE : SteamKgProtocolHead //队友离开队伍
    {
        public uint dwPlayerID = 0;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwPlayerID = pd.UnpackUInt();
        }
    }
    public class S2C_TEAM_CHANGE_CAPTAIN : SteamKgProtocolHead //队长强制换人
    {
        public uint dwMemberID = 0; //现任队长玩家ID
        public uint dwTeamID = 0;//队伍ID

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The team id is read before the new captain's id.
            dwTeamID = pd.UnpackUInt();
            dwMemberID = pd.UnpackUInt();
        }
    }

    public class S2C_TEAM_INVITE_ADD : SteamKgProtocolHead  //被邀请加入队伍
    {
        public byte byFaction = 0;
        public byte byFriend = 0;
        public UInt16 byLevel = 0;
        public byte bySameKin = 0;//是否同家族
        public byte bySameTong = 0;//是否同帮会
        public int nIdx = 0;//同意时，C2S_APPLY_TEAM_ADD.dwTarPlayerID = nIdx
        public String szName = "";

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // Same layout as S2C_TEAM_APPLY_ADD, with an int nIdx in place of the uint player id.
            nIdx = pd.UnpackInt();
            szName = pd.UnpackString(32, true);
            byFaction = pd.UnpackByte();
            byLevel = pd.UnpackUShort();
            byFriend = pd.UnpackByte();
            bySameKin = pd.UnpackByte();
            bySameTong = pd.UnpackByte();
        }
    }

    public class S2C_TEAM_AUTO_CHANGE_CAPTAIN : SteamKgProtocolHead //队长自动换人
    {
        public uint dwMemberID = 0;//现任队长
        public uint dwCaptainID = 0;//之前的队长

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The previous captain is read first, then the current one.
            dwCaptainID = pd.UnpackUInt();
            dwMemberID = pd.UnpackUInt();
        }
    }

    //------------------------
    //队友看到新人抗性的变化
    //------------------------
    public class S2C_TEAM_RESIST_CHANGE : SteamKgProtocolHead
    {
        public byte byType = 0;//THE_RESIST_TYPE
        public byte cFireValue = 0;						//火焰系魔法
        public byte cColdValue = 0;						//冰冷系魔法
        public byte cPoisonValue = 0;						//毒系魔法
        public byte cLightValue = 0;						//光系魔法
        public byte cPhysicsValue = 0;              //物理系

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byType = pd.UnpackByte();
            // Each resistance value is a single unsigned byte, so it ranges from 0 to 255.
            cFireValue = pd.UnpackByte();
            cColdValue = pd.UnpackByte();
            cPoisonValue = pd.UnpackByte();
            cLightValue = pd.UnpackByte();
            cPhysicsValue = pd.UnpackByte();
        }
    }

    public class S2C_TEAM_ITEMSHARED : SteamKgProtocolHead
    {
        public uint dwItemSharedFlag = 0;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // A 4-byte flag, the same width as dwSharedFlag in S2C_TEAM_SELF_INFO.
            dwItemSharedFlag = pd.UnpackUInt();
        }
    }

    public class S2C_TEAM_MEMBER_STATE : SteamKgProtocolHead
    {
        public int nPlayerId = 0;
        public byte btOnline = 0;
        public UInt16 btLevel = 0;
        public byte btServerId = 0;
        public uint dwMapId = 0;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // Carries one member's changing state. The 2-byte level sits between the online byte
            // and the server id byte.
            nPlayerId = pd.UnpackInt();
            btOnline = pd.UnpackByte();
            btLevel = pd.UnpackUShort();
            btServerId = pd.UnpackByte();
            dwMapId = pd.UnpackUInt();
        }
    }

    public class S2C_TEAM_ANNOUNCE : SteamKgProtocolHead //队伍广播
    {
        public string szMsg = null;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // Reads the broadcast text as a C-style string with size 150, the largest string size
            // in this file.
            szMsg = pd.UnpackCStyleString(150);
        }
    }

    public class TEAM_FLAG_ADD : SteamKgProtocolHead
    {
        public int nMapID;
        public int nMapPosX;
        public int nMapPosY;
        public string szName;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The map id and the two position ints come before the name. TEAM_FLAG_RET_QUERY uses
            // the same order with a player id in front.
            nMapID = pd.UnpackInt();
            nMapPosX = pd.UnpackInt();
            nMapPosY = pd.UnpackInt();
            szName = pd.UnpackString(32, true);
        }
    }

    public class TEAM_FLAG_DEL : SteamKgProtocolHead
    {
        public string szName;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            szName = pd.UnpackString(32, true);
        }
    }

    public class TEAM_FLAG_QUERY : SteamKgProtocolHead
    {
        public int nPlayerId;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The body is one int player id.
            nPlayerId = pd.UnpackInt();
        }
    }

    public class TEAM_FLAG_RET_QUERY : SteamKgProtocolHead
    {
        public int nPlayerId;
        public int nMapID;
        public int nMapPosX;
        public int nMapPosY;
        public string szName;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nPlayerId = pd.UnpackInt();
            nMapID = pd.UnpackInt();
            nMapPosX = pd.UnpackInt();
            nMapPosY = pd.UnpackInt();
            szName = pd.UnpackString(32, true);
        }
    }

    public class TEAM_KICK_MEMBER : SteamKgProtocolHead  //踢出队伍
    {
        public string szOriginator; // 发起人名字
        public string szMember; // 被踢队员名

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The originator's name is read before the kicked member's name, each with size 32.
            szOriginator = pd.UnpackString(32, true);
            szMember = pd.UnpackString(32, true);
        }
    }
}
