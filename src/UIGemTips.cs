/*
 * Shows the tooltip for a gem, whether loose or set into equipment, and gives static checks for
 * setting and upgrading gems. Init picks the gem out of the equipment's gem slots when needed.
 * SetContentLayout fills the labels and AdjustContentPos stacks them. SetBtnLayout hides the
 * buttons and sizes the clip region, and AdjustView animates the buttons in while shrinking that
 * region. Both of those methods bump mVerificationCode, so a newer layout stops an older animation
 * loop. The static helpers compare upgrade costs and level limits from ItemSetting with the bag
 * and the player's level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIGemTips : UIPropTipsBase
{
    public UILabel mPropInfo;

    public GameObject mOnEquiped;

    public UILabel mOnlyOne;

    public UILabel mBattlePoint;

    public UILabel mBaseAtt;

    public UILabel mSlotLvl;

    public UILabel mSlotPositionLabel;

    public UILabel mPropDes;

    public UILabel mSellLabel;

    public UIPanel mContentPanel;

    /// <summary>
    /// 當前是第幾顆寶石
    /// </summary>
    public int Index
    {
        get;
        private set;
    }

    public override void Init(Item item, List<UITips.UITipsBtnInfo> list, params object[] data)
    {
        // data[0] must be a boxed int holding the gem slot to show; the cast throws on any other
        // type and on an empty data array.
        Index = (int)data[0];

        mOnEquiped.SetActive(item.IsEquip);

        //如果他是一件已裝備的裝備,那麼需要取得到正確的寶石信息 
        Item originalItem = item;
        // For equipment, the shown item becomes the gem in slot Index. An index outside gemData,
        // or an empty slot, closes the tip without calling base.Init.
        if (item.IsEquip)
        {
            if (Index >= 0 && Index < item.gemData.Length)
            {
                item = item.gemData[Index].mGem;
            }
            else
            {
                item = null;
            }
            if (item == null)
            {
                Close();
                return;
            }
        }
        base.Init(item, list, data);
        // base.Init has run with the gem, but CurItem is then set back to the item passed in, so
        // for equipment it holds the equipment rather than the gem.
        CurItem = originalItem;

    }

    /// <summary>
    /// Ignores isEnabled and leaves every button enabled and white. duration is zeroed around the
    /// change so the colour switch is not tweened, then restored to 0.2 seconds.
    /// </summary>
    protected override void SetBtnEnableInfo(UIButton btn, bool isEnabled)
    {
        btn.duration = 0;
        btn.defaultColor = Color.white;
        btn.isEnabled = true;
        btn.duration = 0.2f;
    }

    public override void CloseBtn()
    {
        mLeftBtn.gameObject.SetActive(false); 
        mRightBtn.gameObject.SetActive(false);
        mBtnGrid.gameObject.SetActive(false);

    }

    protected override void SetContentLayout()
    {
        base.SetContentLayout();
        ItemSetting.BASICPROP_GEM info = CurItem.info as ItemSetting.BASICPROP_GEM;

        mPropInfo.spacingY = 0;
        mPropInfo.text = string.Format("[f7d475]{0}[-]",info.szHelp);
        mBattlePoint.text = string.Format("戰鬥力 {0}", CurItem.battlePoint);
        mBaseAtt.text = UIEquipTips.baseAtt(CurItem, false);
        // The level requirement turns red when it exceeds the player's level and green otherwise:
        // a gem needing level 40 shows red to a level 35 player and green at level 40.
        mSlotLvl.text = string.Format("[f7d475]鑲嵌等級[-] {0}{1}級[-]", info.nReqLevel > Player.me.GetLevel() ? "[ff0000]" : "[00ff00]",info.nReqLevel);
        mSlotPositionLabel.text = GetStuddPosDes(CurItem);
        mPropDes.text = string.Format("[bfd8dd]{0}[-]",info.szIntro);
        if (info.bOnlyOne)
        {
            mOnlyOne.text = "同一件裝備上只能鑲嵌一顆";
        }
        else
        {
            mOnlyOne.text = "普通寶石，可重複鑲嵌";
        }
        // The sell label is cleared rather than hidden, so AdjustContentPos still receives it.
        if (CurItem.CanSellToNPC)
        {
            mSellLabel.text = string.Format("[6cffc6]出售單價 {0}<bs>[-]", info.nPrice);
        }
        else
        {
            mSellLabel.text = "";
        }
    }

    protected override void AdjustContentPos()
    {
        float offsetY = 0f;

        // Labels are stacked top to bottom in this order, each call moving offsetY on for the
        // next, so reordering the calls reorders the tip.
        SetLabelOffset(mBattlePoint, ref  offsetY, 0);
        SetLabelOffset(mSlotLvl, ref offsetY, 0);
        SetLabelOffset(mSlotPositionLabel, ref offsetY, 0);
        SetLabelOffset(mBaseAtt, ref offsetY, 0);
        SetLabelOffset(mPropDes, ref offsetY, 0);
        SetLabelOffset(mOnlyOne, ref offsetY, 0);
        SetLabelOffset(mSellLabel, ref offsetY, 0);
    }

    /// <summary>
    /// 驗證代碼
    /// </summary>
    private int mVerificationCode;

    protected override void SetBtnLayout()
    {
        base.SetBtnLayout();
        //按鈕不顯示
        List<UITips.UITipsBtnInfo> list = mBtnList;
        // NGUI clip region as (centre x, centre y, width, height); without buttons it spans y from
        // 10 down to -410.
        Vector4 clip = new Vector4(170, -200f, 380, 420);


        // Bumping the code makes any running AdjustView loop see a mismatch and stop, so it cannot
        // overwrite the region set below.
        ++mVerificationCode;
        if (mBtnGrid)
        {
            mBtnGrid.gameObject.SetActive(false);
        }
        //顯示button
        if(list!=null&&list.Count>0)
        {
            // With buttons the height drops by 70 and the centre rises by 35, which keeps the top
            // edge at 10 and lifts the bottom edge to -340.
            clip.y = -165;
            clip.w = 350;
        }

        //贴图大小
        mContentPanel.baseClipRegion = clip;
    }

    protected override IEnumerator AdjustView()
    {
        // Takes a fresh code; the loop below runs only while no later SetBtnLayout or AdjustView
        // call has changed it.
        ++mVerificationCode;
        int verificationCode = mVerificationCode;
        mBtnGrid.gameObject.SetActive(true);
        UIHelper.InitItem<UIButton>(mBtnGrid.transform, mRightBtn, mBtnList.Count - 1, OnBtnCallBack);

        mBtnGrid.Reposition();

        TweenScale ts = mBtnGrid.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.enabled = true;

        // Total height of the button cells, built from one fewer than the entries in mBtnList; for
        // example, cellHeight 50 with three entries gives 100.
        int height = (int)mBtnGrid.cellHeight * (mBtnList.Count - 1);

        Vector4 clip = new Vector4(170, -165, 380, 350);


        while (mVerificationCode == verificationCode)
        {
            float cur = ts.transform.localScale.y;
            // The region shrinks by height times the grid's current y scale, and its centre rises
            // by half that, so the top edge stays at 10. With height 100 and scale 1 the region
            // becomes centre -115, height 250.
            clip.y = -165 + height / 2*(cur);
            clip.w = 350 - height*(cur);
            mContentPanel.baseClipRegion = clip;
            // Stops once the tween has disabled itself, after applying that frame's region.
            if (!ts.enabled)
            {
                break;
            }

            yield return null;
        }

    }

    public override void Close()
    {
        base.Close();

        // Index reads -1 after closing until the next Init sets it.
        Index = -1;        
    }

    /// <summary>
    /// Joins the descriptions of the gem's slot positions with single spaces, skipping empty ones,
    /// then adds the coloured heading. Parts A and B give the heading followed by "A B". Returns an
    /// empty string when the item is not a gem or no position has a description.
    /// </summary>
    public static string GetStuddPosDes(Item item)
    {
        ItemSetting.BASICPROP_GEM info = item.info as ItemSetting.BASICPROP_GEM;

        string mPosition = "";
        if (info != null)
        {
            for (int i = 0; i < info.arySlotEquipPos.Length;i++ )
            {
                string des = ItemManager.GetPartDes(info.arySlotEquipPos[i]);


                if (!string.IsNullOrEmpty(des))
                {
                    if (string.IsNullOrEmpty(mPosition))
                    {
                        mPosition = des;
                    }
                    else
                    {
                        mPosition = string.Format("{0} {1}", mPosition, des);
                    }

                }
            }
        }

        if (!string.IsNullOrEmpty(mPosition))
        {
            mPosition = string.Format("[f7d475]鑲嵌位置[-] {0}", mPosition);
        }
        return mPosition;
    }

    /// <summary>
    /// 判断宝石是否可以进行升级
    /// </summary>
    /// <param name="item"></param>
    /// <param name="onEquip">宝石在装备身上的时候需要将自己扣除</param>
    public static bool GemCanUpgrade(Item item, bool onEquip, bool onlyGem = true)
    {
        // A negative count means the cost list has no entry for this gem itself, so the gem cannot
        // be upgraded.
        int count = GemUpgradeCount(item,onEquip);
        if (count < 0)
        {
            return false;
        }

        //判断同类数量 
        if (ItemManager.instance.GetItemNumInBag(item.index) < count)
        {
            return false;
        }

        // With onlyGem, the default, only copies of the same gem are checked; otherwise every
        // other cost entry must also be covered.
        if (onlyGem)
        {
            return true;
        }

        //判断其他类型是否足够
        List<CommonMaterialData> list = ItemSetting.GetGemUpgradeCost(item.index);
        for (int i = 0; i < list.Count; i++)
        {
            CommonMaterialData data = list[i];

            if (data.materialType == eRewardType.REWARD_Type_Item)
            {
                // The gem's own entry is skipped because it was already checked above, with one
                // copy deducted for an equipped gem.
                if (data.itemIndex == item.index)
                {
                    continue;
                }
            }
            if (!ItemManager.HasEnoughNum(list[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns how many copies of the same gem the upgrade needs from the bag, or -1 when no item
    /// entry in the cost list has the gem's own index. An equipped gem counts as one copy: a cost
    /// of 3 gives 2 when onEquip, and a cost of 0 stays at 0 rather than going to -1.
    /// </summary>
    public static int GemUpgradeCount(Item item,bool onEquip)
    {
        List<CommonMaterialData> list = ItemSetting.GetGemUpgradeCost(item.index);
        if (list.Count > 0)
        {

            for (int i = 0; i < list.Count; i++)
            {
                //寶石類型
                if (list[i].materialType == eRewardType.REWARD_Type_Item)
                {
                    if (list[i].itemIndex == item.index)
                    {
                        int count = list[i].materialNum;
                        if(onEquip)
                        {
                            count -=1;
                        }
                        if (count < 0)
                        {
                            return 0;
                        }
                        return count;
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 判断寶石是否可以升級，同時判斷裝備的寶石是否可以升級
    /// </summary>
    /// <param name="item"></param>
    /// <param name="onEquip"></param>
    /// <returns></returns>
    public static bool GemCanUpgradeAllLimit(Item item, bool onEquip)
    {
        // Both the level limit and the full material check, including non-gem materials, must
        // pass.
        return GemCanUpgrade(item) && GemCanUpgrade(item,onEquip,false);
    }

    public static bool GemCanUpgrade(Item item)
    {
        // True once the player's level reaches the upgrade level limit for this gem's index.
        return ItemSetting.GetGemUpgradeLvlLimit(item.index) <= Player.me.GetLevel();
    }

    /// <summary>
    /// 检查该宝石是否可以被镶嵌
    /// </summary>
    /// <param name="gem"></param>
    /// <returns></returns>
    public static bool GemCanStudded(Item gem)
    {
        // Null items, and items whose info is not gem data, cannot be set; otherwise the player's
        // level must reach the gem's required level.
        if (gem != null)
        {
            ItemSetting.BASICPROP_GEM info = gem.info as ItemSetting.BASICPROP_GEM;
            if (info != null)
            {
                return info.nReqLevel <= Player.me.GetLevel();
            }
        }
        return false;
    }
}
