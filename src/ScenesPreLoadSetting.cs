/// <summary>
/// Scenes to load ahead, kept as the "PreLoadScene" table gives it.
/// </summary>
public static class ScenesPreLoadSetting
{
    static TabFileEx mTable;

    public static void LoadScenePreloadSetting(byte[] data)
    {
        mTable = new TabFileEx(data);
    }
}
