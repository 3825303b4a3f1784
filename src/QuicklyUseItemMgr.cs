/*
 * Builds groups of item requirements from table rows and keys each group by every item it
 * contains. It then answers whether any group for an item is fully present in the bag.
 * LoadQuickUseItemData must run before the lookups, which otherwise find nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuicklyUseItemMgr : Singleton<QuicklyUseItemMgr>
{
    /// <summary>
    /// Each group is stored under every member's ItemIndex, so one item can map to several groups,
    /// kept in load order.
    /// </summary>
    Dictionary<ItemIndex, List<CommonMaterialData[]>> mQuickUseItemData = new Dictionary<ItemIndex, List<CommonMaterialData[]>>();

    public void LoadQuickUseItemData(List<string[]> line)
    {
        // Row 0 is skipped, and only column 0 of each later row is read.
        for (int i = 1; i < line.Count; i++)
        {
            List<CommonMaterialData> materials = new List<CommonMaterialData>();
            var materialStrs = line[i][0].Split(';');
            for (int j = 0; j < materialStrs.Length; j++)
            {
                if (string.IsNullOrEmpty(materialStrs[j])) continue;
                var materialDetailStr = materialStrs[j].Split(',');
                CommonMaterialData material = new CommonMaterialData();
                material.materialType = eRewardType.REWARD_Type_Item;
                material.itemIndex = ParseItemIndex(materialDetailStr);
                // Four fields mean a count of 1, and a fifth field gives the count, so 1,2,3,4,5
                // needs five. Other lengths leave materialNum untouched.
                if (materialDetailStr.Length == 4)
                {
                    material.materialNum = 1;
                }
                else if (materialDetailStr.Length == 5)
                {
                    // A non-numeric count makes TryParse store 0.
                    int.TryParse(materialDetailStr[4], out material.materialNum);
                }
                materials.Add(material);
            }
            if (materials.Count > 0)
            {
                for (int k = 0; k < materials.Count; k++)
                {
                    List<CommonMaterialData[]> value = null;
                    if (!mQuickUseItemData.TryGetValue(materials[k].itemIndex, out value))
                    {
                        value = new List<CommonMaterialData[]>();
                        mQuickUseItemData[materials[k].itemIndex] = value;
                    }
                    // Each key receives its own array copy of the same group: a row with entries A
                    // and B adds one group under A and one under B.
                    value.Add(materials.ToArray());
                }
            }
        }
    }

    ItemIndex ParseItemIndex(string[] str)
    {
        ItemIndex index = new ItemIndex();
        // Fewer than four fields yields a default ItemIndex, and any field that fails to parse
        // becomes 0.
        if (str.Length >= 4)
        {
            int.TryParse(str[0], out index.nGenre);
            int.TryParse(str[1], out index.nDetailType);
            int.TryParse(str[2], out index.nParticular);
            int.TryParse(str[3], out index.nLevel);
        }
        return index;
    }

    /// <summary>
    /// Returns the first group, in load order, whose every material is in the bag at its required
    /// count. It outputs the id of the main-bag item matching that group's first material, which
    /// need not be index itself.
    /// </summary>
    public bool CanDisplayOnUI(ItemIndex index, out uint itemId)
    {
        List<CommonMaterialData[]> materials = null;
        if (mQuickUseItemData.TryGetValue(index, out materials))
        {
            for (int i = 0; i < materials.Count; i++)
            {
                CommonMaterialData[] temp = materials[i];
                bool show = true;
                for (int j = 0; j < temp.Length; j++)
                {
                    show = ItemManager.instance.GetItemNumInBag(temp[j].itemIndex) >= temp[j].materialNum;
                    if (!show)
                    {
                        break;
                    }
                }
                if (show)
                {
                    itemId = ItemManager.instance.GetItemByIndex(temp[0].itemIndex, ITEM_ROOM.MAINBAG).id;
                    return true;
                }
            }
        }
        // Having no group for the key, or no complete group, gives id 0 and false.
        itemId = 0;
        return false;
    }

    /// <summary>
    /// Runs the same check as the overload above but outputs the first material's ItemIndex instead
    /// of a bag item id.
    /// </summary>
    public bool CanDisplayOnUI(ItemIndex index, out ItemIndex itemIndex)
    {
        List<CommonMaterialData[]> materials = null;
        if (mQuickUseItemData.TryGetValue(index, out materials))
        {
            for (int i = 0; i < materials.Count; i++)
            {
                CommonMaterialData[] temp = materials[i];
                bool show = true;
                for (int j = 0; j < temp.Length; j++)
                {
                    show = ItemManager.instance.GetItemNumInBag(temp[j].itemIndex) >= temp[j].materialNum;
                    if (!show)
                    {
                        break;
                    }
                }
                if (show)
                {
                    itemIndex = temp[0].itemIndex;
                    return true;
                }
            }
        }
        itemIndex = new ItemIndex();
        return false;
    }
    

    public CommonMaterialData[] GetFirstMaterials(ItemIndex index)
    {
        List<CommonMaterialData[]> data = null;
        if (mQuickUseItemData.TryGetValue(index, out data))
        {
            // A stored list is never empty, since it is created only at the moment a group is
            // added to it.
            return data[0];
        }
        return null;
    }
}
