using UnityEngine;

/// <summary>
/// The bag window's worn equipment, on the grid that UIMyDepot names mEquipGrid: one cell per slot
/// of the depot's mEquipPosInfos, named equipment_&lt;id&gt; (0 for an empty slot, which shows the
/// slot's default icon), redrawn when an item comes, goes or moves between rooms. A tap goes to
/// UIMyDepot.OnClickEvent, which shows a worn piece's tips.
/// </summary>
public class UIMyDepotEquipCells : MonoBehaviour
{
    public UIMyDepot mDepot;

    void Start()
    {
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint>.AddListener("RemoveItem", OnRemoveItem);
        Messenger<ITEM_ROOM, ITEM_ROOM>.AddListener("UpdateItemRoom", OnUpdateItemRoom);
        Refresh();
    }

    void OnDestroy()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint>.RemoveListener("RemoveItem", OnRemoveItem);
        Messenger<ITEM_ROOM, ITEM_ROOM>.RemoveListener("UpdateItemRoom", OnUpdateItemRoom);
    }

    void OnAddItem(uint id, byte room) { Refresh(); }
    void OnRemoveItem(uint id) { Refresh(); }
    void OnUpdateItemRoom(ITEM_ROOM pick, ITEM_ROOM drop) { Refresh(); }

    void Refresh()
    {
        UIGrid grid = mDepot.mEquipGrid;
        ItemRoom equip = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        while (grid.transform.childCount < mDepot.mEquipPosInfos.Count)
        {
            UIPropItem cell = UIPropItemMgr.Instance.GetPropItem(mDepot.mUIMyRole, grid.transform, Vector3.zero, "", "NGUI", true);
            cell.FastSetClickEvent(mDepot, "OnClickEvent");
        }
        for (int i = 0; i < mDepot.mEquipPosInfos.Count; i++)
        {
            UIPropItem cell = grid.transform.GetChild(i).GetComponent<UIPropItem>();
            Item item = ItemManager.instance.GetItemByID(equip.GetCell((int)mDepot.mEquipPosInfos[i].mEquipPos, 0));
            if (item != null)
                cell.Init(item, 0, (uint)UIPropItem.ITEM_SHOW_STATE.NAME);
            else
                cell.Init(mDepot.mEquipPosInfos[i].mDefaultIconString, null);
            cell.name = string.Format("equipment_{0}", item != null ? item.id : 0);
        }
        grid.Reposition();
    }
}
