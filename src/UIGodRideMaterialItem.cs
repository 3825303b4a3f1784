/*
 * Shows one equipment item. SetItem fills the prop view and the better-equip tip, and ChangeState
 * switches between a plain view showing base battle power and a recycle view with a selection
 * mark, battle power and GodRideManager's recycle value.
 */
using UnityEngine;

public class UIGodRideMaterialItem : MonoBehaviour
{
    public UIPropItem PropItem;
    public GameObject SelObj;
    public UILabel PropDesLabel;
    public GameObject TipsObj;

    public bool IsSel
    {
        get { return SelObj.activeSelf; }
    }

    public Item CurItem
    {
        get;
        private set;
    }

    public void SetItem(Item equip)
    {
        CurItem = equip;
        uint reqType = 1; 
        // CurItem.info must be a BASICPROP_EQUIPMENT. When its requirements are not met, bit 4 is
        // added to the flags passed to PropItem.Init.
        if(!ItemManager.IsMatchReq((CurItem.info as ItemSetting.BASICPROP_EQUIPMENT).aryReq))
        {
            reqType |= (uint)1 << 4;
        }
        PropItem.Init(equip, (int)eCurrencyType.EC_TYPE_XIANYU, reqType);
        TipsObj.SetActive(GodRideManager.Instance.IsBetterEquip(CurItem));
    }

    public void ChangeState(bool switchToRecycleState, bool sel = false)
    {
        // The selection mark's parent is visible only in recycle mode, and sel is applied only
        // then.
        SelObj.transform.parent.gameObject.SetActive(switchToRecycleState);
        if (switchToRecycleState)
        {
            SelObj.SetActive(sel);
            PropDesLabel.text = string.Format("戰鬥力 +{0}\n分解經驗 +{1}", CurItem.battlePoint, GodRideManager.Instance.GetRecycleValue(CurItem));
        }
        else
        {
            // Outside recycle mode the label shows baseBattlePoint rather than battlePoint.
            PropDesLabel.text = string.Format("戰鬥力 +{0}", CurItem.baseBattlePoint);
        }
    }

    public void SelItem(bool sel)
    {
        SelObj.SetActive(sel);
    }
}
