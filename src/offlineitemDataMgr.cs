/// <summary>
/// Items given for time spent offline, kept as the "offlineitem" table gives it.
/// </summary>
public static class offlineitemDataMgr
{
    static TabFileEx mTable;

    public static void Load(byte[] data)
    {
        mTable = new TabFileEx(data);
    }
}
