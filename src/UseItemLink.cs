/*
 * Parses a link naming a map position and an item, walks the player there, and on arrival uses one
 * of that item from the main bag. ParsePos only returns the world position.
 */
using System;
using UnityEngine;

public struct UseItemLinkInfo
{
    public string mapArea;
    public uint mItemId;
    public int posX;
    public int posY;

    public ItemIndex mItemIndex;
}

public class UseItemLink
{
    /// <summary>
    /// 前往位置格挡并尝使用道具
    /// </summary>
    /// <param name="link">'description,mapArea,posx,posy,itemIndex'</param>
    /// <returns></returns>
    public static UseItemLinkInfo ParseLink(string link)
    {
        string[] ss = link.Split(',');
        UseItemLinkInfo info = new UseItemLinkInfo();
        // Field 0 is skipped and mItemId is left at 0. At least five fields are needed.
        info.mapArea = ss[1];
        info.posX = System.Convert.ToInt32(ss[2]);
        info.posY = System.Convert.ToInt32(ss[3]);
        info.mItemIndex = ItemIndex.CreateNew(20, 1, System.Convert.ToInt32(ss[4]), 1);//道具类型 20:通用道具,索引值:指定道具
        return info;
    }

    /// <summary>
    /// 前往位置并使用道具
    /// </summary>
    /// <param name="link">'description,mapArea,posx,posy,itemIndex'</param>
    public static void OnClick(string link)
    {
        UseItemLinkInfo info = ParseLink(link);

        //先到该位置
        int mapTempId = AutoPath.GetCampMapId(info.mapArea);
        Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, info.posX, info.posY);

        MapPos toPos = new MapPos();
        toPos.mapId = mapTempId;
        toPos.posX = posTo.x;
        toPos.posY = posTo.z;

        //执行操作
        AutoPathCallBack.Callback_AutoPath doFunc = delegate(int param)
        {
            //先使用道具
            Item p_itemInfo = ItemManager.instance.GetItemByIndex(info.mItemIndex, ITEM_ROOM.MAINBAG);
            // If the bag holds no such item, nothing happens. If the item's cell reads 0, a tip is
            // shown instead.
            if (p_itemInfo != null)
            {
                // The bag position is looked up by item id. The same room cell is both checked and
                // sent with the use request.
                ItemPos itemPos = PlayerItem.GetItemPos(p_itemInfo.id);
                if (PlayerItem.GetRoom(itemPos.room).GetCell(itemPos.x, itemPos.y) == 0)
                {
                    // 道具已经全部被使用完毕
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_ITEM"));
                    return;
                }
                else
                {
                    //先使用道具
                    ProtocolFuns.UseItem(itemPos, Player.me.GetNpc().id, 1);
                }
            }
        };
        // The item lookup runs inside the callback, so it sees the bag as it is when the callback
        // fires, not as it was at click time.
        AutoPath.GotoPos(toPos, new AutoPathCallBack(doFunc, 0, eAutoPathTargetType.pos));
    }

    public static Vector3 ParsePos(string link)
    {
        UseItemLinkInfo info = ParseLink(link);
        int mapTempId = AutoPath.GetCampMapId(info.mapArea);
        return GameUtils.EditToUnityPosition(mapTempId, info.posX, info.posY);
    }

}
