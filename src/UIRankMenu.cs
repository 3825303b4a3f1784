/*
 * Builds the rank menu tree from RankMenuTemplate settings and keeps every created item in menus,
 * keyed by id. Top-level items are cloned under the table, and child items are created through
 * their parent's AddChild. SortMenu has each item reposition its children, then waits until the
 * end of the frame to reposition the table and reset the scroll view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRankMenu : MonoBehaviour
{
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each setting id may be added only once.
    /// </summary>
    public Dictionary<int, UIRankMenuItem> menus = new Dictionary<int, UIRankMenuItem>();

    public UIRankMenuItem itemTemplate;

    public UIRankMenuItem ChildItemTemplate;

    public UITable table;

    private void Awake()
    {
        itemTemplate.gameObject.SetActive(value: false);
    }

    public void Init()
    {
    }

    public void AddMenu(RankMenuTemplate setting)
    {
        // A setting that is not shown is skipped; a missing parent is added first through
        // recursion, so children can be added before their parents.
        if (setting.IsShow())
        {
            if (setting.parent != null && !menus.ContainsKey(setting.parent.id))
            {
                AddMenu(setting.parent);
            }
            UIRankMenuItem uIRankMenuItem;
            if (setting.parent == null)
            {
                uIRankMenuItem = itemTemplate.Clone(table.gameObject).GetComponent<UIRankMenuItem>();
                uIRankMenuItem.gameObject.SetActive(value: true);
                // The name is prefixed with a two-digit order index, for example orderIndex 3 and
                // name "Level" give "03Level".
                uIRankMenuItem.gameObject.name = setting.orderIndex.ToString("00") + setting.name;
                uIRankMenuItem.Set(this, setting);
                menus.Add(setting.id, uIRankMenuItem);
                uIRankMenuItem.SetAsParent(asParent: true);
            }
            else
            {
                UIRankMenuItem uIRankMenuItem2 = menus[setting.parent.id];
                UIRankMenuItem item = uIRankMenuItem2.AddChild(this, setting);
                menus.Add(setting.id, item);
            }
        }
    }

    public void SortMenu()
    {
        foreach (KeyValuePair<int, UIRankMenuItem> menu in menus)
        {
            menu.Value.SortMenu();
        }
        StartCoroutine(WaitSomeSecond());
    }

    public IEnumerator WaitSomeSecond()
    {
        // Table.Reposition and the scroll reset run only after the end of the current frame, not
        // straight away.
        yield return new WaitForEndOfFrame();
        table.Reposition();
        table.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
}
