/*
 * Shows the player's blacklist in a recycled scroll view. Refresh fetches the blacklist relations,
 * resets the scroll view to that count and updates the counter label. OnUpdateItem then gives each
 * row the entry at its index. The list refreshes on enable, and again when a blacklist deletion is
 * broadcast while the panel is active.
 */
using System.Collections.Generic;
using Relations;
using UnityEngine;

public class UIBlockList : MonoBehaviour
{
    private List<KRelationList.RoleRelation> _blockList;
    public UILabel lblNumber;
    public ScrollViewExtension scrollViewEx;

    public void Refresh()
    {
        // Cached so OnUpdateItem can index into it while Init builds rows.
        _blockList = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST);

        scrollViewEx.Release();
        // Release runs before itemMax changes and Init runs after, so rows are rebuilt for the new
        // count.
        scrollViewEx.itemMax = _blockList.Count;
        // With three entries this shows "<3/99>"; the 99 is a fixed number, not read from
        // anywhere.
        lblNumber.text = string.Format("<{0}/{1}>", _blockList.Count, 99);

        scrollViewEx.Init();
    }

    public void OnClickEvents(GameObject go)
    {
        switch (go.name)
        {
            case "btnHelp":
            case "btnClearList":
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void Awake()
    {
        scrollViewEx.onUpdateItem += OnUpdateItem;
        Messenger<int>.AddListener(MessengerKeyDefine.DelRelation, OnDelRelation);
    }

    private void OnDestroy()
    {
        Messenger<int>.RemoveListener(MessengerKeyDefine.DelRelation, OnDelRelation);
    }

    private void OnDelRelation(int nType)
    {
        if (!gameObject.activeSelf)
            return;

        // Deletions of other relation types do not touch this list.
        if (nType != (int)KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST)
            return;

        Refresh();
    }
    void OnEnable()
    {
        Refresh();
    }
    private void OnUpdateItem(GameObject itemObj, int i)
    {
        var item = itemObj.GetComponent<UIBlockListItem>();
        // Row updates can arrive before the first Refresh has filled the list, so they are skipped
        // then.
        if (_blockList != null)
            item.UpdateContent(_blockList[i]);
    }
}
