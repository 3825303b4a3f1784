/*
 * Shows one chosen category of contacts (all friends, family, blacklist or enemies) in a scroll
 * view, together with a count. OnChangeShowType stores the category and calls Refresh. Refresh
 * rebuilds _friendContacts through CachedShowList and reinitialises the scroll view. It also
 * broadcasts NotifyChatTips(true), which makes UIFriends hide the chat panel. While enabled, the
 * panel rebuilds on every AddRelation or DelRelation message, whatever its type.
 */
using UnityEngine;
using Relations;
using System.Collections.Generic;

public class UIFriendContacts : MonoBehaviour
{
    public UILabel lblNumber;
    public ScrollViewExtension scrollViewEx;
    public UILabel curTabLabel;
    public UILabel defaultLabel;
    public GameObject relationTab;
     List<RelationContactData> _friendContacts = new List<RelationContactData>();
    /// <summary>
    /// Selected category: 1 all friends, 2 family, 3 blacklist, 4 enemies. UIFriends reads it
    /// through GetCurShowType.
    /// </summary>
    int _showType = 0;
    /// <summary>
    /// Number shown in the "(count/max)" label; each OnShow method sets it to the number of entries
    /// kept.
    /// </summary>
    int _friendCount;


    public void Refresh()
    {
        CachedShowList();

        lblNumber.text = string.Format("({0}/{1})", _friendCount, RelationsManager.Instance.GetFriendMaxCount());
        scrollViewEx.Init(_friendContacts.Count,false);
        Messenger<bool>.Broadcast(MessengerKeyDefine.NotifyChatTips, true);
    }
    public void ShowTab()
    {
        relationTab.SetActive(true);
    }
    public void CloseTab()
    {
        relationTab.SetActive(false);
    }
    public void OnChangeShowType(string strTp, string value)
    {
        // strTp must be numeric; int.Parse throws on anything else.
        _showType = int.Parse(strTp);
        relationTab.SetActive(false);
        Refresh();
        // Scrolls back to the top so a new category does not open at the old scroll offset.
        scrollViewEx.mScrollView.ResetPosition();
        curTabLabel.text = value;
    }

    void CachedShowList()
    {
        // The header is the UILabel on lblNumber's parent, and it is retitled for each category.
        UILabel lb = lblNumber.transform.parent.GetComponent<UILabel>();
        switch (_showType)
        {
            case 1:
                lb.text = "全部好友";
                OnShowAllFriends();
                break;
            case 2:
                lb.text = "家族";
                OnShowFamilyFriendsList();
                break;
            case 3:
                lb.text = "黑名單";
                OnShowBlocList();
                break;
            case 4:
                lb.text = "仇人";
                OnShowEnemy();
                break;
            // Any other value leaves _friendContacts and _friendCount as they were, so Refresh
            // redraws the previous list.
            default:
                return;
        }
    }

    void OnShowEnemy()
    {
        var showList = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_ENEMEY);
        _friendContacts.Clear();
        for (int i = 0; i < showList.Count; i++)
        {
            // Only relations whose nRole is 0 are listed; the same filter is used in every
            // category.
            if (showList[i].nRole == 0) _friendContacts.Add(UIRelationsMain.ParseRelationData(showList[i]));
        }
        _friendCount = _friendContacts.Count;
    }

    void OnShowBlocList()
    {
        var showList = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST);
        _friendContacts.Clear();
        for (int i = 0; i < showList.Count; i++)
        {
            if (showList[i].nRole == 0) _friendContacts.Add(UIRelationsMain.ParseRelationData(showList[i]));
        }
        _friendCount = _friendContacts.Count;
    }

    void OnShowFamilyFriendsList()
    {
        var showList = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
        _friendContacts.Clear();
        _friendCount = 0;
        KRelationList.RoleRelation r = null;
        int len = showList.Count;
        for (int i = 0; i < len; ++i)
        {
            r = showList[i];
            // A bound friend counts as family only if its kin name is set and equals the player's
            // own family name.
            if (r.nRole == 0 && !string.IsNullOrEmpty(r.info.szKinName) &&
                r.info.szKinName.Equals(FendeDex.FamilyManager.Instance.SelfFamily.Name))
            {
                // construct the UIcontactItem data
                _friendContacts.Add(UIRelationsMain.ParseRelationData(r));
                ++_friendCount;
            }
        }
    }
    void OnShowAllFriends()
    {
        var showList = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
        _friendContacts.Clear();
        KRelationList.RoleRelation r = null;
        int len = showList.Count;
        for (int i = 0; i < len; ++i)
        {
            r = showList[i];
            if (r.nRole == 0)
            {
                _friendContacts.Add(UIRelationsMain.ParseRelationData(r));
            }
        }
        //按照在線狀態排序
        _friendContacts.Sort(new System.Comparison<RelationContactData>((x,y) =>
        {
            // Comparing y to x sorts in descending order, so higher online values come first; for
            // example, entries with online 1 come before entries with 0.
            return y.online.CompareTo(x.online);
        }));
        _friendCount = _friendContacts.Count;
    }
    
    void OnUpdateItem(GameObject arg0, int i)
    {
        UIContactItem item = arg0.GetComponent<UIContactItem>();
        if (_friendContacts != null)
        {
            item.UpdateContent(_friendContacts[i]);
        }
    }

    void OnEnable()
    {
        Messenger<int>.AddListener(MessengerKeyDefine.AddRelation, OnRelationDirty);
        Messenger<int>.AddListener(MessengerKeyDefine.DelRelation, OnRelationDirty);
        // Assigned rather than added, so re-enabling the panel never stacks duplicate handlers.
        scrollViewEx.onUpdateItem = OnUpdateItem;
        // Every enable starts on category 1, showing the default label text.
        OnChangeShowType("1", defaultLabel.text);
    }

    void OnDisable()
    {
        Messenger<int>.RemoveListener(MessengerKeyDefine.AddRelation, OnRelationDirty);
        Messenger<int>.RemoveListener(MessengerKeyDefine.DelRelation, OnRelationDirty);
        relationTab.SetActive(false);
    }

    void OnRelationDirty(int nType)
    {
        if (gameObject.activeSelf == false) return;
        Refresh();
    }

    public int GetCurShowType()
    {
        return _showType;
    }
}
