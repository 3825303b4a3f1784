/*
 * Checks and requests the crafting of one item from up to five ingredient items, using recipes
 * read from a tab-separated table. GroupItemDataMgr.Load fills a dictionary of GroupItemData keyed
 * by recipe id. GroupItem.CanGroupItem packs a recipe's used ingredient slots into reusable arrays
 * and compares each required count with the bag. RequestGroupItem checks that the result has room
 * in the main bag, then sends the recipe id to the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupItem {

    /// <summary>
    /// The shared instance; the two arrays below belong to it and are reused across calls.
    /// </summary>
    public static readonly GroupItem instance = new GroupItem();
    /// <summary>
    /// The arrays are sized from this value when they are first allocated. SetGroupItemData can
    /// fill up to five slots, so this must stay at least five.
    /// </summary>
    public static int mItemNum = 5;
    private string[] mItemIDList;
    private int[] mItemNumList;

    /// <summary>
    /// Returns true only when every used ingredient becomes an item template with BASICPROP_OTHER
    /// info and the bag holds at least the required count of each. A null recipe gives false.
    /// </summary>
    public bool CanGroupItem(GroupItemData mGroupItemData)
    {
        if (mItemIDList == null)
        {
            mItemIDList = new string[mItemNum];
        }
        if (mItemNumList == null)
        {
            mItemNumList = new int[mItemNum];
        }

        if (mGroupItemData == null)
        {
            return false;
        }

        int groupNum = SetGroupItemData(mGroupItemData);

        bool isCanGroup = true;
        for (int i = 0; i < groupNum; i++)
        {
            // Each ingredient id is four underscore-separated integers: genre, detail type,
            // particular and level.
            string[] id = mItemIDList[i].Split('_');
            ItemIndex index = new global::ItemIndex();
            index.nGenre = int.Parse(id[0]);
            index.nDetailType = int.Parse(id[1]);
            index.nParticular = int.Parse(id[2]);
            index.nLevel = int.Parse(id[3]);
            Item mLqFenItem = ItemSetting.CreateItem(index);
            if (mLqFenItem == null)
            {
                return false;
            }

            // The as cast gives null for any other info type, and that rejects the recipe.
            ItemSetting.BASICPROP_BASEDATA mLqFenInfo = mLqFenItem.info as ItemSetting.BASICPROP_OTHER;
            if (mLqFenInfo == null)
            {
                return false;
            }

            int countInBag = ItemManager.instance.GetItemNumInBag(index);
            // A shortage only clears the flag, so the later ingredients are still resolved before
            // false is returned.
            if (countInBag < mItemNumList[i])
            {
                isCanGroup = false;
            }
        }

        if (!isCanGroup)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Does not recheck ingredient counts; it only makes sure the crafted item has somewhere to go.
    /// It then calls the server script "RequestGroupItemCmd" with the action "ApplyGroupItem" and
    /// the recipe id.
    /// </summary>
    public void RequestGroupItem(GroupItemData mGroupItemData)
    {
        string[] id = mGroupItemData.nGroupItem.Split('_');
        ItemIndex index = new global::ItemIndex();
        index.nGenre = int.Parse(id[0]);
        index.nDetailType = int.Parse(id[1]);
        index.nParticular = int.Parse(id[2]);
        index.nLevel = int.Parse(id[3]);
        Item mLqFenItem = ItemSetting.CreateItem(index);
        if (mLqFenItem == null)
        {
            return;
        }

        ItemSetting.BASICPROP_BASEDATA mLqFenInfo = mLqFenItem.info as ItemSetting.BASICPROP_OTHER;
        if (mLqFenInfo == null)
        {
            return;
        }

        bool isCanNext = false;
        int itemNum = 0;
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
        // Scans every main bag cell, where a cell id of 0 means empty. A stack counts as room when
        // its item has the same name as the result and its count is below nStackMax, for example 5
        // of 20.
        for (int y = 0; y < room.maxHeight; ++y)
        {
            for (int x = 0; x < room.maxWidth; ++x)
            {
                uint id1 = room.GetCell(x, y);
                if (id1 > 0)
                {
                    itemNum++;
                    Item item = ItemManager.instance.GetItemByID(id1);
                    if (item != null && item.info.szName == mLqFenInfo.szName)
                    {
                        ItemSetting.BASICPROP_OTHER otherItemInfo = item.info as ItemSetting.BASICPROP_OTHER;
                        if (otherItemInfo != null && item.count < otherItemInfo.nStackMax)
                        {
                            isCanNext = true;
                        }
                    }
                }
            }
        }

        //说明两个道具都不存在获满足叠加条件的道具
        if (!isCanNext)
        {
            // If no partial stack was found, any free bag slot is enough.
            if (!UIMyBag.BagIsFilled())
            {
                isCanNext = true;
            }
        }

        if (!isCanNext)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("MSG_TRADE_SELF_ROOM_FULL"));
            return;
        }

        Networking.RemoteProcedureCall.CallServerScript("RequestGroupItemCmd", new object[]
            {
                "ApplyGroupItem",
                mGroupItemData.nid,
            });
    }

    /// <summary>
    /// Copies the recipe's used ingredient slots, those with a count above zero, to the front of
    /// the arrays and returns how many there are. For example, counts 3, 0, 2, 0, 0 put ingredient
    /// 1 at index 0 and ingredient 3 at index 1 and return 2. Slots past the returned count may
    /// still hold an earlier recipe's values and are not read.
    /// </summary>
    private int SetGroupItemData(GroupItemData mGroupItemData)
    {
        int groupNum = 0;

        if (mGroupItemData.nGroupId1Num > 0)
        {
            mItemNumList[groupNum] = mGroupItemData.nGroupId1Num;
            mItemIDList[groupNum] = mGroupItemData.nGroupId1;
            groupNum++;
        }

        if (mGroupItemData.nGroupId2Num > 0)
        {
            mItemNumList[groupNum] = mGroupItemData.nGroupId2Num;
            mItemIDList[groupNum] = mGroupItemData.nGroupId2;
            groupNum++;
        }

        if (mGroupItemData.nGroupId3Num > 0)
        {
            mItemNumList[groupNum] = mGroupItemData.nGroupId3Num;
            mItemIDList[groupNum] = mGroupItemData.nGroupId3;
            groupNum++;
        }

        if (mGroupItemData.nGroupId4Num > 0)
        {
            mItemNumList[groupNum] = mGroupItemData.nGroupId4Num;
            mItemIDList[groupNum] = mGroupItemData.nGroupId4;
            groupNum++;
        }

        if (mGroupItemData.nGroupId5Num > 0)
        {
            mItemNumList[groupNum] = mGroupItemData.nGroupId5Num;
            mItemIDList[groupNum] = mGroupItemData.nGroupId5;
            groupNum++;
        }

        return groupNum;
    }
}

/// <summary>
/// One recipe row: five ingredient id and count pairs, where a count of zero or less leaves the
/// slot unused, plus the result item id and count.
/// </summary>
public class GroupItemData
{
    public int nid;

    public string nGroupId1;

    public int nGroupId1Num;

    public string nGroupId2;

    public int nGroupId2Num;

    public string nGroupId3;

    public int nGroupId3Num;

    public string nGroupId4;

    public int nGroupId4Num;

    public string nGroupId5;

    public int nGroupId5Num;

    public string nGroupItem;

    public int nGroupItemNum;
}

public class GroupItemDataMgr
{
    /// <summary>
    /// Recipes keyed by ID. Load does not clear this, so loading again overwrites matching ids and
    /// keeps the others.
    /// </summary>
    private static Dictionary<int, GroupItemData> _mDict = new Dictionary<int, GroupItemData>();

    public static void Load(byte[] bytes)
    {
        TabFileEx file = new TabFileEx(bytes);
        int height = file.GetHeight();
        // Starts at row 2 and includes height, so row 1 is never read as a recipe. If an ID
        // repeats, the last row with it wins.
        for (int row = 2; row <= height; row++)
        {
            GroupItemData data = new GroupItemData();
            int id = file.GetInteger(row, "ID");
            data.nid = id;
            data.nGroupId1 = file.GetString(row, "ITEM1");
            data.nGroupId1Num = file.GetInteger(row, "NUM1");

            data.nGroupId2 = file.GetString(row, "ITEM2");
            data.nGroupId2Num = file.GetInteger(row, "NUM2");

            data.nGroupId3 = file.GetString(row, "ITEM3");
            data.nGroupId3Num = file.GetInteger(row, "NUM3");

            data.nGroupId4 = file.GetString(row, "ITEM4");
            data.nGroupId4Num = file.GetInteger(row, "NUM4");

            data.nGroupId5 = file.GetString(row, "ITEM5");
            data.nGroupId5Num = file.GetInteger(row, "NUM5");

            data.nGroupItem = file.GetString(row, "GROUPITEM");
            data.nGroupItemNum = file.GetInteger(row, "NUM");

            _mDict[id] = data;
        }
    }

    /// <summary>
    /// Returns null for an id that was never loaded.
    /// </summary>
    public static GroupItemData Get(int id)
    {
        if (_mDict.ContainsKey(id))
        {
            return _mDict[id];
        }

        return null;
    }

    public static int Len()
    {
        return _mDict.Count;
    }
}
