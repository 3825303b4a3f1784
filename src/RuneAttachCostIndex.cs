/// <summary>
/// Groups a detail type, a level and an eRuneLevel into one value.
/// </summary>
public struct RuneAttachCostIndex
{
    public int DetailType;
    public int Level;
    public eRuneLevel RuneLevel;
}
