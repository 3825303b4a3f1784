/*
 * Drives two relation-window panels. One is a recent-contacts list built from private chat
 * history; the other is a gift panel that sends a bag item to a bound friend. The contacts panel
 * builds its list when enabled and again on every private-channel update. The shared static
 * InitTarget pins one contact to the top, and selections arrive back through
 * GameMessage<MSG_SelectItem>. The gift panel lists friends and splits the gift items into pages
 * of six, drawn by UIPresentItemPage and UIPresentItem. Sending needs a friend, a gift held in the
 * bag, and the gift's task-value count to be below its cap. Item add and count-sync messages keep
 * the counts and the send button current.
 */
using Networking;
using System;
using System.Collections.Generic;
using UnityEngine;
using Relations;
using System.Text;

#region 最近联系人
public class UIFriendRecentContacts : MonoBehaviour
{
    public UIButton btnAddToFriend;
    private List<RelationContactData> _mRecentContacts = new List<RelationContactData>();
    public ScrollViewExtension scrollViewEx;
    /// <summary>
    /// Static, so it is shared by all instances. OnEnable clears it after the first build, so a
    /// contact pinned before the panel opens is shown first and selected only on that build. A
    /// click on a row sets it again.
    /// </summary>
    public static RelationContactData InitTarget;
    private string _selectTarget;
    /// <summary>
    /// The add-friend button is shown and enabled only when a contact is selected and
    /// RelationsManager reports that name as a stranger.
    /// </summary>
    public void Refresh()
    {
        if (!string.IsNullOrEmpty(_selectTarget))
        {
            bool isStranger = RelationsManager.Instance.IsStranger(_selectTarget);
            btnAddToFriend.gameObject.SetActive(isStranger);
            btnAddToFriend.isEnabled = isStranger;
        }
        else
            btnAddToFriend.gameObject.SetActive(false);
    }
    /// <summary>
    /// The selection is reset before the build, so the list opens with the pinned contact, or row
    /// 0, selected. InitTarget is cleared only after UpdateChatItem has used it.
    /// </summary>
    void OnEnable()
    {
        _selectTarget = string.Empty;
        RegMsg();
        Messenger<bool>.Broadcast(MessengerKeyDefine.NotifyChatTips, true);
        UpdateChatItem();
        Refresh();
        InitTarget = null;
    }

    void OnDisable()
    {
        UnRegMsg();
        _selectTarget = string.Empty;
        _mRecentContacts.Clear();
    }
    void RegMsg()
    {
        Messenger<ChannelType, string>.AddListener("Key_UpdateChatChannel", RefreshChatUI);
        // Assigned with '=' rather than '+=', so enabling the panel repeatedly does not stack row
        // handlers.
        scrollViewEx.onUpdateItem = OnUpdateItem;
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelctContactItem;
    }
    /// <summary>
    /// selectIdx indexes _mRecentContacts, so it is only valid against the list as last sorted. The
    /// message that UpdateChatItem broadcasts carries the panel itself as sender, so the cast fails
    /// and this handler ignores it.
    /// </summary>
    void OnSelctContactItem(MSG_SelectItem param)
    {
        UIFriendRecentContactItem tempItem = param.sender as UIFriendRecentContactItem;
        if (tempItem != null)
        {
            _selectTarget = tempItem.lblName.text;

            Refresh();

            // The clicked contact becomes the pinned target, so the next rebuild while the panel
            // is enabled keeps it first.
            InitTarget = _mRecentContacts[param.selectIdx];
        }
    }
    void UnRegMsg()
    {
        Messenger<ChannelType, string>.RemoveListener("Key_UpdateChatChannel", RefreshChatUI);
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelctContactItem;
    }
    /// <summary>
    /// Only the private channel triggers a rebuild. The target argument is not used.
    /// </summary>
    void RefreshChatUI(ChannelType channel,  string target)
    {
        if (channel == ChannelType.Private)
        {
            UpdateChatItem();
            Refresh();
        }
    }
    /// <summary>
    /// 过滤私聊数据
    /// </summary>
    void UpdateChatItem()
    {
        // Each entry's Key is a contact name, and its Value is the count used below to split
        // contacts with new messages from those without.
        var privateData = ChatManager.instance.GetPrivateChatReview();
        _mRecentContacts.Clear();
        if (InitTarget!=null)
        {
            _mRecentContacts.Add(InitTarget);
        }
        var hasNewMsg = new List<RelationContactData>();
        var noNewMsg = new List<RelationContactData>();
        foreach (var info in privateData)
        {
            RelationContactData relationData = null;
            // When the pinned contact also has chat history, the plain entry is replaced by one
            // built from its last message; SortList keeps it first.
            if (InitTarget != null && InitTarget.name.Equals(info.Key))
            {
                 relationData = UIRelationsMain.ParseChatData(ChatManager.instance.GetLastPrivateChatData(info.Key));
                if (relationData != null)
                {
                    _mRecentContacts.Clear();
                    _mRecentContacts.Add(relationData);
                }
            }
            else
            {
                relationData = UIRelationsMain.ParseChatData(ChatManager.instance.GetLastPrivateChatData(info.Key));
                // A null ParseChatData result drops that contact from the list.
                if (relationData != null)
                {
                    if (info.Value > 0)
                        hasNewMsg.Add(relationData);
                    else
                        noNewMsg.Add(relationData);
                }
            }
           
        }
        // Contacts with new messages are added ahead of those without, but SortList then reorders
        // the whole list by the time of the last message.
        _mRecentContacts.AddRange(hasNewMsg);
        _mRecentContacts.AddRange(noNewMsg);
        //排序
        SortList();
        // The scroll view is initialised with the new count, so every row is redrawn through
        // OnUpdateItem.
        scrollViewEx.Init(_mRecentContacts.Count, true);
        if (_mRecentContacts.Count <= 0)
        {
            btnAddToFriend.gameObject.SetActive(false);
            Messenger<bool>.Broadcast(MessengerKeyDefine.NotifyChatTips, true);
        }
        else
        {
            // Finds the row of the previous selection, falling back to row 0. Right after OnEnable
            // the selection is empty, so the index is 0, which is the pinned contact once sorted.
            var selectIndex = 0;
            for (int i = 0; i < _mRecentContacts.Count; i++)
            {
                if (_mRecentContacts[i].name.Equals(_selectTarget))
                {
                    selectIndex = i;
                    break;
                }
            }
            // The selection is broadcast only while a contact is pinned, so that other listeners
            // pick the pinned row.
            if (InitTarget != null)
            {
                GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem() { sender = this, selectIdx = selectIndex });
            }
        }
    }
    /// <summary>
    /// Keeps the pinned InitTarget first; the rest sort by the time of each contact's latest message,
    /// newest first; a contact with no messages goes after one that has any, and two such contacts compare equal.
    /// </summary>
    void SortList()
    {
        _mRecentContacts.Sort(delegate(RelationContactData _a, RelationContactData _b) 
        {
            var aName = _a.name;
            var bName = _b.name;
            // The equal-name guard lets an element compared with itself fall through to the time
            // comparison, which returns 0.
            if (InitTarget != null && aName != bName)
            {
                if (aName == InitTarget.name)
                    return -1;
                if (bName == InitTarget.name)
                    return 1;
            }

            // The history is copied into a list so that its last entry, taken below as the latest
            // message, can be read by index.
            var aInfoList = new List<ChatManager.ChatInfo>(ChatManager.instance.GetPrivateChatOriginalData(aName));
            var bInfoList = new List<ChatManager.ChatInfo>(ChatManager.instance.GetPrivateChatOriginalData(bName));

            if (aInfoList.Count > 0 && bInfoList.Count > 0)
            {
                var aInfo = aInfoList[aInfoList.Count - 1];
                var bInfo = bInfoList[bInfoList.Count - 1];
                // A positive difference means a's latest message is later, so a sorts first. For
                // example, if a is 300 seconds later the value is +300 and the comparer returns
                // -1.
                var order = (aInfo.mCreateTime - bInfo.mCreateTime).TotalSeconds;
                if (order > 0)
                    return -1;
                else if (order < 0)
                    return 1;
                else
                    return 0;
            }
            else if (aInfoList.Count > 0 && bInfoList.Count <= 0)
                return -1;
            else if (aInfoList.Count <= 0 && bInfoList.Count > 0)
                return 1;
            else
                return 0;
        });
    }
    /// <summary>
    /// Draws row index and highlights it when its name matches the current selection.
    /// </summary>
    void OnUpdateItem(GameObject arg, int index)
    {
        UIFriendRecentContactItem item = arg.GetComponent<UIFriendRecentContactItem>();
        if (item != null)
        {
            item.UpdateContent(_mRecentContacts[index], _mRecentContacts[index].name.Equals(_selectTarget), false);
        }
    }
    public void AddToFriend()
    {
        if (string.IsNullOrEmpty(_selectTarget))
            return;
        RelationsManager.Instance.RequestAddFriend(_selectTarget);
        // Disabled after one request so it cannot be sent twice. Refresh resets the button to the
        // stranger check.
        btnAddToFriend.isEnabled = false;
    }
}
#endregion


#region 礼物

public class UIPresent : MonoBehaviour
{
    /// <summary>
    /// The task-value group passed to GetTaskValue together with the gift's nLevel. The value read
    /// is the current count, which is compared against the gift's cap in aryExtParam[2].
    /// </summary>
    public const int PRESENT_LIMIT_GROUP_ID = 4022;
    /// <summary>
    /// Each presentSvex entry is one page holding up to this many gift slots.
    /// </summary>
    public const int MaxPerPageCnt = 6;

    /// <summary>
    /// Set in the constructor, so it refers to the most recently constructed UIPresent.
    /// </summary>
    public static UIPresent Instance;

    public UILabel lblFavor;
    public UILabel lblPresentLimit;
    public UIProgressBar pbPresentlimit;

    public ScrollViewExtension friendSvex;
    public ScrollViewExtension presentSvex;

    public UIButton mSendButton;

    private readonly List<RelationContactData> _friends;
    private List<ItemIndex> _presents;

    /// <summary>
    /// An index into _friends; -1 means no friend is selected.
    /// </summary>
    private int _selectIndex;
    private Item _selectedPresent;

    public UIPresent()
    {
        Instance = this;
        _friends = new List<RelationContactData>();
    }
    /// <summary>
    /// select一个item后会直接对相对的item的toggle附值 无需通过turn来change 用于回调控制是否需要刷新
    /// </summary>
    /// <param name="propItem"></param>
    public void OnSelectPresent(UIPropItem propItem)
    {
        // Refreshes only while the toggle owning the prop item is on. A call made while it is off
        // leaves the current selection unchanged.
        if (propItem != null)
        {
            UIToggle select = propItem.GetComponentInParent<UIToggle>();
            if (select.value)
            {
                RefreshSelectPresentInfo(propItem.mItem); 
            }
        }
    }
    /// <summary>
    /// 刷新选中物品属性
    /// </summary>
    /// <param name="item"></param>
    private void RefreshSelectPresentInfo(Item item)
    {
        _selectedPresent = item; 
        if (item != null)
        {
            // The count and the cap are paired into a label and a bar. For example, a count of 3
            // and a cap of 5 shows "3/5" with the bar at 0.6, and sending is allowed if the bag
            // holds any.
            int presentLimit = Player.me.GetTaskValue(PRESENT_LIMIT_GROUP_ID, _selectedPresent.index.nLevel);
            int presentLimitParam = _selectedPresent.info.aryExtParam[2];

            lblPresentLimit.text = String.Format("{0}/{1}", presentLimit, presentLimitParam);
            // A cap of 0 keeps the bar at 0 instead of dividing. With a non-negative count it also
            // leaves sending disabled, since count < 0 fails.
            if (presentLimitParam > 0)
                pbPresentlimit.value = presentLimit*1.0f/presentLimitParam;
            else
                pbPresentlimit.value = 0;
            mSendButton.isEnabled = (_selectedPresent.count > 0 && presentLimit < presentLimitParam);
        }
        else
        {
            // With no gift, only the label and bar are reset; mSendButton keeps its previous
            // state.
            lblPresentLimit.text = String.Format("{0}/{1}", 0, 0);
            pbPresentlimit.value = 0;
        }
    }

    public void OnClickEvent(GameObject go)
    {
        switch (go.name)
        {
            case "btnClose":
                gameObject.SetActive(false);
                break;
            case "btnSend":
                RequestSendPresent();
                break;
            default:
                // Any button name other than the two handled here throws.
                throw new ArgumentOutOfRangeException();
        }
    }

   

    private void OnClickMember(int index)
    {
        // An out-of-range index, such as -1 with no friends, only clears the favor label and keeps
        // the old _selectIndex.
        if (index > -1 && index < _friends.Count)
        {
            _selectIndex = index;

            RelationContactData relationData = _friends[index];
            if (relationData != null)
            {
                lblFavor.text = String.Format(StringsMgr.GetString("UIPresent_FavorDesc"), relationData.name,
                    Relations.RelationsManager.Instance.GetFavor(relationData.name));
            }
        } 
        else
            lblFavor.text = string.Empty;
    }

    /// <summary>
    /// 赠送礼物
    /// </summary>
    private void RequestSendPresent()
    {
        // The checks run in order: a friend first, then a gift, then the gift's bag position. Each
        // failure shows a tip and sends nothing.
        if (_selectIndex < 0 || _selectIndex >= _friends.Count)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIPresent_FriendTip"));
            return;
        }

        if (_selectedPresent == null)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIPresent_PresentTip"));
            return;
        }

        ItemPos pos = PlayerItem.GetItemPos(_selectedPresent.id);
        // An IsNull position means the item id has no place in the bag, so there is nothing to
        // send.
        if (pos.IsNull())
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIPresent_PresentTip"));
            return;
        }

        RelationsManager.Instance.RequestSendPresent(_friends[_selectIndex].name, ref pos);
        // The tip is shown as soon as the request call returns, without waiting for any reply.
        UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIPresent_SendPresentTip"));
    }

    /// <summary>
    /// These listeners live from Awake until OnDestroy. The selection handler is instead added in
    /// OnEnable and removed in OnDisable, so only an enabled panel reacts to clicks.
    /// </summary>
    void Awake()
    {
        friendSvex.onUpdateItem += OnUpdateFriend;
        presentSvex.onUpdateItem += OnUpdatePresent;

        Messenger<int>.AddListener(MessengerKeyDefine.UpdateRelation, OnRelationsChange);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.AddListener("RemoveItem", RefreshGoodsCount);
    }
    private void OnSelectFriendItem(MSG_SelectItem param)
    {
        // The 'as' result is tested through Unity's Object bool conversion, which is true only for
        // a live UIContactItem sender.
        if (param.sender as UIContactItem)
        {
            OnClickMember(param.selectIdx);
        }
    }
    void OnDisable()
    {
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectFriendItem;

    }
    void OnDestroy()
    {
        Messenger<int>.RemoveListener(MessengerKeyDefine.UpdateRelation, OnRelationsChange);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.RemoveListener("RemoveItem", RefreshGoodsCount);
    }
    void OnUpdateFriend(GameObject arg0, int i)
    {
        UIContactItem item = arg0.GetComponent<UIContactItem>();
        item.UpdateContent(_friends[i], _selectIndex == i, true);
    }
    void OnUpdatePresent(GameObject arg0, int i)
    {
        var item = arg0.GetComponent<UIPresentItemPage>();
        if (item)
        { 
            // Page i covers the gifts from 6*i onward. For example, with 14 gifts page 2 starts at
            // 12 and takes 2; page 3 starts at 18, past the end, and hides every slot.
            var beginIdx = MaxPerPageCnt*i;
            if (beginIdx < _presents.Count)
            {
                int count = 0;
                if ((_presents.Count - beginIdx) < MaxPerPageCnt)
                {
                    count = _presents.Count - beginIdx;
                }
                else
                {
                    count = MaxPerPageCnt;
                }
                if (_selectedPresent != null)
                {
                    // The selected gift's ItemIndex is passed so that the matching slot's toggle
                    // comes back on.
                    item.UpdateShow(_presents.GetRange(beginIdx, count), _selectedPresent.index);
                }
                else
                {
                    item.UpdateShow(_presents.GetRange(beginIdx, count));
                }
            }
            else
            {
                item.UpdateShow(null);
            }
        }        
    }
    void OnEnable()
    {
        // The selection and limit display are cleared before the lists rebuild, so each opening
        // starts fresh.
        _selectIndex = -1;
        _selectedPresent = null;
        lblPresentLimit.text = "0/0";
        pbPresentlimit.value = 0;
        RefreshFriends();
        RefreshPresents();

        // Selects the first friend whenever any exist. OnClickMember then shows that friend's
        // favor text, or clears it when the list is empty.
        if (_friends.Count > 0)
            _selectIndex = 0;
        OnClickMember(_selectIndex);
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelectFriendItem;
    }
    private void RefreshFriends()
    {
        var friends = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
        _friends.Clear();
        for (int i = 0; i < friends.Count; i++)
        {
            // Only bound-friend entries whose nRole is 0 are listed.
            if (friends[i].nRole==0)
            {
                _friends.Add(UIRelationsMain.ParseRelationData(friends[i]));
            }
        }
        if (_friends.Count > 0)
        {
            if (_selectIndex < 0)
                _selectIndex = 0;
            friendSvex.Init(_friends.Count, true);
        }
        else
            friendSvex.Release();
    }
    void RefreshPresents()
    {
        _presents = RelationsManager.Instance.GetPresentItemIndex();
        // Rounds the page count up. For example, 0 gifts give 0 pages, 6 give 1, and 7 give 2.
        presentSvex.Init((_presents.Count + MaxPerPageCnt - 1) / MaxPerPageCnt, true);
    }
    private void OnRelationsChange(int type)
    {
        // The listener stays registered while the panel is hidden, so this check skips the work
        // until the panel is shown.
        if (!gameObject.activeSelf)
            return;
        // Only changes of the bound friends (whose favor this window shows) trigger a refresh.
        if (type != (int)KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND)
            return;

        OnClickMember(_selectIndex);
        RefreshFriends();
        RefreshPresents();
        // The limit display is recomputed for the gift that is still selected, using the same rule
        // as a fresh selection.
        RefreshSelectPresentInfo(_selectedPresent);
    }

    void OnAddItem(uint itemId, byte way)
    {
        //更新物品数量
        RefreshGoodsCount(itemId);
    }
    /// <summary>
    /// The synced count argument is not used; the count is always read back from the bag.
    /// </summary>
    void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount(id);
    }
    /// <summary>
    /// 刷新新增加的物品 数量
    /// </summary>
    /// <param name="_id"></param>
    private void RefreshGoodsCount(uint _id)
    {
        // Takes the bag item matching the selected gift's ItemIndex, then recounts
        // the bag by that ItemIndex, so the count is right even for unrelated items.
        if (_selectedPresent != null)
        {
            Item bagItem = ItemManager.instance.GetItemByIndex(_selectedPresent.index, ITEM_ROOM.MAINBAG);
            if (bagItem != null)
                _selectedPresent = bagItem;
            int curPropCnt = ItemManager.instance.GetItemNumInBag(_selectedPresent.index);
            // The recount overwrites count on the held Item object, which the send check below
            // reads.
            _selectedPresent.count = (ushort)curPropCnt;

            //数量限制
            int presentLimit = Player.me.GetTaskValue(PRESENT_LIMIT_GROUP_ID, _selectedPresent.index.nLevel);
            int presentLimitParam = _selectedPresent.info.aryExtParam[2];
            mSendButton.isEnabled = (_selectedPresent.count > 0 && presentLimit < presentLimitParam);
        }
    }
}

public class UIPresentItem : MonoBehaviour
{
    public UIPropItem propItem;
    public UIToggle toggle;
    
    public UILabel lblFavor;
    public ItemIndex m_index;

    public void UpdateContent(ItemIndex itemIndex)
    {
        Item tempItem = null;
        // The index is kept so that later item messages can recount this slot without being given
        // it again.
        m_index = itemIndex;
        int num = ItemManager.instance.GetItemNumInBag(itemIndex);
        if (num>0)
        {
            // When the bag holds the gift, its real item is shown. Otherwise a template item with
            // count 0 is created, so the slot still shows what could be given.
            tempItem = ItemManager.instance.GetItemByIndex(itemIndex, ITEM_ROOM.MAINBAG);
        }
        else
        {
            tempItem = Item.CreateItem(itemIndex);
            tempItem.count = 0;
        } 
        if (tempItem != null)
        {
            propItem.Init(tempItem, 0, (int)UIPropItem.ClickFlag.ClickGoods);
            // The label always shows the bag total, whichever item object was used.
            propItem.mNumLabel.text = num.ToString(); 
            propItem.showCountBg(true);
            lblFavor.text = String.Format(StringsMgr.GetString("UIPresent_FavorAdd"), tempItem.GetExtParam(1));
            propItem.FastSetClickDefault();
        } 
        else
        {
            // If no item could be made, the slot is hidden and the error is logged instead of
            // thrown.
            gameObject.SetActive(false);
            Debug.LogError(new ArgumentNullException("ItemIndex", itemIndex.ToString()));
        }
    }


    void Awake()
    {
        // Each slot listens on its own, so its count label updates even while the gift panel
        // itself is not redrawing.
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }
    void OnDestroy()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }
    void OnAddItem(uint itemId, byte way)
    {
        RefreshGoodsCount();
    }
    void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount();
    }
    /// <summary>
    /// 刷新新增加的物品 数量
    /// </summary>
    private void RefreshGoodsCount()
    {
       // Updates only the count label; the Item held by propItem keeps the count it had when the
       // slot was filled.
       int num= ItemManager.instance.GetItemNumInBag(m_index);
       propItem.mNumLabel.text = num.ToString(); 
    }
}

public class UIPresentItemPage : ScrollerViewItem
{
    public UIPresentItem[] items;

    public void UpdateShow(List<ItemIndex> itemList, ItemIndex? selectedItem = null)
    {
        // The slots are fixed in number. Those past the end of the list, and all of them when the
        // list is null, are hidden.
        for (int i = 0; i < items.Length; i++)
        {
            if (itemList != null && i < itemList.Count)
            {
                // The content is filled before the slot is activated.
                items[i].UpdateContent(itemList[i]);
                items[i].gameObject.SetActive(true);

                if (selectedItem.HasValue)
                {
                    // Matches by ItemIndex equality, so exactly the slots equal to the selected
                    // gift are toggled on.
                    items[i].toggle.value = (selectedItem.Value == itemList[i]);
                }
                else
                {
                    items[i].toggle.value = false;
                }
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
    }
}
#endregion
