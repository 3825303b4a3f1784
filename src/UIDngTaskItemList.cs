/*
 * Builds the list of task sections from Lua, one UIDngTaskItem per entry. Existing children are
 * reused by index, more are instantiated as needed, and leftovers are hidden. OnDisable destroys
 * all children, so the next show rebuilds them.
 */
using LuaInterface;
using UnityEngine;

public class UIDngTaskItemList : MonoBehaviour
{
    public UITable itemTable;
    public GameObject itemTemplate;

    void OnDisable()
    {
        NGUITools.DestroyChildren(itemTable.transform);
    }

    /// <summary>
    /// param is a 1-based array whose entries give szTitle and tbInfos. Every section gets
    /// UIManager's mUIMain as its UIBase.
    /// </summary>
    public void SetBattleMsg(LuaTable param)
    {
        int i = 0;
        for (; i < param.Count; ++i)
        {
            UIDngTaskItem item = GetItem(i);

            LuaTable data = (LuaTable)param[i + 1];
            string title = (string)data["szTitle"];
            LuaTable infos = (LuaTable)data["tbInfos"];

            item.Init(UIManager.Instance.mUIMain, title, infos);
        }

        for (; i < itemTable.transform.childCount; ++i)
        {
            itemTable.transform.GetChild(i).gameObject.SetActive(false);
        }

        itemTable.repositionNow = true;
    }

    /// <summary>
    /// Reuses the child at this index if one exists, renaming it so names keep matching positions.
    /// </summary>
    UIDngTaskItem GetItem(int index)
    {
        UIDngTaskItem item = null;
        if (index < itemTable.transform.childCount)
        {
            item =  itemTable.transform.GetChild(index).GetComponent<UIDngTaskItem>();
            item.gameObject.name = "dngitem_" + index;
            item.gameObject.SetActive(true);
        }
        else
        {
            item = UIBase.Instantiate(itemTemplate, itemTable.transform, "dngitem_" + index).GetComponent<UIDngTaskItem>();
            item.gameObject.SetActive(true);
        }

        return item;
    }
}
