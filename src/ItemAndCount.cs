/// <summary>
/// How many of a gem in the bag the quick gem synthesis means to use.
/// </summary>
public class ItemAndCount
{
    public Item mItem;
    public float mNeedCount;

    public static ItemAndCount CreateItemAndCount(Item rItem, float rNeedCount)
    {
        ItemAndCount result = new ItemAndCount();
        result.mItem = rItem;
        result.mNeedCount = rNeedCount;
        return result;
    }
}
