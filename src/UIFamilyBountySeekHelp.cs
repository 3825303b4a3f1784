/*
 * Window listing the task ids a family member has asked help with. OpenWindow reads the member id
 * from the UI data and asks the manager for that member's list. The manager's
 * Key_FamilyBountySeekList message then redraws the rows, the remaining count and the member name.
 * Key_FamilyBountyForHelp redraws the rows and the count, and item count messages redraw the
 * matching row.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFamilyBountySeekHelpData : UIData
{
    /// <summary>
    /// Id of the member whose requests the window shows. It must be set in the UIData when the
    /// window is opened.
    /// </summary>
    public int memberId;
}

public class UIFamilyBountySeekHelp : UIBase
{
    public FamilyBountySeekItem templateItem;
    public UILabel leftSeekCount;
    public UILabel memberName;
    public UITable table;
    public UIScrollView scrollView;
    private List<FamilyBountySeekItem> seekItemList_ = new List<FamilyBountySeekItem>();

    private int memberId_;
    
    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "CloseBtn":
                UIManager.Instance.CloseUI("UIFamilyBountySeekHelp", true);
                break;
        }
    }

    /// <summary>
    /// mUIData must be a UIFamilyBountySeekHelpData. With any other type the cast yields null and
    /// reading memberId throws. memberId_ is stored before the request so that replies render for
    /// that member.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        var uidata = info.mUIData as UIFamilyBountySeekHelpData;
        memberId_ = uidata.memberId;
        FamilyBountyManager.Instance.GetSeekHelpList(uidata.memberId);
    }

    /// <summary>
    /// 接收帮助列表协议
    /// </summary>
    private void OnSeekHelpList()
    {
        List<int> tasks = FamilyBountyManager.Instance.GetSeekListData();
        int count = FamilyBountyManager.Instance.GetPayCount();
        string name = FamilyBountyManager.Instance.GetMemeberName();
        RefreshUI(tasks);
        UpdateLeftSeek(count);
        UpdateMemberName(name);
    }

    private void UpdateMemberName(string name)
    {
        memberName.text = name;
    }

    private void UpdateLeftSeek(int count)
    {
        leftSeekCount.text = count.ToString();
    }

    /// <summary>
    /// 刷新当前成员求助任务列表
    /// </summary>
    /// <param name="data"></param>
    private void RefreshUI(List<int> data)
    {
        // Rows are named by position rather than task id, and each row gets memberId_ together
        // with its task id.
        UIHelper.GenerateItem(seekItemList_, templateItem, data.Count);
        for (int i = 0; i < data.Count; ++i)
        {
            seekItemList_[i].gameObject.SetActive(true);
            seekItemList_[i].RefreshUI(memberId_, data[i]);
            seekItemList_[i].gameObject.name = i.ToString();
        }
        table.Reposition();
        scrollView.ResetPosition();
    }

    private void OnAddItem(uint itemId, byte way)
    {
        RefreshGoodsCount(itemId);
    }

    private void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount(id);
    }

    private void RefreshGoodsCount(uint itemId)
    {
        var tasks = FamilyBountyManager.Instance.GetSeekListData();
        var item = ItemManager.instance.GetItemByID(itemId);
        for (int i = 0; i < seekItemList_.Count; ++i)
        {
            // Only the first row showing the changed item is redrawn, with tasks[i]. This relies
            // on the list order matching the row order.
            if (seekItemList_[i].item_ != null && seekItemList_[i].item_.index == item.index)
            {
                seekItemList_[i].RefreshUI(memberId_, tasks[i]);
                return;
            }
        }
    }

    /// <summary>
    /// 帮他人接取任务结果返回时刷新列表及剩余次数
    /// </summary>
    private void OnForHelpResult()
    {
        // After a help result, the list and remaining count are refreshed and the member name is
        // left as it was.
        List<int> tasks = FamilyBountyManager.Instance.GetSeekListData();
        int count = FamilyBountyManager.Instance.GetPayCount();
        RefreshUI(tasks);
        UpdateLeftSeek(count);
    }

    /// <summary>
    /// Listeners are added in Awake and removed in OnDisable.
    /// </summary>
    private void Awake()
    {
        RegMsg();
    }

    private void OnDisable()
    {
        UnRegMsg();
    }

    private void RegMsg()
    {
        Messenger.AddListener("Key_FamilyBountySeekList", OnSeekHelpList);
        Messenger.AddListener("Key_FamilyBountyForHelp", OnForHelpResult);
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }

    private void OnNotifyUIClosedByTrack(string trackName)
    {
        UIManager.Instance.PushUITrackData("UIFamilyBountySeekHelp", trackName);
    }

    private void UnRegMsg()
    {
        Messenger.RemoveListener("Key_FamilyBountySeekList", OnSeekHelpList);
        Messenger.RemoveListener("Key_FamilyBountyForHelp", OnForHelpResult);
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }
}
