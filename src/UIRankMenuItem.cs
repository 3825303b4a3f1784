/*
 * One entry in the two-level rank menu; a top-level item keeps its children in childs and expands
 * or collapses tbChild. A click broadcasts the item's RankMenuTemplate through GameMessage, and
 * every enabled item updates its own highlight and expansion in OnRankMenuItemOnClick. The
 * selected leaf's setting is then sent as MSG_RANK.SELECT_MENU, and MyRankGO and the list page
 * position are switched according to its mShowMyRank. FirstEnterRank follows the same path for the
 * first selection when the rank UI opens. An item is subscribed only while it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRankMenuItem : MonoBehaviour
{
    public UILabel lblMenuName;

    public GameObject goChildRoot;

    public UISprite spArrow;

    public UISprite spSelect;

    public UISprite spBg;

    public UIGrid tbChild;

    public List<UIRankMenuItem> childs;

    public GameObject MyRankGO;

    public UIRankList RankList;

    private UIRankMenuItem menuParent;

    private UIRankMenu mainMenu;

    private RankMenuTemplate setting;

    /// <summary>
    /// Tracks whether tbChild is currently shown; SetSpreadOut writes it and click handling toggles
    /// it.
    /// </summary>
    private bool isSpreadOut;

    /// <summary>
    /// Set for top-level items by UIRankMenu and for any item that gains children in AddChild; only
    /// such items reposition tbChild.
    /// </summary>
    private bool isParent;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        GameMessage<RankMenuTemplate>.msgHandlers += OnRankMenuItemOnClick;
        GameMessage<MSG_RankFirstEnter>.msgHandlers += FirstEnterRank;
    }

    private void OnDisable()
    {
        GameMessage<RankMenuTemplate>.msgHandlers -= OnRankMenuItemOnClick;
        GameMessage<MSG_RankFirstEnter>.msgHandlers -= FirstEnterRank;
    }

    private void FirstEnterRank(MSG_RankFirstEnter rRankTemplate)
    {
        // Collapses every item except the target's top-level menu; for a target child with id 12
        // and parent 10, only item 10 is left unchanged here.
        if ((rRankTemplate.mMenu.parentId <= 0 && setting.id != rRankTemplate.mMenu.id) || (rRankTemplate.mMenu.parentId > 0 && setting.id != rRankTemplate.mMenu.parentId))
        {
            SetSpreadOut(spreadOut: false);
        }
        // The matching child passes the negation of its own isSpreadOut to its parent, then
        // highlights itself and the parent.
        if (rRankTemplate.mMenu.parentId > 0 && setting.id == rRankTemplate.mMenu.id)
        {
            menuParent.SetSpreadOut(!isSpreadOut);
            spSelect.gameObject.SetActive(value: true);
            menuParent.spSelect.gameObject.SetActive(value: true);
            MSG_RANK.SELECT_MENU dataIn;
            dataIn.menuItem = setting;
            if (dataIn.menuItem.mShowMyRank > 0)
            {
                MyRankGO.SetActive(value: true);
                RankList.MovePagePos(RankList.OriginalPos);
            }
            else
            {
                MyRankGO.SetActive(value: false);
                RankList.MovePagePos(RankList.RightPos);
            }
            GameMessage<MSG_RANK.SELECT_MENU>.Call(dataIn);
        }
    }

    private void OnRankMenuItemOnClick(RankMenuTemplate rRankTemplate)
    {
        // A click on a top-level menu collapses every item whose id differs from it.
        if (rRankTemplate.parentId <= 0 && setting.id != rRankTemplate.id)
        {
            SetSpreadOut(spreadOut: false);
        }
        // The clicked top-level item highlights itself and its first child, toggles expansion and
        // selects that first child, so it assumes childs has at least one entry.
        if (rRankTemplate.id == setting.id && rRankTemplate.parentId <= 0)
        {
            spSelect.gameObject.SetActive(value: true);
            for (int i = 0; i < childs.Count; i++)
            {
                if (i == 0)
                {
                    childs[i].spSelect.gameObject.SetActive(value: true);
                }
                else
                {
                    childs[i].spSelect.gameObject.SetActive(value: false);
                }
            }
            SetSpreadOut(!isSpreadOut);
            MSG_RANK.SELECT_MENU dataIn;
            dataIn.menuItem = childs[0].setting;
            GameMessage<MSG_RANK.SELECT_MENU>.Call(dataIn);
            // The coroutine runs on this item but repositions the main table at the end of the
            // frame, after the expansion change.
            StartCoroutine(mainMenu.WaitSomeSecond());
            if (childs[0].setting.mShowMyRank > 0)
            {
                MyRankGO.SetActive(value: true);
                RankList.MovePagePos(RankList.OriginalPos);
            }
            else
            {
                MyRankGO.SetActive(value: false);
                RankList.MovePagePos(RankList.RightPos);
            }
            return;
        }
        // A clicked child highlights itself and its parent and selects its own setting.
        if (rRankTemplate.id == setting.id && rRankTemplate.parentId > 0)
        {
            spSelect.gameObject.SetActive(value: true);
            menuParent.spSelect.gameObject.SetActive(value: true);
            MSG_RANK.SELECT_MENU dataIn2;
            dataIn2.menuItem = setting;
            if (setting.mShowMyRank > 0)
            {
                MyRankGO.SetActive(value: true);
                RankList.MovePagePos(RankList.OriginalPos);
            }
            else
            {
                MyRankGO.SetActive(value: false);
                RankList.MovePagePos(RankList.RightPos);
            }
            GameMessage<MSG_RANK.SELECT_MENU>.Call(dataIn2);
        }
        else if ((rRankTemplate.parentId <= 0 && setting.parentId != rRankTemplate.id) || (rRankTemplate.parentId <= 0 && setting.parentId == rRankTemplate.id && setting.orderIndex != 1) || (rRankTemplate.parentId > 0 && setting.parentId != rRankTemplate.parentId) || (rRankTemplate.parentId > 0 && setting.parentId == rRankTemplate.parentId && setting.id != rRankTemplate.id))
        {
            spSelect.gameObject.SetActive(value: false);
        }
    }

    public void SortMenu()
    {
        if (childs == null)
        {
            return;
        }
        for (int i = 0; i < childs.Count; i++)
        {
            childs[i].SortMenu();
        }
        // Only active grids are repositioned; a collapsed child grid is skipped.
        if (isParent && tbChild.gameObject.activeInHierarchy)
        {
            tbChild.Reposition();
        }
    }

    public void Set(UIRankMenu mainMenu, RankMenuTemplate setting)
    {
        isSpreadOut = false;
        this.mainMenu = mainMenu;
        this.setting = setting;
        lblMenuName.text = setting.name;
    }

    public void SetAsParent(bool asParent)
    {
        isParent = asParent;
    }

    public void SetSpreadOut(bool spreadOut)
    {
        isSpreadOut = spreadOut;
        if (spreadOut)
        {
            // The Unity object check skips the rotation for items without an arrow; the arrow is
            // at 0 degrees when open and 180 when closed.
            if ((bool)spArrow)
            {
                spArrow.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
            tbChild.gameObject.SetActive(value: true);
        }
        else
        {
            if ((bool)spArrow)
            {
                spArrow.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            }
            tbChild.gameObject.SetActive(value: false);
        }
        // Walks up through menuParent and repositions each parent grid, then the main table, so
        // the layout above reflects the new height; the loop ends at a top-level item, which has
        // no menuParent.
        UIRankMenuItem uIRankMenuItem = this;
        while ((bool)uIRankMenuItem)
        {
            if (uIRankMenuItem.isParent)
            {
                uIRankMenuItem.tbChild.Reposition();
            }
            uIRankMenuItem = uIRankMenuItem.menuParent;
        }
        mainMenu.table.Reposition();
    }

    public void OnClick()
    {
        // The message reaches every enabled item, including this one.
        GameMessage<RankMenuTemplate>.Call(setting);
    }

    public UIRankMenuItem AddChild(UIRankMenu mainMenu, RankMenuTemplate setting)
    {
        this.mainMenu = mainMenu;
        // The child is cloned from the main menu's ChildItemTemplate under goChildRoot and linked
        // back to this item as its menuParent.
        UIRankMenuItem uIRankMenuItem = mainMenu.ChildItemTemplate.Clone(goChildRoot).GetComponent<UIRankMenuItem>();
        uIRankMenuItem.gameObject.SetActive(value: true);
        uIRankMenuItem.gameObject.name = setting.orderIndex.ToString("00") + setting.name;
        uIRankMenuItem.menuParent = this;
        uIRankMenuItem.Set(mainMenu, setting);
        // Only top-level items are created through SetAsParent(true); an item that gains children
        // is marked as a parent here.
        SetAsParent(asParent: true);
        // childs is created on the first child; SortMenu returns early while it is still null.
        if (childs == null)
        {
            childs = new List<UIRankMenuItem>();
        }
        childs.Add(uIRankMenuItem);
        return uIRankMenuItem;
    }
}
