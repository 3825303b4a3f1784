/// <summary>
/// Where an item shown in a prop slot comes from (UIPropItem.Init's from); FROM_NULL, from
/// nowhere in particular, is the default.
/// </summary>
public enum PropFrom
{
    FROM_NULL = 0,
}
