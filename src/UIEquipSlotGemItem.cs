/*
 * Shows one item as a prop icon with its base-attribute text and keeps its id in ItemId, which
 * ResetUI sets back to 0 while clearing the icon.
 */
using Engine;
using UnityEngine;

public class UIEquipSlotGemItem : MonoBehaviour
{
    public uint ItemId
    {
        get;
        private set;
    }


    public UIPropItem mProp;
    public UILabel mBaseAtt;


    public virtual void SetItem(Item item, params object[] p)
    {
        mProp.Init(item, 0, 3);
        mBaseAtt.text = UIEquipTips.baseAtt(item);
        ItemId = item.id;
    }

    public virtual void ResetUI()
    {
        ItemId = 0;
        mProp.ResetUI();
    }
}
