/*
 * Controls the friends tab. It shows the new-request and unread-chat markers, opens the request
 * list or the recommendation panel, and decides what the right-hand panel shows when a contact is
 * selected. Listeners added in Awake are removed in OnDestroy, so handlers that redraw first check
 * whether this object is active. The contact category read from UIFriendContacts decides how a
 * selected item is handled.
 */
using UnityEngine;
using Relations;

public class UIFriends : MonoBehaviour
{
    public UIFriendContacts friendContact;

    public GameObject applyList;
    public GameObject friendsRecommend;

    public GameObject msgTips;
    public GameObject newFriendsApply;
    
    public UIToggle[] toggle;
    public GameObject[] contactsPage;
    public UICommunicate communicate;
    public GameObject chatTips;
    public GameObject blockList;

    public void Refresh()
    {
        // The new-request marker shows whenever any friend request is pending.
        newFriendsApply.SetActive(RelationsManager.Instance.FriendsApply.Count > 0);
        msgTips.SetActive(Singleton<UIMainTips>.Instance.GetTipState(UIMainTips.MainTipType.PrivateChat));
    }

    public void OnClickEvent(GameObject go)
    {
        switch(go.name)
        {
            case "btnFriendsHelp":
                break;
            case "btnApplyList":
                // With pending requests the apply list opens; otherwise the recommendation panel
                // opens. In both cases this panel hides itself.
                if (RelationsManager.Instance.FriendsApply.Count > 0)
                {
                    applyList.SetActive(true);
                }
                else
                {
                    friendsRecommend.SetActive(true);
                }
                
                gameObject.SetActive(false);
                break;
            case "btnInfo":
                UIProfile.ShowProfile(Player.me.GetNpc().name, false, "");
                break;
        }
    }

    void Awake()
    {
        Messenger.AddListener(MessengerKeyDefine.NoneFriendApplications, NoneApplications);
        Messenger<int>.AddListener(MessengerKeyDefine.AddRelation, OnRelationDirty);
        Messenger<int>.AddListener(MessengerKeyDefine.DelRelation, OnRelationDirty);
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelectItem;
        Messenger<bool>.AddListener(MessengerKeyDefine.NotifyChatTips, OnShowChatTips);
        Singleton<UIMainTips>.Instance.AddMsg(UIMainTips.MainTipType.PrivateChat, OnUpdateChatNum);
    }

    void OnSelectItem(MSG_SelectItem param)
    {
        // Category 3 (blacklist) never opens a chat; the block list panel is shown instead.
        if(friendContact != null && friendContact.GetCurShowType() == 3)
        {
            OnShowBlockList();
            return;
        }

        // In category 4 (enemies) the track info is shown unless the sender is a recent-contact
        // row.
        if (friendContact != null && friendContact.GetCurShowType() == 4)
        {
            UIContactItem item = param.sender as UIContactItem;
            if (item != null)
            {
                UIFriendRecentContactItem recentItem = param.sender as UIFriendRecentContactItem;
                if(recentItem != null)
                    communicate.ShowTrackInfo(false);
                else
                    communicate.ShowTrackInfo(true);
                communicate.SetTarget(item.lblName.text);
                OnShowChatTips(false);
            }
            return;
        }

        UIContactItem recentCItem = param.sender as UIContactItem;
        if (recentCItem != null)
        {
            // For any other category the track button is hidden before the chat target is set.
            communicate.trackBtn.SetActive(false);
            communicate.SetTarget(recentCItem.lblName.text);
            OnShowChatTips(false);
        }
    }


    /// <summary>
    /// Shows either the chat panel or the chat tips, never both. It always hides the block list.
    /// </summary>
    void OnShowChatTips(bool show)
    {
        communicate.gameObject.SetActive(!show);
        chatTips.SetActive(show);
        blockList.SetActive(false);
    }


    void OnShowBlockList()
    {
        communicate.gameObject.SetActive(false);
        chatTips.SetActive(false);
        blockList.SetActive(true);
    }

    void OnUpdateChatNum(bool state)
    {
        if(msgTips != null)
        {
            msgTips.SetActive(state);
        }
    }
    void OnDestroy()
    {
        Messenger<int>.RemoveListener(MessengerKeyDefine.AddRelation, OnRelationDirty);
        Messenger<int>.RemoveListener(MessengerKeyDefine.DelRelation, OnRelationDirty);
        Messenger.RemoveListener(MessengerKeyDefine.NoneFriendApplications, NoneApplications);
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectItem;
        Messenger<bool>.RemoveListener(MessengerKeyDefine.NotifyChatTips, OnShowChatTips);
        Singleton<UIMainTips>.Instance.RemoveMsg(UIMainTips.MainTipType.PrivateChat, OnUpdateChatNum);
    }

    /// <summary>
    /// Runs when the apply list's return button broadcasts NoneFriendApplications.
    /// </summary>
    void NoneApplications()
    {
        applyList.SetActive(false);
        friendsRecommend.SetActive(true);
    }

    void OnRelationDirty(int nType)
    {
        if (gameObject.activeSelf == false) return;
        // Only changes to bound friends affect the request marker, so other relation types are
        // ignored.
        if (nType != (int)KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND) return;

        Refresh();
    }

    void OnEnable()
    {
        // Sub-panels always start closed when the tab opens.
        friendsRecommend.SetActive(false);
        applyList.SetActive(false);
        Refresh();
    }
    public void OnTabValueChange(UIToggle toggle)
    {
        // Each toggle's name must be the index of its page in contactsPage; a non-numeric name
        // throws.
        int index = int.Parse(toggle.name);
        contactsPage[index].SetActive(toggle.value);
    }

}
