/*
 * Confirmation popup that holds a callback, its argument and an optional close action. Show stores
 * all three, activates the popup and picks a title sprite from args.type. OK runs the callback
 * with the stored argument and then the close action. Cancel runs only the close action. Both then
 * hide the popup and clear the stored delegates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Argument handed back to the OK callback unchanged.
/// </summary>
public class UIWingSystemFastEquipData
{
    public int type;
    public int id;
    public WardrobeSetting.KWardrobeData m_cfg;
}

public class UIWingSystemFastEquip : UIBase
{
    public UISprite title;
    System.Action<UIWingSystemFastEquipData> callBack_ = null;
    UIWingSystemFastEquipData args_ = null;
    System.Action closeFunc_ = null;
    /// <summary>
    /// args must be non-null, because its type field is read at once to choose the title.
    /// </summary>
    public void Show(System.Action<UIWingSystemFastEquipData> callBack, 
        UIWingSystemFastEquipData args, System.Action closeFunc = null)
    {
        this.args_ = args;
        this.callBack_ = callBack;
        this.closeFunc_ = closeFunc;
        gameObject.SetActive(true);

        title.spriteName = GetTitleSpriteName(args.type);
    }

    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "OKButton":
                OnOKButton();
                break;
            case "CancelButton":
                OnCancelButton();
                break;
        }
    }

    /// <summary>
    /// GodWeapon and GodMount get their own sprites. Any other type gets an empty sprite name.
    /// </summary>
    private string GetTitleSpriteName(int type)
    {
        switch (type)
        {
            case (int)eFunctionType.GodWeapon:
                return "cb_07";
            case (int)eFunctionType.GodMount:
                return "cb_10";
            default:
                return "";
        }
    }

    void OnCancelButton()
    {
        if (closeFunc_ != null)
        {
            closeFunc_();
        }
        gameObject.SetActive(false);
        ResetAll();
    }

    void OnOKButton()
    {
        if (callBack_ != null)
        {
            callBack_(args_);
        }
        if (closeFunc_ != null)
        {
            closeFunc_();
        }
        gameObject.SetActive(false);
        ResetAll();
    }

    /// <summary>
    /// Clearing the delegates after each close means a later click without a new Show cannot run a
    /// stale callback.
    /// </summary>
    void ResetAll()
    {
        callBack_ = null;
        args_ = null;
        closeFunc_ = null;
    }
}
