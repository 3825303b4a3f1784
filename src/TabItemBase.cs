/// <summary>
/// A row of a simple table kept by TabItemMgr: the row's id and how the row's cells are read.
/// </summary>
public abstract class TabItemBase
{
    public int id;

    public abstract void AnalyzeData(string[] strData);
}
