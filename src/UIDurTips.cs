/*
 * Finds a worn equipped item and opens the repair screen for it. CheckEndurance scans the
 * equipment grid and stores the item it stops on; OpenRepairUI then uses that stored item to pick
 * the equipment slot, so calling it after a check targets the worn item.
 */
using UnityEngine;

public class UIDurTips
{
    private Item mItem = null;

    private static UIDurTips instance;

    /// <summary>
    /// Created lazily on first access, then shared.
    /// </summary>
    public static UIDurTips Instance
    {
        get
        {
            if (instance == null)
                instance = new UIDurTips();
            return instance;
        }
    }

    public void OpenRepairUI()
    {

        // The horse slot is the fallback when no item was stored or the stored item is not in the
        // equipment room.
        KE_EQUIP_POSITION pos = KE_EQUIP_POSITION.equip_horse;
        if(mItem != null)
        {
            if (PlayerItem.GetItemPos(mItem.id).room == ITEM_ROOM.EQUIP)
                pos = (KE_EQUIP_POSITION)ItemManager.GetEquipPos(mItem.index.nDetailType);
            else
                pos = KE_EQUIP_POSITION.equip_horse;
        }
        UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.xiulizhuangbei, pos), "");
    }

    public bool CheckEndurance()
    {
        return CheckEquipEndurance();
    }

    /// <summary>
    /// Walks the grid column by column and returns true at the first item whose current durability
    /// is below the EquipEnduranceLimit string. That string is parsed with int.Parse, which throws
    /// if it is not an integer. mItem keeps the last item examined, even when the result is false.
    /// </summary>
    bool CheckEquipEndurance()
    {
        ItemRoom itemRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        for (int g = 0; g < itemRoom.width; g++)
        {
            for (int h = 0; h < itemRoom.height; h++)
            {
                uint id = itemRoom.GetCell(g, h);
                if (id > 0)
                {
                    mItem = ItemManager.instance.GetItemByID(id);
                    if (mItem != null && mItem.curDur < int.Parse(StringsMgr.GetString("EquipEnduranceLimit")))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

}
