/*
 * Shows the tooltip for an item combined from up to five component items, with each component's
 * bag count against the number needed. It also lets the caller check and send the combine request.
 * Init stores the GroupItemData from data[0]. SetContentLayout packs the non-empty component slots
 * into two parallel arrays and fills one label per component, hiding the spare labels.
 * SetBtnLayout and AdjustView share mAnimVerificationCode for the clip region and button
 * animation. StartCountDown keeps the validity label current and uses mVerificationCode to stop
 * when a newer countdown starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class UIGroupTips : UIPropTipsBase
{
    private GroupItemData mGroupItemData; 

    public UILabel mPropLvlLimit;

    public UILabel mPropDetailDes;

    public UILabel mPropValidityDes;

    public UILabel mPropSellDes;

    public UILabel[] mItemList;

    public UILabel mGroupItemText;

    //滚动条面框缓存
    public UIPanel mContentPanel;

    /// <summary>
    /// 动画的状态是为了保证油当前进行的动画结束之后才能进行刷新
    /// </summary>
    int mAnimVerificationCode;

    int mVerificationCode;

    private int[] mItemNumList = new int[GroupItem.mItemNum];

    private string[] mItemIDList = new string[GroupItem.mItemNum];

    public override void Init(Item item, List<UITips.UITipsBtnInfo> list, params object[] data)
    {
        // data[0] must be a GroupItemData, since the cast throws on other types; it is stored
        // before base.Init runs.
        SetData((GroupItemData)data[0]);
        mPropIcon.gameObject.SetActive(true);

        base.Init(item, list, data);
    }

    public void SetData(GroupItemData data)
    {
        mGroupItemData = data;
    }

    public bool CanGroupItem()
    {
        // False with no data; otherwise GroupItem decides.
        if (mGroupItemData == null)
        {
            return false;
        }
        return GroupItem.instance.CanGroupItem(mGroupItemData);
    }

    public void RequestGroupItem()
    {
        if (mGroupItemData == null)
        {
            return;
        }
        // Checks again before sending, so a request goes out only when the combine is allowed at
        // that moment.
        if (!GroupItem.instance.CanGroupItem(mGroupItemData))
        {
            return;
        }
        GroupItem.instance.RequestGroupItem( mGroupItemData);
    }

    /// <summary>
    /// Copies each component slot with a positive count into mItemNumList and mItemIDList, packed
    /// from index 0, and returns how many were copied. With only slots 1 and 3 filled, slot 1 lands
    /// at index 0, slot 3 at index 1, and 2 is returned.
    /// </summary>
    private int SetGroupItemData()
    {
        int n = 0;
        if (mGroupItemData.nGroupId1Num > 0)
        {
            mItemNumList[n] = mGroupItemData.nGroupId1Num;
            mItemIDList[n] = mGroupItemData.nGroupId1;
            n++;
        }
        if (mGroupItemData.nGroupId2Num > 0)
        {
            mItemNumList[n] = mGroupItemData.nGroupId2Num;
            mItemIDList[n] = mGroupItemData.nGroupId2;
            n++;
        }
        if (mGroupItemData.nGroupId3Num > 0)
        {
            mItemNumList[n] = mGroupItemData.nGroupId3Num;
            mItemIDList[n] = mGroupItemData.nGroupId3;
            n++;
        }
        if (mGroupItemData.nGroupId4Num > 0)
        {
            mItemNumList[n] = mGroupItemData.nGroupId4Num;
            mItemIDList[n] = mGroupItemData.nGroupId4;
            n++;
        }
        if (mGroupItemData.nGroupId5Num > 0)
        {
            mItemNumList[n] = mGroupItemData.nGroupId5Num;
            mItemIDList[n] = mGroupItemData.nGroupId5;
            n++;
        }
        return n;
    }


    protected override void SetContentLayout()
    {
        base.SetContentLayout();

        int itemCount = SetGroupItemData();
        // Labels beyond the packed count are hidden.
        for (int n = 0; n < mItemList.Length; n++)
        {
            if(n < itemCount)
            {
                mItemList[n].gameObject.SetActive(true);
                // Component ids are four underscore-separated integers read as genre, detail type,
                // particular and level; int.Parse throws on a missing or non-numeric part.
                string[] id = mItemIDList[n].Split('_');
                ItemIndex item = new ItemIndex();
                item.nGenre = int.Parse(id[0]);
                item.nDetailType = int.Parse(id[1]);
                item.nParticular = int.Parse(id[2]);
                item.nLevel = int.Parse(id[3]);

                Item propItem = ItemSetting.CreateItem(item);
                // If a component cannot be created, or is not of the other-item kind, the method
                // returns here and leaves the later labels and the intro text as they were.
                if (propItem == null)
                {
                    return;
                }
                ItemSetting.BASICPROP_OTHER propInfo = propItem.info as ItemSetting.BASICPROP_OTHER;
                if (propInfo == null)
                {
                    return;
                }
                int numInBag = ItemManager.instance.GetItemNumInBag(item);
                // Green when the bag holds at least the required count, red otherwise: 3 held
                // against 5 needed shows a red "3/5".
                mItemList[n].text = string.Format("{0}{1}: {2}/{3}[-]",
                      numInBag >= mItemNumList[n] ? "[00ff00]" : "[ff0000]",
                      propInfo.szName, numInBag, mItemNumList[n]);
            }
            else
            {
                mItemList[n].gameObject.SetActive(false);
            }
        }

        if (CurItem == null)
        {
            return;
        }
        ItemSetting.BASICPROP_OTHER info = CurItem.info as ItemSetting.BASICPROP_OTHER;
        if (info == null)
        {
            return;
        }
        mGroupItemText.text = info.szIntro;
    }

    /// <summary>
    /// 开启CD计时器
    /// </summary>
    /// <returns></returns>
    IEnumerator StartCountDown()
    {
        // Taking a new code makes any earlier countdown stop at its next check.
        int ver = ++mVerificationCode;


        Item item = CurItem;
        // With timeOutType 0, timeOut is an absolute expiry time, and 0 means the item never
        // expires.
        if (item.timeOutType == 0)
        {
            if (item.timeOut == 0)
            {
                mPropValidityDes.text = "";
            }
            else
            {

                // Shows the expiry date, then checks once a second until it passes, leaving early
                // if a newer countdown has started. An item already past its time shows as expired
                // at once.
                if ((uint)GameUtils.GetTime() < item.timeOut)
                {
                    System.DateTime dt = Utils.UTCToDateTime(item.timeOut);
                    mPropValidityDes.text = string.Format("[ff0000]有效期至：{0}年{1}月{2}日 {3:D2}:{4:D2}:{5:D2}[-]",
                     dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);


                    while ((uint)GameUtils.GetTime() < item.timeOut)
                    {
                        if (ver != mVerificationCode)
                        {
                            yield break;
                        }
                        yield return new WaitForSeconds(1f);
                    }
                }

                mPropValidityDes.text = "[ff0000]已過期[-]";
            }
        }
        else
        {
            ItemSetting.BASICPROP_OTHER info = item.info as ItemSetting.BASICPROP_OTHER;
            int cdType = info.nCDType;

            while (ver == mVerificationCode)
            {
                // Reads the remaining cooldown for the item's CD type every frame.
                float cd = PlayerItem.GetCDTypeTime(cdType);

                int dcd = (int)cd;
                if (!(cd > 0f))
                {
                    break;
                }
                // Partial seconds round up: 2.3 shows 3 and 2.0 shows 2.
                mPropValidityDes.text = string.Format("[ff0000]冷卻時間剩餘{0}秒[-]", cd - dcd > 0f ? dcd + 1 : dcd);

                yield return null;
            }
            // Reached when the cooldown ends or a newer countdown takes over; the label is cleared
            // either way.
            mPropValidityDes.text = "";
        }
    }

    protected override void AdjustContentPos()
    { 
        float offsetY = 0f;

        // Order matters: fixed labels come first, then each component label, then the intro text.
        SetLabelOffset(mPropLvlLimit, ref offsetY, 0);
        SetLabelOffset(mPropDetailDes, ref offsetY, 0);
        SetLabelOffset(mPropSellDes, ref offsetY, 0);
        SetLabelOffset(mPropValidityDes, ref offsetY, 0);


        for (int n = 0; n < mItemList.Length; n++)
        {
            SetLabelOffset(mItemList[n], ref offsetY, 0);
        }
        SetLabelOffset(mGroupItemText, ref offsetY, 0);
    }

    protected override void SetBtnLayout()
    {
        base.SetBtnLayout();

        //按鈕不顯示
        List<UITips.UITipsBtnInfo> list = mBtnList;
        Vector4 clip = new Vector4(170, -170f, 380, 370);


        // Bumping the code ends any running AdjustView loop before the region below is set.
        ++mAnimVerificationCode;
        if (mBtnGrid)
        {
            mBtnGrid.gameObject.SetActive(false);
        }
        //顯示button
        if (list != null && list.Count > 0)
        {
            // With buttons the region is 80 shorter and its centre 45 higher, which moves the top
            // edge from 15 to 20.
            clip.y = -125;
            clip.w = 290f;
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

        Vector4 clip = new Vector4(170, -125, 380, 290);


        while (mAnimVerificationCode == verificationCode)
        {
            float cur = ts.transform.localScale.y;
            // The region shrinks as in the other tips: with a cell height total of 100 and scale 1
            // it becomes centre -75, height 190.
            clip.y = -125f + height / 2 * (cur);
            clip.w = 290f - height * (cur);
            mContentPanel.baseClipRegion = clip;
            if (!ts.enabled)
            {
                break;
            }

            yield return null;
        }
    }
}
