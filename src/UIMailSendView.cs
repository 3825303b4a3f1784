/*
 * Builds the compose view's recipient list from bound friends in KRelationList, with rows pooled
 * as UIMailSendItem clones of a hidden template and rebuilt on every enable. A row's toggle
 * reports its index into the friends list, and Set uses that index to fill the recipient name and
 * show the compose area and send button.
 */
using Relations;
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIMailSendItem : MonoBehaviour
{
    public UISprite spHead;
    public UILabel lblName;
    public UILabel lblLevel;
    public UILabel lblFight;

    UIToggle toggle;
    Action<int> onSelect;

    /// <summary>
    /// Position in the friends list, passed back through onSelect.
    /// </summary>
    int index = -1;

    public void Set(int index, KRelationList.RoleRelation relation, Action<int> onSelect)
    {
        this.index = index;
        this.onSelect = onSelect;

        EventDelegate.Add(toggle.onChange, OnToggleChange);
        spHead.spriteName = FactionSetting.Instance.GetFactionSpriteName(relation.info.byFaction);
        lblName.text = relation.info.szRelation;
        lblLevel.text = "Lv." + relation.info.wLevel;
        lblFight.text = "9999";
    }

    public void DoSelect(bool select)
    {
        toggle.Set(select);
    }

    void OnToggleChange()
    {
        if (toggle.value && onSelect != null)
        {
            onSelect(index);
        }
    }
}

public class UIMailSendView : MonoBehaviour
{
    public UIMailSendItem itemTemplate;
    public UIGrid grid;
    public UILabel lblRecver;
    public UILabel lblTitle;
    public UILabel lblContent;
    public UILabel lblCost;
    public GameObject goEmpty;
    public GameObject goSelect;
    public GameObject goNoSelect;
    public UIButton btnSend;
    public UIScrollView scrollView;

    List<UIMailSendItem> relationItems = new List<UIMailSendItem>();
    // 联系人列表
    List<KRelationList.RoleRelation> friends;
    /// <summary>
    /// Index of the chosen friend, -1 before any choice; it survives re-enabling, so OnUpdateView
    /// toggles the same position again.
    /// </summary>
    int index = -1;

    void Awake()
    {
        goSelect.SetActive(false);
        itemTemplate.gameObject.SetActive(false);
        lblCost.text = "5";
    }

    void OnEnable()
    {
        scrollView.ResetPosition();
        OnUpdateView();
    }

    // index : 选中的联系人标题
    public void Set(int index)
    {
        // index must fall within friends, which OnUpdateView fills; OnToggleMail passes the row's
        // position.
        this.index = index;
        lblRecver.text = friends[index].info.szRelation;

        goSelect.gameObject.SetActive(true);
        btnSend.gameObject.SetActive(true);
    }

    protected void OnUpdateView()
    {
        friends = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
        UIMailSendItem item = null;

        int i = 0;
        // Rows are reused by position, cloned past the pool's end, and the rest hidden below.
        for (; i < friends.Count; i++)
        {
            if (i < relationItems.Count)
            {
                item = relationItems[i];
            }
            else
            {
                item = itemTemplate.Clone(null) as UIMailSendItem;
                relationItems.Add(item);
            }
            item.Set(i, friends[i], OnToggleMail);
            item.gameObject.SetActive(true);
            item.DoSelect(this.index == i);
        }

        for (; i < relationItems.Count; i++)
        {
            relationItems[i].gameObject.SetActive(false);
        }

        // With friends present the no-selection hint is shown; an empty list shows only the empty
        // placeholder.
        if (friends.Count == 0)
        {
            goEmpty.SetActive(true);
        }
        else
        {
            goNoSelect.SetActive(true);
            goEmpty.SetActive(false);
        }

        grid.Reposition();
    }

    /// <summary>
    /// relationId holds the row index reported by UIMailSendItem.
    /// </summary>
    void OnToggleMail(int relationId)
    {
        goNoSelect.SetActive(false);
        Set(relationId);
    }

    void OnBtnSend()
    {
    }
}
