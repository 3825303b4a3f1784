/// <summary>
/// A slot of the pet batch delete window: the item view and whether a pet is put in it.
/// </summary>
public class PetBatchDeleteItem
{
    public bool m_isFill;
    public UIPropItem m_item;

    public PetBatchDeleteItem(bool isFill, UIPropItem item)
    {
        m_isFill = isFill;
        m_item = item;
    }
}
