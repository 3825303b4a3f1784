/*
 * Shows the tooltip for a pet flag or pet weapon item. It lists the description, the pet's
 * attributes and battle power when fielded, the master's attributes and battle power when
 * guarding, and the sell price. SetContentLayout picks the data source by the item's class string,
 * and both paths fill the same labels. SetBtnLayout and AdjustView handle the clip region, the
 * parent collider and the animated buttons. They share mAnimVerificationCode, so a newer layout
 * ends an older animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIPetFlagItemTips : UIPropTipsBase
{
    public UILabel mPropDetailDes;

    public UILabel mPropSellDes;

    public UIPanel mContentPanel;

    public UILabel mBattlePointLab;
    public UILabel mAttrDesc;
    public UILabel mAttrLab;

    public UILabel mMasterBattlePointLab;
    public UILabel mMasterDescLab;
    public UILabel mMasterAttrLab;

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

        string propDetailDes = item.info.szIntro;
        mPropDetailDes.text = propDetailDes;

        // Only the exact class "petflagitem" reads flag data; any other class is treated as a pet
        // weapon.
        if(info.szClass.Equals("petflagitem"))
        {
            ShowPetFlag();
        }
        else
        {
            ShowPetWeapon();
        }
        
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


    private void ShowPetFlag()
    {
        // The flag is looked up by the item's first extra parameter. Without a match, an error is
        // logged and the attribute and power labels keep their previous text.
        PetsSetting.PetFlag petFlag = PetsSetting.GetPetFlagById(CurItem.info.aryExtParam[0]);

        if (petFlag == null)
        {
            Debug.LogError("Pls check your Flag.txt!");
            return;
        }

        //属性信息
        string attrDesc = "";
        for (int i = 0; i < petFlag.listPetMagic.Count; i++)
        {
            // The line format matches the other tips: markup stripped, a tab before the first
            // space, lines joined with newlines.
            string desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(petFlag.listPetMagic[i], false));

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
        mBattlePointLab.text = string.Format("上陣戰力：{0}", petFlag.nPetFightPower);

        // attrDesc is reset so the master list starts empty instead of appending to the pet list.
        attrDesc = "";
        for (int i = 0; i < petFlag.listMasterMagic.Count; i++)
        {
            string desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(petFlag.listMasterMagic[i], false));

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
        mMasterAttrLab.text = attrDesc;

        //战斗力
        mMasterBattlePointLab.text = string.Format("護主戰力：{0}", petFlag.nMasterFightPower);
    }

    private void ShowPetWeapon()
    {
        // Weapons are looked up by the group in the first extra parameter, always at level 1, so
        // the tip shows level-1 values.
        PetsSetting.PetWeapon petWeapon = PetsSetting.GetPetWeaponByGroupAndLv(CurItem.info.aryExtParam[0], 1);

        if (petWeapon == null)
        {
            Debug.LogError("Pls check your Flag.txt!");
            return;
        }

        //属性信息
        string attrDesc = "";
        for (int i = 0; i < petWeapon.listPetMagic.Count; i++)
        {
            string desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(petWeapon.listPetMagic[i], false));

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
        mBattlePointLab.text = string.Format("上陣戰力：{0}", petWeapon.nPetFightPower);

        // Reset again so the master list does not repeat the pet lines.
        attrDesc = "";
        for (int i = 0; i < petWeapon.listMasterMagic.Count; i++)
        {
            string desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(petWeapon.listMasterMagic[i], false));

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
        mMasterAttrLab.text = attrDesc;

        //战斗力
        mMasterBattlePointLab.text = string.Format("護主戰力：{0}", petWeapon.nMasterFightPower);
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
        Vector4 clip = new Vector4(170, -250f, 380, 510);

        ++mAnimVerificationCode;
        if (mBtnGrid)
        {
            mBtnGrid.gameObject.SetActive(false);
        }

        //顯示button
        if (list != null && list.Count > 0)
        {
            // The region is centre -250, height 510 whether or not buttons are listed.
            clip.y = -250;
            clip.w = 510;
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
        // The animation starts from a smaller region (centre -101, height 210) than SetBtnLayout
        // sets. It shrinks further by the cells' total height times the grid's y scale, while the
        // centre rises by half that.
        Vector4 clip = new Vector4(170, -101, 380, 210);

        while (mAnimVerificationCode == verificationCode)
        {
            float cur = ts.transform.localScale.y;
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
        SetLabelOffset(mBattlePointLab, ref offsetY, 0);
        SetLabelOffset(mAttrDesc, ref offsetY, 0);
        // mAttrLab is the only label given 10 as the last argument; the others pass 0.
        SetLabelOffset(mAttrLab, ref offsetY, 10);
        SetLabelOffset(mMasterBattlePointLab, ref offsetY, 0);
        SetLabelOffset(mMasterDescLab, ref offsetY, 0);
        SetLabelOffset(mMasterAttrLab, ref offsetY, 0);
        SetLabelOffset(mPropSellDes, ref offsetY, 0);

        UIScrollView scrollView = mContentPanel.GetComponent<UIScrollView>();
        // After restacking, the scroll view is moved back to its start position.
        scrollView.ResetPosition();
    }
}
