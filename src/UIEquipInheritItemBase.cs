/*
 * Shows an equipment item with a star summary in tiers of ten, made of an "x<n>" count and a tier
 * sprite. When the target level passed as p[0] differs from the item's enhance, a second count and
 * sprite show that level too. A multiple of ten counts as a full lower tier, so 20 gives x10 with
 * icon_star2 and 21 gives x1 with icon_star3. A null or non-equipment item only updates CurItem.
 */
using UnityEngine;

public class UIEquipInheritItemBase : UIEquipDevelopItemBase
{
    public UIMainGeneralItem mStarInfo;

    public Item CurItem { get; private set; }

    public override void SetItem(Item item, params object[] p)
    {
        CurItem = item;

        if (item != null && item.IsEquip)
        {
            // p[0] must be a boxed int, or the unboxing cast throws.
            int toLvl = (int)p[0];
            base.SetItem(item);
            mProp.mIcon.MakePixelPerfect();
            SetStar(item.enhance, toLvl);
        }
    }

    void SetStar(int enhance, int toLvl)
    {
        mStarInfo.gameObject.SetActive(true);
        int starNum = (enhance % 10);
        int starLvl = enhance / 10;
        if (starNum == 0 && enhance > 0)
        {
            starNum = 10;
            --starLvl;
        }
        mStarInfo.mDes.text = string.Format("x{0}", starNum);
        mStarInfo.mIcon.spriteName = string.Format("icon_star{0}", starLvl + 1);

        bool visible = (enhance != toLvl);
        mStarInfo.mExtObj.SetActive(visible);
        mStarInfo.mExtSpr.gameObject.SetActive(visible);
        mStarInfo.mExtLabel.gameObject.SetActive(visible);
        if (visible)
        {
            starNum = (toLvl % 10);
            starLvl = toLvl / 10;
            if (starNum == 0 && toLvl > 0)
            {
                starNum = 10;
                --starLvl;
            }
            mStarInfo.mExtLabel.text = string.Format("x{0}", starNum);
            mStarInfo.mExtSpr.spriteName = string.Format("icon_star{0}", starLvl + 1);
        }
    }

    public override void ResetUI()
    {
        CurItem = null;
        base.ResetUI();
    }
}
