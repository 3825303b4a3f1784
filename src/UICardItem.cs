/*
 * Renders one card slot: SetItem stores the card's static set data and the player's owned copy,
 * then draws the quality frame, name, stars, tip marker and shard counter, and requests the card
 * image. The two data properties are shared state for every later step, so SetItem must run before
 * SetSate, GetTipsState or LoadImg can draw anything. Messenger events redraw the slot after it is
 * set up: a finished image load reloads the texture, and a change in the card solder task group
 * recomputes the tip marker.
 */
using UnityEngine;
using Card;
using System.Collections.Generic;

public class UICardItem : MonoBehaviour
{
    public UISprite mCardQltBg;
    public UITexture mCardImg;
    public UISprite[] mStars;
    public UILabel mNameLabel;

    public GameObject mStateTips;
    public GameObject mStarParentObj;

    public UILabel mCardNumLabel;

    public CardInfoSetData CurCardSetData {get;set;}
    public PlayerCardData CurCardData { get; set; }


	// Use this for initialization
	void Awake()
    {
        // Subscriptions made here are removed in OnDestroy with the same handlers, so a destroyed
        // slot is no longer called back.
        Messenger.AddListener("Key_CardImgLoadOver", LoadImg);

        Messenger<int,int>.AddListener("Key_TaskValueChange", SolderTaskChange);
	}

    /// <summary>
    /// 析构函数
    /// </summary>
    void OnDestroy()
    {
        Messenger.RemoveListener("Key_CardImgLoadOver", LoadImg);

        Messenger<int, int>.RemoveListener("Key_TaskValueChange", SolderTaskChange);
    }

    void SolderTaskChange(int groupId, int taskId)
    {
        // Only the card solder task group matters here; the null checks are needed because
        // GetTipsState reads CurCardSetData without checking it.
        if (groupId == CardMgr.CardSolderTaskGroup && mStateTips != null && CurCardSetData != null)
        {
            mStateTips.SetActive(GetTipsState());
        }
    }

    void LoadImg()
    {
        // After Clear or ResetItem the set data is null, so a late image-load event draws nothing
        // into a slot that has been emptied.
        if (CurCardSetData != null)
        {
            CardMgr.Instance.LoadTexture(CurCardSetData.SImg, mCardImg);
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void Clear()
    {
        // Only the set data is cleared; CurCardData keeps its value until SetItem or ResetItem
        // replaces it.
        CurCardSetData = null;
    }

    /// <summary>
    /// 设置物品
    /// </summary>
    public void SetItem(CardInfoSetData setData, PlayerCardData cardData)
    {
        CurCardSetData = setData;
        CurCardData = cardData;

        mCardQltBg.spriteName = UIHelper.GetCardQltBg(setData.Qlt);
        mCardQltBg.MakePixelPerfect();
        mNameLabel.text = setData.Name;

        // A missing card or a negative level hides the stars and tints the image black.
        mStarParentObj.SetActive(cardData != null && cardData.Level >= 0);
        if (cardData == null || cardData.Level < 0)
        {
            mCardImg.color = Color.black;
        }
        else
        {
            mCardImg.color = Color.white;
            // The level modulo 5 picks how many stars get the level's sprite. For example, level 7
            // gives 2, so the first two stars are lit and the rest are grey. Level 10 gives 0, so
            // every star gets the level's sprite.
            int extNum = cardData.Level % 5;
            for (int i = 0; i < mStars.Length; i++)
            {
                if (extNum == 0)
                {
                    mStars[i].spriteName = CardMgr.GetStarName(cardData.Level);
                }
                else if (i < extNum)
                {
                    mStars[i].spriteName = CardMgr.GetStarName(cardData.Level);
                }
                else
                {
                    mStars[i].spriteName = "icon_star0";//灰色星星
                }
            }
        }

        SetSate();
        LoadImg();

        name = string.Format("card_{0}", setData.CardId);
    }

    /// <summary>
    /// 获取是否显示Tips信号，本将领领将领属性培养的时候，则需要组队中的武将情况
    /// </summary>
    protected virtual bool GetTipsState()
    {
        // Both checks always run; the marker shows if there is enough material or if any of the
        // listed solders can be activated. Solder ids that CardMgr cannot resolve are skipped.
        bool state = CardMgr.Instance.HasEnoughMaterail(CurCardSetData, CurCardData);

        List<int> idList = CurCardSetData.SolderIds;
        List<CardSolderData> solderList = new List<CardSolderData>();
        for (int i = 0; i < idList.Count; i++)
        {
            CardSolderData data = CardMgr.Instance.GetCardSolderData(idList[i]);
            if (data != null)
            {
                solderList.Add(data);
            }
        }

        bool state1 = CardMgr.Instance.SolderCanActive(solderList);


        if (state)
        {
            return true;
        }

        return state1;
    }

    /// <summary>
    /// 刷新状态值
    /// </summary>
    public void SetSate()
    {
        mStateTips.SetActive(GetTipsState());
        if (mCardNumLabel)
        {
            // The shard counter appears only when the player does not own the card.
            mCardNumLabel.gameObject.SetActive(CurCardData == null);
            if (CurCardData == null)
            {
                 // Only the first material group is read, and it must exist. The first item-type
                 // entry gives the needed count and the bag count. For example, 3 held and 10
                 // needed reads "3/10" with the 3 in red; with no item entry it reads "0/0" in
                 // green.
                 CommonMaterialData[] achieveRewards = CurCardSetData.Materails[0];
                 int needNum = 0;
                 int curNum = 0;
                 for (int i = 0; i < achieveRewards.Length; i++)
                 {
                     CommonMaterialData dataReward = achieveRewards[i];
                     if (dataReward.materialType == eRewardType.REWARD_Type_Item)
                     {
                         needNum = dataReward.materialNum;
                         curNum = ItemManager.instance.GetItemNumInBag(dataReward.itemIndex);
                         break;
                     }
                 }

                 mCardNumLabel.text = string.Format("{0}/{1}", curNum < needNum ? ItemManager.GetColorStr(curNum.ToString(), PropQuality.Red1, false) : ItemManager.GetColorStr(curNum.ToString(), PropQuality.Green, false), needNum);
            }
        }
    }

    /// <summary>
    /// 重置空间
    /// </summary>
    public virtual void ResetItem()
    {
        // Both data properties are cleared here, unlike Clear, and subclasses may override this.
        CurCardSetData = null;
        CurCardData = null;
    }
}
