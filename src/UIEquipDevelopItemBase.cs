using UnityEngine;

/// <summary>
/// One equipment in the lists of UIEquipDevelop and its pages: the item's icon, its name in its
/// quality colour and its level requirement. A click selects it in the window.
/// </summary>
public class UIEquipDevelopItemBase : MonoBehaviour
{
    public UIPropItem mProp;
    public UILabel mNameLabel;
    public UILabel mReq;

    public uint ItemId
    {
        get;
        private set;
    }

    public virtual void SetItem(Item item, params object[] p)
    {
        if (item == null)
        {
            ResetUI();
            return;
        }
        ItemId = item.id;
        mProp.Init(item);
        mNameLabel.text = ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality);
        ItemSetting.BASICPROP_EQUIPMENT equip = item.info as ItemSetting.BASICPROP_EQUIPMENT;
        mReq.text = equip != null && equip.aryReq != null ? UIEquipDevelop.GetEquipLvlReqDes(equip.aryReq) : string.Empty;
    }

    public virtual void ResetUI()
    {
        ItemId = 0;
        mProp.ResetUI();
        mNameLabel.text = string.Empty;
        mReq.text = string.Empty;
    }

    void OnClick()
    {
        // Only the window's list of worn pieces selects; the pages' items have their own buttons.
        UIEquipDevelop develop = GetComponentInParent<UIEquipDevelop>();
        if (develop != null && transform.parent == develop.mEquipDevelopItemGrid.transform)
            develop.ItemClick(this);
    }
}
