using UnityEngine;

/// <summary>
/// Pop-up of the quick gem synthesis to choose the gem to make: every gem of the gem show list,
/// the current one marked. Choosing one closes the pop-up and sends it to the quick page
/// ("Key_GemFastPanelUpdate").
/// </summary>
public class UIGemChooseTips : MonoBehaviour
{
    public UIGrid mGrid;
    public GameObject mItemTemplate;    // holds a UIPropItem, and a child "select" shown on the current gem
    public GameObject mCloseBtn;

    void Awake()
    {
        if (mCloseBtn != null) UIEventListener.Get(mCloseBtn).onClick = go => gameObject.SetActive(false);
        mItemTemplate.SetActive(false);
    }

    public void Init(Item rCurItem)
    {
        NGUITools.DestroyChildren(mGrid.transform);
        var gems = GemManager.Instance.mGemShowDataList;
        for (int i = 0; i < gems.Count; i++)
        {
            Item gem = ItemSetting.CreateItem(gems[i].Index);
            GameObject go = NGUITools.AddChild(mGrid.gameObject, mItemTemplate);
            go.name = i.ToString();
            go.SetActive(true);
            go.GetComponent<UIPropItem>().Init(gem, 0, 0);
            Transform select = go.transform.Find("select");
            if (select != null) select.gameObject.SetActive(rCurItem != null && rCurItem.index == gems[i].Index);
            UIEventListener.Get(go).onClick = obj => Choose(gem);
        }
        mGrid.repositionNow = true;
    }

    void Choose(Item gem)
    {
        gameObject.SetActive(false);
        Messenger<Item>.Broadcast("Key_GemFastPanelUpdate", gem);
    }
}
