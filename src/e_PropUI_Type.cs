/// <summary>
/// Show states of item slots (UIPropItem.ITEM_SHOW_STATE masks) that windows pass by name.
/// </summary>
public enum e_PropUI_Type : uint
{
    /// <summary>A reward slot: the item with its count.</summary>
    PropUI_Default_SHOW = (uint)UIPropItem.ITEM_SHOW_STATE.COUNT,
}
