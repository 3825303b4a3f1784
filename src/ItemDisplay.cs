
/// <summary>
/// Show states of item slots (UIPropItem.Init's showState) named for where the slot stands.
/// Social_Pack is a reward slot of a result window: the item with its count.
/// </summary>
public enum ItemDisplay : uint
{
    Social_Pack = (uint)UIPropItem.ITEM_SHOW_STATE.COUNT,
}
