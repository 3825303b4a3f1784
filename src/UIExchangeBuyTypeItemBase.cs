/*
 * A type button holding its type, id and CanSel. Init sets the label from the manager and makes
 * the button selectable. Select forwards to the parent button only when asked. The parameterless
 * Select returns null here, so leaf items stop the descent in OnTypeClick.
 */
using UnityEngine;
using Mall;

public class UIExchangeBuyTypeItemBase : UIExchangeTypeBase
{
    public eExchangeBuyType CurType { get; protected set; }
    public int CurId { get; protected set; }
    public bool CanSel { get; protected set; }

    public virtual void Init(eExchangeBuyType buyType, int id, bool sel)
    {
        CurType = buyType;
        CurId = id;
        mDes.text = Singleton<ExchangeMgr>.Instance.GetBuyTypeStr(buyType, id);
        SetBtnInfo(sel);
        CanSel = true;
    }

    public override void Select(bool sel, bool useParent = false)
    {
        // The base always gets false, and the parent is selected only through this override.
        base.Select(sel, false);
        if (mTypeParent)
        {
            if (useParent)
            {
                mTypeParent.Select(sel, false);
            }
        }
    }

    public virtual UIExchangeBuyTypeItemBase Select()
    {
        return null;
    }
}
