using System.Collections.Generic;

/// <summary>
/// The player's pieces of one wardrobe type (clothes, hair, mount...) and the one worn.
/// </summary>
public class WardrobeBase
{
    public KE_WardrobeType mType;
    public Dictionary<uint, WardrobeItem> mDicWardrobeItems = new Dictionary<uint, WardrobeItem>();
    public WardrobeItem mCurEquipItem;

    public WardrobeBase(KE_WardrobeType type)
    {
        mType = type;
    }

    /// <summary>
    /// Null when the player does not have the piece.
    /// </summary>
    public WardrobeItem GetItem(uint id)
    {
        WardrobeItem item;
        mDicWardrobeItems.TryGetValue(id, out item);
        return item;
    }

    public WardrobeItem GetOrAddItem(uint id)
    {
        WardrobeItem item = GetItem(id);
        if (item == null)
        {
            item = new WardrobeItem();
            item.id = id;
            item.mType = mType;
            mDicWardrobeItems[id] = item;
        }
        return item;
    }
}
