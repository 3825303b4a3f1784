using System.Collections.Generic;

/// <summary>
/// Reads the simple tables, whose rows are TabItemBase items, into TabItemMgr. The first line
/// holds the column names.
/// </summary>
public static class TabLoader
{
    public static void Load(string name, List<string[]> lines)
    {
        switch (name)
        {
            case "quicklyItem":
                Load<QuicklyItem>(lines);
                break;
            case "roleDescription":
                Load<roleDescription>(lines);
                break;
        }
    }

    static void Load<T>(List<string[]> lines) where T : TabItemBase, new()
    {
        for (int i = 1; i < lines.Count; ++i)
        {
            if (string.IsNullOrEmpty(lines[i][0]))
            {
                continue;
            }
            T item = new T();
            item.AnalyzeData(lines[i]);
            TabItemMgr<T>.Add(item);
        }
    }
}
