/// <summary>
/// Kinds of card sync message (bySynType).
/// </summary>
public enum CARD_SYNC_TYPE
{
    emCARD_SYNC_DATA = 0,
    emCARD_SYNC_ACTIVATION = 1,
    emCARD_SYNC_LEVEL = 2,
}
