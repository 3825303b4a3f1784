/*
 * One row of a batch equipment list. Set shows the item through a UIPropItem and adds tag sprites
 * for the checks UIEquipBatchProcess reports (star, gem, refinement, in that order), while IsSel
 * exposes the row's toggle.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEquipBatchItem : MonoBehaviour
{
    public Item CurItem
    {
        get;
        private set;
    }

    public bool IsSel
    {
        get { return SelToggle.value; }
    }

    public UIGrid TagGrid;
    public UISprite TagSpr;
    public UIToggle SelToggle;

    public UIPropItem PropItem;

    private List<string> mTagSpriteNames = new List<string>();

    /// <summary>
    /// PropItem is created once and reused on later calls. The tag list is cleared first, so a
    /// reused row shows only the current item's tags, zero to three.
    /// </summary>
    public void Set(UIEquipBatchProcess baseUI, Item item, bool sel)
    {
        CurItem = item;
        SelToggle.value = sel;

        mTagSpriteNames.Clear();

        if (PropItem == null)
        {
            PropItem = UIPropItemMgr.Instance.GetPropItem(baseUI, transform, Vector3.zero, "prop", "NGUI");
        }
        PropItem.Init(item);
        PropItem.FastSetClickDefault(baseUI.BatchView.transform.parent.gameObject);

        if (baseUI.HasStar(item))
        {
            mTagSpriteNames.Add("hasshengxing");
        }

        if (baseUI.HasGem(item))
        {
            mTagSpriteNames.Add("hasxiangqian");
        }

        if (baseUI.CanRefinement(item))
        {
            mTagSpriteNames.Add("hasxilian");
        }


        UIHelper.InitItem(TagGrid.transform, TagSpr, mTagSpriteNames.Count, OnCallBack);
        TagGrid.Reposition();
    }

    private void OnCallBack(UISprite sprite, int index)
    {
        sprite.spriteName = mTagSpriteNames[index];
    }
}
