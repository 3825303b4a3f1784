/*
 * Shows the tooltip for an item tied to a soul entry, found by the first extra parameter of the
 * item's data. The tip lists the description, the attributes, the battle-power bonus, the use
 * count against its maximum, and the sell price. SetBtnLayout hides the buttons, enables the
 * parent collider and sets the clip region. AdjustView then shows and animates the buttons,
 * disables the collider, and shrinks the clip region each frame while the tween runs. Both methods
 * bump mAnimVerificationCode, so a newer layout ends an older animation loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class UIGhostEggTip : UIPropTipsBase
{
    public UILabel mPropLvlLimit;

    public UILabel mPropDetailDes;

    public UILabel mPropSellDes;

    public UIPanel mContentPanel;

    public UILabel mAttrLab;

    public UILabel mBattlePointLab;

    int mAnimVerificationCode;

    int mVerificationCode;

    public override void Init(Item item, List<UITips.UITipsBtnInfo> list, params object[] data)
    {
        // The icon is switched on before base.Init runs.
        mPropIcon.gameObject.SetActive(true);

        base.Init(item, list, data);
    }
    protected override void SetContentLayout()
    {
        base.SetContentLayout();

        Item item = CurItem;
        ItemSetting.BASICPROP_BASEDATA info = item.info;

        //魂魄信息
        GhostSoulManager.GhostSoulInfo soulInfo = GhostSoulManager.Instance.GetSoulInfoById(info.aryExtParam[0]);

        // With no matching soul entry, an error is logged and the remaining labels keep their
        // previous text.
        if (soulInfo == null)
        {
            Debug.LogError("Pls check your GhostEgg.txt!");
            return;
        }

        //属性说明
        string propDetailDes = item.info.szIntro;
        mPropDetailDes.text = propDetailDes;

        //属性信息
        string attrDesc = "";
        for (int i = 0; i < soulInfo.MagicAttrList.Length; i++ )
        {
            // Each attribute line has NGUI markup stripped and a tab inserted before its first
            // space, which stays in the second half. "Attack +10" becomes "Attack", a tab, then "
            // +10". Lines are joined with newlines.
            string desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(soulInfo.MagicAttrList[i], false));

            int index = desc.IndexOf(' ');

            desc = string.Format("{0}\t{1}", desc.Substring(0, index), desc.Substring(index));

            if (attrDesc == "")
            {
                attrDesc = desc;
            }
            else
            {
                attrDesc = string.Format("{0}\n{1}", attrDesc, desc);
            }
        }
        mAttrLab.text = attrDesc;

        //战斗力
        mBattlePointLab.text = string.Format("戰力加成：{0}",soulInfo.nBattlePoint);

        // 道具使用等级限制      
        int usedMaxLvl = Player.me.GetTaskValue(GhostSoulManager.GhostSoulTaskGroup, soulInfo.nId);
        // The use count is the player's task value in the soul task group keyed by the soul id,
        // shown over the soul's maxLevel, for example 3/10.
        string lvlLimitStr = string.Format("使用上限：{0}/{1}", usedMaxLvl, soulInfo.maxLevel);
        mPropLvlLimit.text = lvlLimitStr;

        //出售信息
        if (item.CanSellToNPC && mBtnList != null)
        {
            // The price shows only for items that can be sold to an NPC and when a button list
            // exists; otherwise the label is cleared.
            mPropSellDes.text = string.Format("[6cffc6]出售單價 {0}<bs>[-]", info.nPrice);
        }
        else
        {
            mPropSellDes.text = "";
        }
    }

    protected override void SetBtnLayout()
    {
        base.SetBtnLayout();

        //按鈕不顯示
        List<UITips.UITipsBtnInfo> list = mBtnList;

        //按鈕剪裁尺寸
        var mBoxCollider = mContentPanel.GetComponentInParent<BoxCollider>();
        // The collider stays on while the buttons are hidden; AdjustView turns it off.
        mBoxCollider.enabled = true;
        Vector4 clip = new Vector4(170, -141f, 380, 290);

        ++mAnimVerificationCode;
        if (mBtnGrid)
        {
            mBtnGrid.gameObject.SetActive(false);
        }

        //顯示button
        if (list!=null&&list.Count>0)
        {
            // With buttons the region is 80 shorter and its centre 40 higher, so the top edge
            // stays at y 4.
            clip.y = -101f;
            clip.w = 210;
        }

        //贴图大小
        mContentPanel.baseClipRegion = clip;
    }

    protected override IEnumerator AdjustView()
    {
        ++mAnimVerificationCode;
        int verificationCode = mAnimVerificationCode;
        mBtnGrid.gameObject.SetActive(true);

        UIHelper.InitItem<UIButton>(mBtnGrid.transform, mRightBtn, mBtnList.Count - 1, OnBtnCallBack);

        mBtnGrid.Reposition();

        TweenScale ts = mBtnGrid.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.enabled = true;

        int height = (int)mBtnGrid.cellHeight * (mBtnList.Count - 1);

        //按鈕剪裁尺寸
        var mBoxCollider = mContentPanel.GetComponentInParent<BoxCollider>();
        // The collider is off while the buttons animate.
        mBoxCollider.enabled = false;
        Vector4 clip = new Vector4(170, -101, 380, 210);

        while (mAnimVerificationCode == verificationCode)
        {
            float cur = ts.transform.localScale.y;
            // The region shrinks by the button cells' total height times the grid's y scale, and
            // its centre rises by half that.
            clip.y = -110f + height / 2 * (cur);
            clip.w = 210f - height * (cur);
            mContentPanel.baseClipRegion = clip;
            if (!ts.enabled)
            {
                break;
            }
            yield return null;
        }
    }

    protected override void AdjustContentPos()
    {
        float offsetY = 0f;

        SetLabelOffset(mPropDetailDes, ref offsetY, 0);
        SetLabelOffset(mAttrLab, ref offsetY, 0);
        SetLabelOffset(mPropLvlLimit, ref offsetY, 0);
        SetLabelOffset(mBattlePointLab, ref offsetY, 0);
        SetLabelOffset(mPropSellDes, ref offsetY, 0);

        UIScrollView scrollView = mContentPanel.GetComponent<UIScrollView>();
        // After restacking, the scroll view is moved back to its start position.
        scrollView.ResetPosition();
    }
}
