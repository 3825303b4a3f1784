/// <summary>
/// Payment outcomes; a default value reads as PT_Unknown, not PT_Ok.
/// </summary>
public enum PayResult
{
    PT_Unknown,
    PT_Ok,
    PT_DatabaseFailed,
    PT_NotPurchased,
    PT_AlreadyPurchased,
    PT_Processing,
    PT_NoOrderSerial,
    PT_NotEnough
}
