using UnityEngine;

/// <summary>
/// A tab of the Wulin activity (recharge, rank...): opened on the tab's type data (the wulin type
/// table), it shows the tab and draws it; BaseUI is the window it sits in.
/// </summary>
public class UIWulinActBase : MonoBehaviour
{
    public UIBase BaseUI;

    /// <summary>The type data of the tab shown, from Open.</summary>
    public GrandceremonySettings.WulinTypeData CurTypeData { get; private set; }

    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void Open(GrandceremonySettings.WulinTypeData typeData)
    {
        CurTypeData = typeData;
        gameObject.SetActive(true);
        GetDisplayData(true);
    }

    /// <summary>Draws the tab; refreshImme asks the server for fresh data too (in the tabs that need it).</summary>
    protected virtual void GetDisplayData(bool refreshImme)
    {
        RefreshUI();
    }

    protected virtual void RefreshUI()
    {
    }
}
