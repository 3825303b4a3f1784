using UnityEngine;

/// <summary>
/// Window of a treasure map handed in from the treasure bag (百宝囊). The server's answer comes
/// through TaskProxy.TreasureMapResult: the map item handed in and which result it gave, each
/// result type a part of the view. Auto path keeps its route short while the window is open.
/// </summary>
public class UITreasureMap : UIBase
{
    public UIPropItem mMapItem;
    public GameObject[] mResultTypes;

    // The answer waiting for the window when it was not open yet.
    private static int mItemId;
    private static int mType = -1;

    public static void TreasureMapResult(int itemId, int type)
    {
        mItemId = itemId;
        mType = type;
        UITreasureMap ui = UIManager.Instance.GetUIByName("UITreasureMap") as UITreasureMap;
        if (ui != null && UIManager.Instance.IsOpen("UITreasureMap"))
            ui.ShowResult();
        else
            UIManager.Instance.OpenUI("UITreasureMap");
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        ShowResult();
    }

    private void ShowResult()
    {
        if (mMapItem != null)
            mMapItem.Init((uint)mItemId);
        if (mResultTypes == null)
            return;
        for (int i = 0; i < mResultTypes.Length; i++)
        {
            mResultTypes[i].SetActive(i == mType);
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        if (obj.name == "closeBtn")
            Close();
    }
}
