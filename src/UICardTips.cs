/*
 * Fills the card tip's content and button area for an item that points at a card set. The content
 * step shows the intro, then either star sprites for the player's owned card level, or a
 * not-activated line with the bag count against the first item-type material needed, plus a sell
 * line. When more than two buttons exist, the extra ones sit in a grid. AdjustView animates that
 * grid open while shrinking the content clip region each frame, and SetBtnLayout hides it again
 * and restores the clip.
 */
using UnityEngine;
using System.Collections;
using Card;

public class UICardTips : UIPropTipsBase
{
    public UILabel mCardInfoDes;
    public UILabel mCardDetailDes;
    public UILabel mCardSellDes;
    public UISprite[] mCardLvlSprs;
    public UIPanel mContentPanel;

    int mVerificationCode;

    protected override void SetContentLayout()
    {
        base.SetContentLayout();

        var item = CurItem;
        var info = item.info;
        mCardInfoDes.text = string.Format("[bfd8dd]{0}[-]", info.szIntro);
        int cardID = info.aryExtParam[0];
        Card.CardInfoSetData cardInfo = CardMgr.Instance.GetCardSetData(cardID);
        bool isNoCard = false;
        if (cardInfo != null)
        {
            string detail = string.Format("對應圖鑒：{0}\n圖鑒狀態：", ItemManager.GetColorStr( cardInfo.Name, cardInfo.Qlt,true));
            var card = Player.me.mCard.GetCardData(cardID);
            if (card != null)
            {
                var cardLvl = card.Level;
                // Stars fill in blocks of five. Level 7 gives mod 2, so the first two sprites get
                // GetStarName(7) and the rest get the empty star. Level 10 gives mod 0, so every
                // sprite gets the level's star.
                var mod = cardLvl % 5;
                for (int i = 0; i < mCardLvlSprs.Length; ++i)
                {
                    if (mod == 0)
                    {
                        mCardLvlSprs[i].spriteName = CardMgr.GetStarName(cardLvl);
                    }
                    else
                    {
                        if (i < mod)
                        {
                            mCardLvlSprs[i].spriteName = CardMgr.GetStarName(cardLvl);
                        }
                        else
                        {
                            mCardLvlSprs[i].spriteName = "icon_star0";
                        }
                    }
                }
            }
            else
            {
                isNoCard = true;
                /// 显示所需材料
                CommonMaterialData material = new CommonMaterialData();
                // Only the first material set is scanned, and its first item-type entry wins. If
                // none is found, the default material stays, and the count suffix appears only
                // when its materialNum is positive.
                if (cardInfo.Materails.Count > 0)
                {
                    var mArr = cardInfo.Materails[0];
                    for (int i = 0; i < mArr.Length; ++i)
                    {
                        if (mArr[i].materialType == eRewardType.REWARD_Type_Item)
                        {
                            material = mArr[i];
                            break;
                        }
                    }
                }

                string matStr = string.Empty;
                if (material.materialNum > 0)
                {
                    var bagNum = ItemManager.instance.GetItemNumInBag(material.itemIndex);
                    bool isEnough = bagNum >= material.materialNum;
                    // The bag count turns green when it covers the requirement and red otherwise,
                    // so 3 owned of 5 needed shows a red 3 over 5.
                    matStr = string.Format("({0}{1}[-]/{2})", isEnough ? "[00ff00]" : "[ff0000]", bagNum, material.materialNum);
                }
                detail = string.Format("{0}未啟動{1}", detail, matStr);
            }
            mCardDetailDes.text = detail;
        }
        else
        {
            isNoCard = true;
            mCardDetailDes.text = string.Empty;
        }

        for (int i = 0; i < mCardLvlSprs.Length; ++i)
        {
            mCardLvlSprs[i].gameObject.SetActive(!isNoCard);
        }

        if (info.nPrice > 0)
        {
            // A zero currency parameter in aryExtParam[1] is replaced by 4 before the currency
            // name is looked up.
            mCardSellDes.text = string.Format("出售可獲得 {0}x{1}", UIHelper.ParseCurrency2LabelName(info.aryExtParam[1] == 0 ? 4 : info.aryExtParam[1]), info.nPrice);
        }
        else
        {
            mCardSellDes.text = string.Empty;
        }
    }

    protected override void SetBtnLayout()
    {
        base.SetBtnLayout();
        var btnList = mBtnList;
        // The clip region is (center x, center y, width, height). Its default is (170, -125, 380,
        // 290), and when any button is shown it is cut to center -90 and height 210 to leave room
        // below.
        var panelRange = new Vector4(170f, 235f - 360, 380f, 580 - 290);
        if (mBtnGrid)
        {
            mBtnGrid.gameObject.SetActive(false);
        }

        if (btnList != null && btnList.Count > 0)
        {
            panelRange.y = -90;
            panelRange.w = 210;
        }

        mContentPanel.baseClipRegion = panelRange;
    }

    protected override IEnumerator AdjustView()
    {
        // Bumping the counter makes any earlier run of this coroutine leave its loop, since that
        // run's saved code no longer matches.
        mVerificationCode++;
        int verificationCode = mVerificationCode;

        mBtnGrid.gameObject.SetActive(true);
        UIHelper.InitItem(mBtnGrid.transform, mRightBtn, mBtnList.Count - 1, OnBtnCallBack);
        mBtnGrid.Reposition();
        TweenScale ts = mBtnGrid.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.enabled = true;

        // height is the total height of the extra buttons. With cellHeight 60 and three entries it
        // is 120, so at scale y = 1 the clip moves to center -30 with height 90, and at scale 0 it
        // stays at (-90, 210).
        int height = (int)mBtnGrid.cellHeight * (mBtnList.Count - 1);
        Vector4 clip = new Vector4(170f, -90f, 380f, 210f);
        while (mVerificationCode == verificationCode)
        {
            float y =  ts.transform.localScale.y;
            clip.y = -90 + height / 2 * y;
            clip.w = 210f - height * y;
            mContentPanel.baseClipRegion = clip;
            if (!ts.enabled)
                break;

                yield return null;
        }
    }
}
