/*
 * One grid entry in the NPC window, showing an item's name, intro and icon with a button. The
 * button and the icon are named with the item index, so the owning window's OnClickEvent can tell
 * them apart and read the item. The icon's count label is refreshed every frame from the bag.
 */
using UnityEngine;

public class UIHongMengTwoItem : MonoBehaviour
{
    [HideInInspector]
    public UILabel title;
    [HideInInspector]
    public UILabel content;
    public UIButton btn;
    [HideInInspector]
    public Transform iconParent;

    private UIMainGeneralItem uiMainGeneralItem;
    private Item itemData;
    private ItemIndex data;
    private UIPropItem propItem;

    void OnInit()
    {
        title = transform.Find("rest/title").GetComponent<UILabel>();
        content = transform.Find("rest/content").GetComponent<UILabel>();
        iconParent = transform.Find("iconParent");
        uiMainGeneralItem = btn.GetComponent<UIMainGeneralItem>();
    }

    public void ShowItem(ItemIndex dataTemp, UIBase uiBase)
    {
        // OnInit looks up the child widgets on every call, so the rest/title, rest/content and
        // iconParent children must exist.
        OnInit();
        data = dataTemp;
        itemData = Item.CreateItem(dataTemp);
        btn.name = "itemBtn_" + data.ToString();
        // The pooled icon is fetched once and reused on later binds of the same entry.
        if (propItem == null)
        {
            propItem = UIPropItemMgr.Instance.GetPropItem(uiBase,iconParent);
        }
        propItem.name = "itemIcon_" + dataTemp.ToString();
        propItem.Init(itemData);
        propItem.FastSetClickEvent(uiBase, "OnClickEvent", propItem.gameObject);
        propItem.FastSetClickDefault(null);
        propItem.gameObject.SetActive(true);
        title.text = itemData.info.szName;
        content.text = itemData.info.szIntro;
        uiMainGeneralItem.SetBtnEnable(true, "培養");
    }

    public void Update()
    {
        if (propItem != null)
        {
            // Runs every frame, so the count follows bag changes without an event.
            propItem.mNumLabel.text = ItemManager.instance.GetItemNumInBag(data).ToString();
        }
    }
}
