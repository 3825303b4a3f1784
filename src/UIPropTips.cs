/*
 * Fills an item tooltip's content: a description, an optional sell price, a level requirement and
 * an opening cost in colour-tagged text, plus an expiry or cooldown line driven by a coroutine.
 * When the tooltip has buttons, the content panel's clip region is shrunk and then animated in
 * step with the button grid's scale tween. Two counters act as version tokens. mVerificationCode
 * lets a newer countdown stop an older one, and mAnimVerificationCode does the same for the clip
 * animation loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using equipment = ItemSetting.BASICPROP_EQUIPMENT;

public class UIPropTips : UIPropTipsBase
{
    public UILabel mReqInfo;
    public UILabel mPropLvlLimit;
    public UILabel mPropDetailDes;
    public UILabel mPropValidityDes;
    public UILabel mPropSellDes;

    public UIPanel mContentPanel;

    /// <summary>
    /// Bumped by SetBtnLayout and AdjustView. A running AdjustView loop stops as soon as this value
    /// no longer matches the one it captured.
    /// </summary>
    private int mAnimVerificationCode;
    /// <summary>
    /// Bumped each time StartCountDown starts, so the most recently started countdown is the one
    /// that keeps updating mPropValidityDes.
    /// </summary>
    private int mVerificationCode;

    public override void Init(Item item, List<UITips.UITipsBtnInfo> list, params object[] data)
    {
        mPropIcon.gameObject.SetActive(true);
        base.Init(item, list, data);
    }

    protected override void SetContentLayout()
    {
        base.SetContentLayout();
        Item item = CurItem;
        var basedata = item.info;
        // A new countdown starts on every layout pass. The version bump inside it makes any
        // earlier countdown exit at its next check.
        StartCoroutine(StartCountDown());
        mPropDetailDes.text = string.Format("[bfd8dd]{0}[-]", basedata.szIntro);

        // The price line is shown only when the item can be sold to an NPC and the tooltip has a
        // button list.
        if (item.CanSellToNPC && mBtnList != null)
        {
            mPropSellDes.text = string.Format("[6cffc6]出售單價 {0}<bs>[-]", basedata.nPrice);
        }
        else
        {
            mPropSellDes.text = "";
        }

        var other = basedata as ItemSetting.BASICPROP_OTHER;
        if (other != null && other.nReqLevel > 0)
        {
            // The required level is tinted green when the player's level meets it and red
            // otherwise.
            mPropLvlLimit.text = string.Format("[f7d475]需要等級[-] {0}{1}[-]",
                Player.me.GetNpc().level >= other.nReqLevel ? "[00ff00]" : "[ff0000]", other.nReqLevel);
        }
        else
        {
            mPropLvlLimit.text = "";
        }

        // Req
        if (item.info.reqCurrencyType != eCurrencyType.EC_UnKnown && item.info.reqCurrencyNum > 0)
        {
            // Uses the same colour rule as the level line: green when the player owns at least
            // reqCurrencyNum of that currency.
            var my = Player.me.GetMyECNum(item.info.reqCurrencyType);
            var cl = my >= item.info.reqCurrencyNum ? "[00ff00]" : "[ff0000]";
            mReqInfo.text = string.Format("{0}開啟需要消耗{1}{2}[-]",
                cl, item.info.reqCurrencyNum,
                UIHelper.ParseCurrency2LabelName((int)item.info.reqCurrencyType));
        }
        else
        {
            mReqInfo.text = string.Empty;
        }
    }

    IEnumerator StartCountDown()
    {
        var ver = ++mVerificationCode;
        var item = CurItem;
        if (item.timeOut > 0)
        {
            var serverTime = (UInt32)GameUtils.GetTime();
            UInt32 timeOut = item.timeOut;
            // For Time_Total items, timeOut is a duration rather than a moment. It is converted
            // and added to the current time to get the absolute expiry.
            if (item.timeOutType == (byte)item_timeout_type.Time_Total)
            {
                timeOut = (UInt32)GameUtils.ServerToUnityTime((int)timeOut) + serverTime;
            }
            if (serverTime < timeOut)
            {
                var dt = Utils.UTCToDateTime(timeOut);
                mPropValidityDes.text = string.Format(
                    "[ff0000]有效期至：{0}年{1}月{2}日 {3:D2}:{4:D2}:{5:D2}[-]",
                    dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second
                    );
                // Polls once a second. If a newer countdown has started, it leaves without writing
                // the expired text.
                while ((UInt32)GameUtils.GetTime() < timeOut)
                {
                    if (ver != mVerificationCode) { yield break; }
                    yield return new WaitForSeconds(1);
                }
            }
            // Reached either when the expiry had already passed or after the loop sees the time
            // run out.
            mPropValidityDes.text = "[ff0000]已過期[-]";
        }
        else
        {
            // Items without a timeout are read as BASICPROP_OTHER to get their cooldown type.
            var cdType = (item.info as ItemSetting.BASICPROP_OTHER).nCDType;
            while (ver == mVerificationCode)
            {
                var cd = PlayerItem.GetCDTypeTime(cdType);
                var dcd = (int)cd;
                if (cd <= 0) { break; }
                mPropValidityDes.text = string.Format(
                    "[ff0000]冷卻時間剩餘{0}秒[-]",
                    cd - dcd > 0 ? dcd + 1 : dcd
                    );
                // Updates every frame until the cooldown reaches zero or a newer countdown takes
                // over.
                yield return null;
            }
            // Only the current countdown clears the label, so a superseded one cannot blank text
            // written by its successor.
            if (ver == mVerificationCode) { mPropValidityDes.text = ""; }
        }
    }

    protected override void SetBtnLayout()
    {
        base.SetBtnLayout();
        var list = mBtnList;
        mContentPanel.GetComponentInParent<BoxCollider>().enabled = true;
        // baseClipRegion holds centre x, centre y, width and height. With buttons present, the
        // centre moves to -101 and the height drops to 210.
        var clip = new Vector4(170, -141, 380, 290);
        // Stops any clip animation still running from an earlier AdjustView.
        ++mAnimVerificationCode;
        if (mBtnGrid) { mBtnGrid.gameObject.SetActive(false); }
        if (list != null && list.Count > 0)
        {
            clip.y = -101;
            clip.w = 210;
        }
        mContentPanel.baseClipRegion = clip;
    }

    protected override IEnumerator AdjustView()
    {
        ++mAnimVerificationCode;
        var verificationCode = mAnimVerificationCode;
        mBtnGrid.gameObject.SetActive(true);
        // Creates Count - 1 buttons from mRightBtn. The same count sizes the height below.
        UIHelper.InitItem<UIButton>(mBtnGrid.transform, mRightBtn, mBtnList.Count - 1, OnBtnCallBack);
        mBtnGrid.Reposition();
        var ts = mBtnGrid.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.enabled = true;
        // Worked example: cellHeight 60 with three list entries gives height 120. At scale 0 the
        // clip is centre -110, height 210; at scale 1 it is centre -50, height 90. height / 2 is
        // integer division.
        var height = (int)mBtnGrid.cellHeight * (mBtnList.Count - 1);

        // The collider stays disabled while the buttons are shown; SetBtnLayout turns it back on.
        mContentPanel.GetComponentInParent<BoxCollider>().enabled = false;
        var clip = new Vector4(170, -101, 380, 210);

        while (mAnimVerificationCode == verificationCode)
        {
            var scale = ts.transform.localScale.y;
            clip.y = -110 + (height / 2) * scale;
            clip.w = 210 - (height) * scale;
            mContentPanel.baseClipRegion = clip;
            // Checked after the clip is applied, so the tween's final scale is written once before
            // the loop ends.
            if (!ts.enabled) { break; }
            yield return null;
        }
    }

    protected override void AdjustContentPos()
    {
        float y = 0;
        // y is threaded by reference through these calls, so their order here is the top-to-bottom
        // order of the labels.
        SetLabelOffset(mPropLvlLimit, ref y, 0f);
        SetLabelOffset(mPropDetailDes, ref y, 0f);
        SetLabelOffset(mPropSellDes, ref y, 0f);
        SetLabelOffset(mPropValidityDes, ref y, 0f);
        var scrollView = mContentPanel.GetComponent<UIScrollView>();
        scrollView.ResetPosition();
    }
}
