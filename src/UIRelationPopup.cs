/*
 * Pop-up action menu for one relation. Show turns a list of action types into label and callback
 * pairs, then lays out one pooled item per action, centred on the grid. Items are named by index,
 * and OnClickEvent parses that index back to run the matching callback. Closing hides the menu and
 * returns its items to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRelationPopup : MonoBehaviour
{
    /// <summary>
    /// Hidden items waiting for reuse. Get takes from here first and only clones the template when
    /// it is empty.
    /// </summary>
    private readonly Stack<UIRelationPopupItem> _mUnuseItem = new Stack<UIRelationPopupItem>();
    private readonly List<UIRelationPopupItem> _mUsingItem = new List<UIRelationPopupItem>();
    /// <summary>
    /// Set by Show. OnClickItem sets it to null after running an action, so later clicks only close
    /// the menu.
    /// </summary>
    private List<KeyValuePair<string, System.Action<Relations.KRelationList.RoleRelation>>> _actions;
    private Relations.KRelationList.RoleRelation _targetRoleRelation;
    public UISprite mBgSprite;
    public UIGrid mGrid;
    public GameObject mPopupItemTemp;

    public void Show(Relations.KRelationList.RoleRelation targetRoleRelation,
        IList<UIRelationPopupActionType> actionTypes)
    {
        _targetRoleRelation = targetRoleRelation;
        _actions = new List<KeyValuePair<string, System.Action<Relations.KRelationList.RoleRelation>>>();
        foreach (var actionType in actionTypes)
        {
            var kv = UIRelationPopupAction.GetAction(actionType);
            _actions.Add(kv);
        }
        // Items from a previous Show go back to the pool before the new layout takes them.
        ReleaseUsingItems();
        UpdatePage();
        gameObject.SetActive(true);
    }

    public void OnClickEvent(GameObject go)
    {
        var cmds = go.name.Split(new char[] { '_' });
        switch (cmds[0])
        {
            case "item":
                // "item_2" runs action 2. The index comes from the names written in UpdatePage.
                OnClickItem(int.Parse(cmds[1]));
                break;
            case "close":
                OnClosePage();
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void OnClickItem(int idx)
    {
        if (_actions != null)
        {
            _actions[idx].Value(_targetRoleRelation);
            _actions = null;
        }

        OnClosePage();
    }

    private void UpdatePage()
    {
        // Items run top-down around zero. With 3 actions and a cellHeight of 60, halfPos is 60,
        // giving positions 60, 0 and -60. The background below becomes 3 * 60 = 180 high.
        var halfPos = (_actions.Count / 2f - 0.5f) * mGrid.cellHeight;
        //generate item
        for (var i = 0; i < _actions.Count; ++i)
        {
            var item = Get(halfPos - i * mGrid.cellHeight);
            item.lblDec.text = _actions[i].Key;
            item.name = string.Format("item_{0}", i);
            item.gameObject.SetActive(true);
            _mUsingItem.Add(item);
        }
        //resize bg
        mBgSprite.height = _actions.Count * 60;
    }

    private UIRelationPopupItem Get(float f)
    {
        UIRelationPopupItem item = null;
        // Get an item from the unused pool or create a new one
        if (_mUnuseItem.Count > 0)
        {
            item = _mUnuseItem.Pop();
        }
        else
        {
            var go = Object.Instantiate(mPopupItemTemp);
            item = go.GetComponent<UIRelationPopupItem>();
        }

        // Pooled or new, each item is reparented under the grid and its scale reset before
        // placement.
        item.transform.parent = mGrid.transform;
        item.transform.localPosition = new Vector3(0, f, 0);
        item.transform.localScale = Vector3.one;
        return item;
    }

    private void OnClosePage()
    {
        ReleaseUsingItems();

        gameObject.SetActive(false);
    }

    private void ReleaseUsingItems()
    {
        foreach (var item in _mUsingItem)
        {
            item.gameObject.SetActive(false);
            // Deactivated and pushed so the next Get can reuse it.
            _mUnuseItem.Push(item);
        }
        _mUsingItem.Clear();
    }
}
