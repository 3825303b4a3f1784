/// <summary>
/// Where treasure maps lead, kept as the "treasuremap_pos" table gives it.
/// </summary>
public static class TreasureMap
{
    static TabFileEx mTable;

    public static void Load(byte[] data)
    {
        mTable = new TabFileEx(data);
    }
}
