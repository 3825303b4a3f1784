/// <summary>
/// Kinds of pet sync message (PET_PROTOCOL_BASE.bySynType).
/// </summary>
public enum KPET_SYNC_TYPE
{
    emPET_SYNC_BASE = 0,
    emPET_SYNC_DATA = 1,
    emPET_SYNC_DEL = 2,
}
