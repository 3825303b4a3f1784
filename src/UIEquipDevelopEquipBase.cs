using UnityEngine;

/// <summary>
/// One function page of UIEquipDevelop (star, refine, gems, rune, inherit, durability). A page
/// works on the worn piece selected in the window's list; while a request it sent is pending it
/// takes no clicks and keeps the item it works on, until the window releases it on the reply.
/// </summary>
public class UIEquipDevelopEquipBase : MonoBehaviour
{
    public UIEquipDevelop mEquipDevelop;

    /// <summary>
    /// The list item a pending request works on (its effect plays on the refresh after the reply).
    /// </summary>
    protected UIEquipDevelopItemBase mCurEquipDevelopItem;
    protected bool mCanClick = true;

    public bool CanClick
    {
        get { return mCanClick; }
    }

    /// <summary>
    /// The window's list was rebuilt: the page shows its data again.
    /// </summary>
    public virtual void RefreshEquip()
    {
    }

    /// <summary>
    /// The reply to the page's request came: clicks are taken again.
    /// </summary>
    public virtual void ReleaseLock()
    {
        mCanClick = true;
        mCurEquipDevelopItem = null;
    }

    /// <summary>
    /// Whether the window shows a tip for this item instead of taking the click.
    /// </summary>
    protected bool ShowTips(UIEquipDevelopItemBase item)
    {
        return mEquipDevelop.ShowTips(item);
    }

    /// <summary>
    /// Puts the window's selection mark on the selected list item.
    /// </summary>
    protected void SetSelectItemVisible()
    {
        mEquipDevelop.SetSelectItemVisible();
    }
}
