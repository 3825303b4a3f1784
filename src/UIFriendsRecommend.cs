/*
 * Shows recommended players, lets the player search by name and sends friend requests. Results
 * from the server arrive as messages that replace _friendRecommends and redraw the scroll view.
 * The panel ignores them while it is inactive. _mAlreadyAddPlayerList remembers which names have
 * already been requested so their add buttons stay disabled as rows are reused.
 */
using UnityEngine;
using Relations;
using System.Collections.Generic;

public class UIFriendsRecommend : MonoBehaviour
{
    List<Relations.KRELATION_FRIEND_RECOMMEND_ITEM> _friendRecommends;
    public UIInput inputName;
    public ScrollViewExtension scrollViewEx;
    /// <summary>
    /// Names requested since the last recommendation list arrived. It is cleared only in
    /// OnFriendRecommends, so the disabled buttons survive a search.
    /// </summary>
    List<string> _mAlreadyAddPlayerList = new List<string>();

    public void OnClickEvent(GameObject go,GameObject arg1)
    {
        switch (go.name)
        {
            case "btnCloseFriendsRecommend":
                gameObject.SetActive(false);
                break;
            case "btnSearch":
                SearchFriend();
                break;
            case "btnAdd":
                // The button is disabled at once. Because rows are recycled, OnUpdateItem
                // reapplies the state from _mAlreadyAddPlayerList.
                go.GetComponent<UIButton>().isEnabled = false;
                string name = arg1.GetComponent<UILabel>().text;
                AddFriend(name);
                break;
            case "btnRefresh":
                RelationsManager.Instance.RequestFriendRecommend();
                break;
            default:
                break;
        }
    }

    void Awake()
    {
        _friendRecommends = new List<KRELATION_FRIEND_RECOMMEND_ITEM>();
        scrollViewEx.onUpdateItem += OnUpdateItem;
        Messenger<KRELATION_S2C_FIND_FRIEND>.AddListener(MessengerKeyDefine.FindFriendResult, OnFindFriendResult);
        Messenger<KRELATION_S2C_FRIEND_RECOMMEND>.AddListener(MessengerKeyDefine.FriendRecommends, OnFriendRecommends);
    }

    void OnDestroy()
    {
        Messenger<KRELATION_S2C_FIND_FRIEND>.RemoveListener(MessengerKeyDefine.FindFriendResult, OnFindFriendResult);
        Messenger<KRELATION_S2C_FRIEND_RECOMMEND>.RemoveListener(MessengerKeyDefine.FriendRecommends, OnFriendRecommends);
    }

    void OnFindFriendResult(KRELATION_S2C_FIND_FRIEND result)
    {
        if (gameObject.activeSelf == false) return;
        _friendRecommends.Clear();
        // A successful search replaces the list with its single result. A failed search only shows
        // a tip.
        if (result.isSucceed > 0)
        {
            _friendRecommends.Add(result.result);
            Refresh();
        }
        else
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_PARTNER_0"));
        }
    }

    void OnFriendRecommends(KRELATION_S2C_FRIEND_RECOMMEND msg)
    {
        if (gameObject.activeSelf == false) return;
        _friendRecommends.Clear();
        foreach (var item in msg.recommends)
        {
            _friendRecommends.Add(item);
        }
        // clear the cached list
        _mAlreadyAddPlayerList.Clear();
        Refresh();
    }

    void OnEnable()
    {
        _friendRecommends.Clear();
        Refresh();
        // Shows an empty list straight away; the rows arrive later through OnFriendRecommends.
        RelationsManager.Instance.RequestFriendRecommend();
    }

    void OnUpdateItem(GameObject arg0, int arg1)
    {
        UIFriendsRecommendItem item = arg0.GetComponent<UIFriendsRecommendItem>();

        item.UpdateContent(_friendRecommends[arg1]);

        // Rows are reused, so the add button's state must be set every time a row is filled.
        item.GetComponentInChildren<UIButton>().isEnabled = !_mAlreadyAddPlayerList.Contains(_friendRecommends[arg1].playerName);
    }

    void Refresh()
    {
        // Every redraw also empties the search box.
        inputName.value = string.Empty;
        scrollViewEx.Init(_friendRecommends.Count,true);
    }

    void SearchFriend()
    {
        // 去空格输入框
        string cleanedStr = inputName.value.TrimEnd().TrimStart();
        // A name that is blank after trimming sends no search.
        if (string.IsNullOrEmpty(cleanedStr) == false)
        {
            RelationsManager.Instance.FindFriend(cleanedStr);
        }
    }

    void AddFriend(string name)
    {
        if (string.IsNullOrEmpty(name) == false)
        {
            RelationsManager.Instance.RequestAddFriend(name);
            // The name is recorded even though the server's answer is not known yet.
            _mAlreadyAddPlayerList.Add(name);
        } 
    }
    public void OnClickProtrait(string targetName)
    {
        // Clicking your own portrait does nothing.
        if (Player.me.GetPlayerName().Equals(targetName) == false)
        {
            UIManager.Instance.OpenPlayerInteractUI(targetName, eInteractCallUI.eInteractCallUI_Default);
        }
    }
    /// <summary>
    /// Closing this panel turns the UIRelations friends page back on.
    /// </summary>
    void OnDisable()
    {
        UIBase ui = UIManager.Instance.GetUIByName("UIRelations");
        if (ui != null)
        {
            UIRelations relation = ui as UIRelations;
            relation.mUIRelationsMain.FriendsPage.gameObject.SetActive(true);
        }
    }
}
