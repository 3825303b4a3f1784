/*
 * Handles the adventure network protocol. It sends paged record-list requests and turns the
 * server's record-list replies into broadcast messages. Construction sets the static Instance.
 * ProtocolProcess parses the header to pick a command, then parses the full reply from the same
 * start index. Every parsed object is ended in a finally block, so it is released even when a
 * handler throws. The lifecycle methods required by IManager do nothing here.
 */
using UnityEngine;
using Networking;


public class AdventureManager : IManager
{
    public AdventureManager()
    {
        Instance = this;
    }

    public static AdventureManager Instance { get; private set; }

    public string GetName()
    {
        return "AdventureManager";
    }

    public bool Init()
    {
        return true;
    }

    public void UnInit()
    {

    }

    public void Update()
    {

    }

    public void OnLoginOver()
    {
    }

    public void OnLogout()
    {
    }

    public void OnSwitchServer()
    {
    }

    public void OnSwitchServerOver()
    {
    }

    public void ProtocolProcess(byte[] packet, int startIndex)
    {
        // The header is parsed only to read the command; each reply is parsed again from the same
        // startIndex.
        ADVENTURE_PROTO_CS_HEADER header = Protocol.Parse<ADVENTURE_PROTO_CS_HEADER>(packet, startIndex);

        try
        {
            // An unrecognised command does nothing except release the header in the outer finally.
            switch (header.nCmd)
            {
                // The general record list is broadcast under Key_ApplyTreasureRecordList, tagged
                // with the GPrime treasure state so listeners can tell which list arrived.
                case (int)ADVENTURE_PROTO_TYPE.eProtoTypeS2CSynRecordList:
                    {
                        ADVENTURE_PROTO_S2C_SYNRECORDLIST Content = Protocol.Parse<ADVENTURE_PROTO_S2C_SYNRECORDLIST>(packet, startIndex);
                        try
                        {
                            // The page number, page count and record list are packed into a
                            // RecordInfo for the listeners.
                            TreasureHuntingProxy.RecordInfo info = new TreasureHuntingProxy.RecordInfo();
                            info.curPage = Content.byPageNo;
                            info.maxPage = Content.byPageCount;
                            info.mRecordList = Content.anRecord;
                            Messenger<int, TreasureHuntingProxy.RecordInfo>.Broadcast( "Key_ApplyTreasureRecordList", (int) TreasureHuntingProxy.eTreasureState.TreasureState_GPrime, info );
                        }
                        finally
                        {
                            Protocol.EndParse<ADVENTURE_PROTO_S2C_SYNRECORDLIST>(Content);
                        }
                    }
                    break;
                // Gold-silver tower records use their own message key and carry no state argument.
                case (int)ADVENTURE_PROTO_TYPE.eProtoTypeS2CSynGoldSilverTowerRecordList:
                    {
                        ADVENTURE_PROTO_S2C_SYNRECORDLIST Content = Protocol.Parse<ADVENTURE_PROTO_S2C_SYNRECORDLIST>(packet, startIndex);
                        try
                        {
                            TreasureHuntingProxy.RecordInfo info = new TreasureHuntingProxy.RecordInfo();
                            info.curPage = Content.byPageNo;
                            info.maxPage = Content.byPageCount;
                            info.mRecordList = Content.anRecord;
                            Messenger<TreasureHuntingProxy.RecordInfo>.Broadcast( "Key_GoldSilverTowerRecordList", info );
                        }
                        finally
                        {
                            Protocol.EndParse<ADVENTURE_PROTO_S2C_SYNRECORDLIST>(Content);
                        }
                    }
                    break;
                // Player records share the general list's message key but carry the StarDestiny
                // state instead.
                case (int)ADVENTURE_PROTO_TYPE.eProtoTypeS2CSynPlayerRecordList:
                    {
                        ADVENTURE_PROTO_S2C_SYNRECORDLIST Content = Protocol.Parse<ADVENTURE_PROTO_S2C_SYNRECORDLIST>(packet, startIndex);
                        try
                        {
                            TreasureHuntingProxy.RecordInfo info = new TreasureHuntingProxy.RecordInfo();
                            info.curPage = Content.byPageNo;
                            info.maxPage = Content.byPageCount;
                            info.mRecordList = Content.anRecord;
                            Messenger<int, TreasureHuntingProxy.RecordInfo>.Broadcast("Key_ApplyTreasureRecordList", (int)TreasureHuntingProxy.eTreasureState.TreasureState_StarDestiny, info);
                        }
                        finally
                        {
                            Protocol.EndParse<ADVENTURE_PROTO_S2C_SYNRECORDLIST>(Content);
                        }
                    }
                    break;
            }
        }
        finally
        {
            Protocol.EndParse<ADVENTURE_PROTO_CS_HEADER>(header);
        }
    }

    /// <summary>
    /// Requests one page of the general record list; the reply arrives later through
    /// ProtocolProcess. The page number is a byte, so 0 to 255.
    /// </summary>
    public void ApplyRecordList(byte pageNo)
    {
        ADVENTURE_PROTO_CS_RECORDLIST applicationPacket = new ADVENTURE_PROTO_CS_RECORDLIST();
        applicationPacket.ProtocolType = (byte)PROTOCOL_TYPE.eProtocolTypeAdventure;
        applicationPacket.nCmd = (int)ADVENTURE_PROTO_TYPE.eProtoTypeApplyRecordList;
        applicationPacket.byPageNo = pageNo;
        KgNetAgent.Instance.Send(applicationPacket);
    }

    /// <summary>
    /// Same request shape, asking for the gold-silver tower record list.
    /// </summary>
    public void ApplyGoldSilverRecordList(byte pageNo)
    {
        ADVENTURE_PROTO_CS_RECORDLIST applicationPacket = new ADVENTURE_PROTO_CS_RECORDLIST();
        applicationPacket.ProtocolType = (byte)PROTOCOL_TYPE.eProtocolTypeAdventure;
        applicationPacket.nCmd = (int)ADVENTURE_PROTO_TYPE.eProtoTypeApplyGoldSilverTowerRecordList;
        applicationPacket.byPageNo = pageNo;
        KgNetAgent.Instance.Send(applicationPacket);
    }

    /// <summary>
    /// Same request shape, asking for the player record list.
    /// </summary>
    public void ApplyPlayerRecordList(byte pageNo)
    {
        ADVENTURE_PROTO_CS_RECORDLIST applicationPacket = new ADVENTURE_PROTO_CS_RECORDLIST();
        applicationPacket.ProtocolType = (byte)PROTOCOL_TYPE.eProtocolTypeAdventure;
        applicationPacket.nCmd = (int)ADVENTURE_PROTO_TYPE.eProtoTypeApplyPlayerRecordList;
        applicationPacket.byPageNo = pageNo;
        KgNetAgent.Instance.Send(applicationPacket);
    }
}
