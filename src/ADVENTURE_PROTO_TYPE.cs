/// <summary>
/// Sub commands (nCmd) of the adventure (奇遇) protocol: the client asks for a page of records and
/// the server sends it back, for the treasure hunt, the gold and silver tower and the player's own
/// records.
/// </summary>
public enum ADVENTURE_PROTO_TYPE
{
    eProtoTypeApplyRecordList = 1,
    eProtoTypeApplyGoldSilverTowerRecordList = 2,
    eProtoTypeApplyPlayerRecordList = 3,
    eProtoTypeS2CSynRecordList = 4,
    eProtoTypeS2CSynGoldSilverTowerRecordList = 5,
    eProtoTypeS2CSynPlayerRecordList = 6,
}
