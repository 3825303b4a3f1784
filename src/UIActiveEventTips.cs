/*
 * Window listing the open activity events. Opening it clears the new-event notice and subscribes
 * to add and remove notices. Start both builds the list and serves as the refresh on each notice.
 * It closes the window when no events remain, and otherwise sizes the scroller so OnUpdateItem
 * fills each visible row from ActivityTipsSettingMgr.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动提示
/// </summary>
public class UIActiveEventTips : UIBase
{
    private List<uint> _openedList = new List<uint>();
    public ScrollViewExtension itemViewEx;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        // Tells listeners the pending new-event notice has been seen.
        Messenger<bool>.Broadcast("ActiveEvent_NewActiveEventNotice", false);
        base.OpenWindow(font, info);
        RegMsg();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Unsubscribing on close stops notices from refreshing a closed window. The row callback
        // set in RegMsg is not cleared.
        UnRegMsg();

    }
    /// <summary>
    /// Called by Unity and again by both notice handlers. An empty list hides and closes the
    /// window, for example after the last event expires while it is open.
    /// </summary>
    private void Start()
    {
        List<uint> list = ActiveEventTipsData.Instance.GetOpenedEventIdList();
        if (list.Count <= 0)
        {
            gameObject.SetActive(false);
            UIManager.Instance.CloseUI(UIName.UIActiveEventTips, true);
            return;
        }
        UpdateItemView(list);
    }

    private void RegMsg()
    {
        Messenger<uint>.AddListener("ActiveEvent_AddActiveEventNotice", AddEventNotice);
        Messenger<uint>.AddListener("ActiveEvent_RemoveActiveEventNotice", RemoveEventNotice);
        itemViewEx.onUpdateItem = OnUpdateItem;
    }

    private void UnRegMsg()
    {
        Messenger<uint>.RemoveListener("ActiveEvent_AddActiveEventNotice", AddEventNotice);
        Messenger<uint>.RemoveListener("ActiveEvent_RemoveActiveEventNotice", RemoveEventNotice);
    }

    private void AddEventNotice(uint eventId)
    {
        Start();
    }

    private void RemoveEventNotice(uint eventId)
    {
        Start();
    }

    private void UpdateItemView(List<uint> openedList)
    {
        // Keeps a reference to the data's live list, so OnUpdateItem indexes the current contents.
        _openedList = openedList;
        itemViewEx.Init(openedList.Count, true);
    }

    private void OnUpdateItem(GameObject obj, int index)
    {
        UIActiveEventItem item = obj.GetComponent<UIActiveEventItem>();
        if(item != null) {
            // Get throws if an open event id has no row in the tips table.
            ActivityTipsSetting setting = ActivityTipsSettingMgr.Get(_openedList[index]);
            item.UpdateShow(setting);
        }
    }
}
