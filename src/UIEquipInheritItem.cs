/*
 * Shows one side of the inherit panel, an item icon with its enhance stars. It exposes the shown
 * item and DisplayStarCount, the star count within the current five-star tier (enhance 0 gives 0,
 * 5 gives 5, 7 gives 2). The inherit animation uses this count to decide how many stars to
 * dissolve, and uses ClearStar to blank each one.
 */
using UnityEngine;

public class UIEquipInheritItem : MonoBehaviour
{
    public UIPropItem mItem;
    public UISprite[] mStars;

    public Item CurItem { get; private set; }
    public int DisplayStarCount { get; private set; }

    public void SetItem(Item item)
    {
        CurItem = item;

        if (item == null)
        {
            ResetUI();
            ItemManager.ResetStar(mStars);
        }
        else
        {
            mItem.Init(item.index);
            ItemManager.SetStar(mStars, item.enhance, item.info.nEnhanceLimit);
        }
        // Every star object is reactivated, including after a reset.
        for (int i = 0; i < mStars.Length; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
        if(CurItem != null)
        {
            int enhance = CurItem.enhance;
            int count = enhance % 5;
            if (enhance != 0)
            {
                count = count == 0 ? 5 : count;
            }
            DisplayStarCount = count;
        }
        else
        {
            DisplayStarCount = 0;
        }
    }

    public void ClearStar(int index)
    {
        if (index < mStars.Length)
        {
            mStars[index].alpha = 1;
            // Indexes past the sprite array are ignored.
            mStars[index].spriteName = "icon_star0";
        }
    }

    public void ResetUI()
    {
        mItem.ResetUI();
    }
}
