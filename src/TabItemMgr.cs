using System.Collections.Generic;

/// <summary>
/// The rows of one simple table, by id; TabLoader fills it when the table is loaded.
/// </summary>
public static class TabItemMgr<T> where T : TabItemBase
{
    static Dictionary<int, T> mItems = new Dictionary<int, T>();

    public static void Add(T item)
    {
        mItems[item.id] = item;
    }

    /// <summary>
    /// Null when no row has the id.
    /// </summary>
    public static T Get(int id)
    {
        T item;
        mItems.TryGetValue(id, out item);
        return item;
    }

    public static List<int> GetKeys()
    {
        return new List<int>(mItems.Keys);
    }
}
