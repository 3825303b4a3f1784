/*
 * Shows the pending friend requests in a recycled scroll view and sends the player's replies to
 * RelationsManager. Each time the panel is enabled, and after every reply, Refresh re-reads the
 * request list into _applyList. OnUpdateItem then fills each visible row from that snapshot by
 * index. When the panel is disabled, it switches the UIRelations friends page back on.
 */
using UnityEngine;
using Relations;
using System.Collections.Generic;

public class UIApplyList : MonoBehaviour
{
    public ScrollViewExtension scrollViewEx;
    public GameObject tipsObj;
    /// <summary>
    /// Snapshot of the pending requests taken by Refresh. Row indices from the scroll view point
    /// into this list, so it must be refreshed whenever the row count changes.
    /// </summary>
    List<KRELATION_S2C_REQUEST_ADD_FRIEND> _applyList;

    /// <summary>
    /// Picks the action from the clicked object's name. For the per-row buttons, nameLabelObj is
    /// that row's name label, and its text is the requester to reply to.
    /// </summary>
    public void OnClickEvent(GameObject sender, GameObject nameLabelObj)
    {
        switch(sender.name)
        {
            case "btnCloseApplyList":
                gameObject.SetActive(false);
                break;
            case "btnAcceptAll":
                AcceptAll();
                break;
            case "btnDeclineAll":
                DeclineAll();
                break;
            case "btnAccept":
                string name = nameLabelObj.GetComponent<UILabel>().text;
                // A blacklisted requester is never accepted from a single row; the player only
                // gets a screen tip and no reply is sent.
                if (Relations.KRelationList.Instance.HasRelation(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST, name))
                {
                    UIManager.Instance.PushScreenTip("該好友已被拉黑，不能添加！");
                    break;
                }
                ReplyApply(name, true);
                break;
            case "btnDecline":
                string declinedName = nameLabelObj.GetComponent<UILabel>().text;
                ReplyApply(declinedName, false);
                break;
            case "btnReturn":
                // The listener for this message, UIFriends.NoneApplications, hides this panel and
                // opens the recommendation panel instead.
                Messenger.Broadcast(MessengerKeyDefine.NoneFriendApplications);
                break;
            default:
                // Any button name not listed here is treated as a wiring error and throws.
                throw new System.ArgumentOutOfRangeException();
        }
    }

    void ReplyApply(string targetPlayer, bool op)
    {
        Relations.RelationsManager.Instance.ReplyAddFriend(targetPlayer, op);
        // Re-reads the requests so the answered row disappears and the empty tip updates.
        Refresh();
    }

    void OnDisable()
    {
        UIBase ui = UIManager.Instance.GetUIByName("UIRelations");
        if(ui != null)
        {
            UIRelations relation = ui as UIRelations;
            relation.mUIRelationsMain.FriendsPage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Accepts every request in the snapshot except blacklisted names, which each raise their own
    /// tip. Refresh runs once, after all replies have been sent.
    /// </summary>
    void AcceptAll()
    {
        foreach (var application in _applyList)
        {
            string name = application.szRequesterName;
            if (Relations.KRelationList.Instance.HasRelation(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST, name))
            {
                string showTip = name + "已被拉黑，不能添加！";
                UIManager.Instance.PushScreenTip(showTip);
                continue;
            }
            Relations.RelationsManager.Instance.ReplyAddFriend(application.szRequesterName, true);
        }
        Refresh();
    }

    /// <summary>
    /// A blacklisted requester is removed with DelFromList rather than declined; every other
    /// request gets a negative reply.
    /// </summary>
    void DeclineAll()
    {
        foreach (var application in _applyList)
        {
            string name = application.szRequesterName;
            if (Relations.KRelationList.Instance.HasRelation(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST, name))
            {
                Relations.RelationsManager.Instance.DelFromList(application.szRequesterName);
            }
            else
                Relations.RelationsManager.Instance.ReplyAddFriend(application.szRequesterName, false);
        }
        Refresh();

    }
    void Awake()
    {
        scrollViewEx.onUpdateItem += OnUpdateItem;
    }

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        _applyList = Relations.RelationsManager.Instance.FriendsApply.AsList();
        // An empty list releases the scroll view instead of initialising it with zero items.
        if (_applyList.Count > 0) scrollViewEx.Init(_applyList.Count, true);
        else scrollViewEx.Release();

        tipsObj.SetActive(_applyList.Count == 0);
    }

    void OnUpdateItem(GameObject itemObj,int i)
    {
        UIApplyListItem item = itemObj.GetComponent<UIApplyListItem>();
        item.UpdateContent(_applyList[i]);
    }

    public void OnClickProtrait(string targetName)
    {
        if (Player.me.GetPlayerName().Equals(targetName) == false)
        {
            UIManager.Instance.OpenPlayerInteractUI(targetName, eInteractCallUI.eInteractCallUI_Default);
        }
    }
}
