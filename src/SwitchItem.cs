/*
 * Moves items between room cells and keeps PlayerItem.allItems, which maps each item id to its
 * position, in step with the rooms.
 */
using System.Collections.Generic;
using UnityEngine;


public class SwitchItem
{
    public bool DropEquip(Item item, ItemPos pos)
    {
        DropBase(item, pos);
        // Returns true even when DropBase finds no room.
        PlayerItem.ApplyNpcRes(pos.x);
        return true;
    }

    public bool DropBase(Item item, ItemPos pos)
    {
        ItemRoom room = PlayerItem.GetRoom(pos.room);
        if (room != null)
        {
            room.DropItem(item.id, pos.x, pos.y);
            PlayerItem.allItems[item.id] = pos;
            return true;
        }
        return false;
    }

    public bool PickBase(Item item, ItemPos pos)
    {
        ItemRoom room = PlayerItem.GetRoom(pos.room);
        if (room != null)
        {
            room.PickItem(item.id, pos.x, pos.y);
            PlayerItem.allItems.Remove(item.id);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Swaps the contents of two cells, either of which may be empty (id 0); only non-empty ids get
    /// a new entry in allItems.
    /// </summary>
    public bool ItemSwitch(ItemPos from, ItemPos to)
    {
        ItemRoom from_room = PlayerItem.GetRoom(from.room);
        ItemRoom to_room = PlayerItem.GetRoom(to.room);
        if (from_room == null || to_room == null)
        {
            return false;
        }
        uint from_id = from_room.GetCell(from.x, from.y);
        uint to_id = to_room.GetCell(to.x, to.y);
        from_room.SetCell(to_id, from.x, from.y);
        to_room.SetCell(from_id, to.x, to.y);
        if (from_id > 0) PlayerItem.allItems[from_id] = to;
        if (to_id > 0) PlayerItem.allItems[to_id] = from;

        Item fromItem = ItemManager.instance.GetItemByID(from_id);
        Item toItem = ItemManager.instance.GetItemByID(to_id);
        // The item leaving an equipment slot has its attributes removed and the one arriving has
        // them added; this runs for whichever side is the equipment room.
        if (from.room == ITEM_ROOM.EQUIP)
        {
            PlayerItem.ModifyAttrib(fromItem, false);
            PlayerItem.ModifyAttrib(toItem, true);
        }
        if (to.room == ITEM_ROOM.EQUIP)
        {
            PlayerItem.ModifyAttrib(toItem, false);
            PlayerItem.ModifyAttrib(fromItem, true);
        }
        if (from.room == ITEM_ROOM.EQUIP || to.room == ITEM_ROOM.EQUIP)
        {
            Messenger.Broadcast("UpdateRoleAtt");
            // Key_UpdateSuitRuneAttrib makes SuitManager recompute the suit bonuses for the new
            // equipment.
            Messenger.Broadcast("Key_UpdateSuitRuneAttrib");
        }

        PlayerItem.ChangeMesh(from);
        PlayerItem.ChangeMesh(to);

        return true;
    }
}
