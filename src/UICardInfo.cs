/*
 * Shows one card's detail panel: name, star row and head textures, then one of two panels chosen
 * by selectAttr. The attribute panel shows current and next-level attributes with upgrade
 * materials; the solder panel shows solder entries that need this card. Open stores the card
 * definition and the player's copy and redraws. Key_CardDataUpdate for the same card reopens the
 * panel, solder-group task changes redraw the solder list, and image loads redraw the head. The
 * upgrade click checks materials, sends the request and starts a star tween, and DoTweenOver
 * finishes it with the particle effect and final star sprites.
 */
using System;
using Card;
using System.Collections.Generic;
using UnityEngine;

public class UICardInfo : MonoBehaviour
{
    /// <summary>
    /// Most methods read this without a null check, so Open must run before them.
    /// </summary>
    public Card.CardInfoSetData CurCardSetData { get; private set; }

    public UITexture mHeadBg;
    public UITexture mHeadSpr;
    public UILabel mCardName;
    public UISprite[] mStars;
    public TweenScale[] mStarEffects;
    public CardMagicDisplayInfo mCurMagicInfo;
    public CardMagicDisplayInfo mNextMagicInfo;
    public UIScrollView mSolderView;
    public UIGrid mSolderGrid;
    public UIMainGeneralItem mSolderItem;
    public UIGrid mMaterialGrid;
    public UIPropItem mMaterialItem;
    public UIButton mOperateBtn;
    public GameObject mOperateBtnTips;

    public GameObject mIntroduceObj;
    public UILabel mIntroduceLabel;

    /// <summary>
    /// Null while the card is not yet activated; displays treat that as level 0, or as -1 for
    /// attributes.
    /// </summary>
    public PlayerCardData CurCardData { get; private set; }

    /// <summary>
    /// Materials for the next level. RefreshOperate rebuilds this list, and both the material
    /// callback and OnOperateClick read it.
    /// </summary>
    private List<CommonMaterialData> mMaterials;
    /// <summary>
    /// Created asynchronously by EffectCallBack, so it may still be null when a star tween runs.
    /// </summary>
    private GameObject mStarEffectObj;
    /// <summary>
    /// Ensures the particle sorting offset in SetEffect is added once, however many times the
    /// effect is rebound.
    /// </summary>
    private bool mStarEffectOrderApplied;

    public GameObject attTabTip;
    public GameObject solderTabTip;
    public GameObject mAttPanel;
    public GameObject mSolderPanel;
    private bool selectAttr = true;         //默认打开属性
    /// <summary>
    /// Sorted backing list for the solder grid; OnSolderCallBack indexes it by row.
    /// </summary>
    private List<CardSolderData> mSolderData = new List<CardSolderData>();

    private void Awake()
    {
        // The effect load is tied to the UICard window instance, and its result arrives in
        // EffectCallBack.
        UICard uiCard=UIManager.Instance.GetUIByName("UICard") as UICard;
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(uiCard, Global.getUIEffectPath("shenxing"), "shenxing", EffectCallBack, this);
    }

    #region MonoBehaviour
    void OnEnable()
    {
        // Added on enable and removed in OnDisable with the same handlers, so a hidden panel
        // ignores these messages.
        Messenger<int, int>.AddListener("Key_TaskValueChange", TaskChange);
        Messenger.AddListener("Key_CardImgLoadOver", RefreshHeadImg);
        Messenger<int>.AddListener("Key_CardDataUpdate", Refresh);
    }

    private void EffectCallBack(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        // A failed load leaves mStarEffectObj null, and star tweens then run without the particle
        // effect.
        if (obj == null)
        {
            return;
        }
        mStarEffectObj = UnityEngine.Object.Instantiate(obj) as GameObject;
        mStarEffectObj.transform.parent = this.transform;
        mStarEffectObj.transform.localScale = Vector3.one;
        // Stays hidden until SetEffect attaches it to a star and DoTweenOver shows it.
        mStarEffectObj.SetActive(false);
    }

    void OnDisable()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", TaskChange);
        Messenger.RemoveListener("Key_CardImgLoadOver", RefreshHeadImg);
        Messenger<int>.RemoveListener("Key_CardDataUpdate", Refresh);
    }

    #endregion

    private void TaskChange(int taskGroup, int taskid)
    {
        // Redraws the solder list even when the attribute tab is selected.
        if (taskGroup == CardMgr.CardSolderTaskGroup)
        {
            RefreshSolder();
        }
    }

    private void Refresh(int id)
    {
        // Updates for other cards are ignored; the same card is reopened with freshly fetched
        // data.
        if (id == CurCardSetData.CardId)
        {
            Open(CurCardSetData, Player.me.mCard.GetCardData(id));
        }
    }

    /// <summary>
    /// Stores the definition and the player's current data for that card id, redraws the head, then
    /// the panel chosen by selectAttr, and finally shows the object.
    /// </summary>
    public void Open(Card.CardInfoSetData setData, PlayerCardData carData)
    {
        CurCardSetData = setData;
        var newData = Player.me.mCard.GetCardData(setData.CardId);
        CurCardData = newData;
        RefreshHead();

        if (selectAttr)
        {
            if (CurCardData != null && newData != null && newData.Level > CurCardData.Level)
            {
                ShowTweenEffect(newData.Level);
            }
            RefreshAtt();
        }
        else
        {
            RefreshSolder();
        }

        gameObject.SetActive(true);
    }

    private void ShowRedTip()
    {
        // The attribute tab tip follows whether enough materials are held. The solder tab tip
        // follows CardMgr's verdict on the card's known solder entries, with unknown ids skipped.
        bool att = Singleton<CardMgr>.Instance.HasEnoughMaterail(CurCardSetData, CurCardData);
        attTabTip.SetActive(att);
        var solders = CurCardSetData.SolderIds;
        List<CardSolderData> solderDatas = new List<CardSolderData>();
        for (int i = 0; i < solders.Count; i++)
        {
            var solder = Singleton<CardMgr>.Instance.GetCardSolderData(solders[i]);
            if (solder != null)
            {
                solderDatas.Add(solder);
            }
        }
        bool canActive = Singleton<CardMgr>.Instance.SolderCanActive(solderDatas);
        solderTabTip.SetActive(canActive);
    }

    private void RefreshHead()
    {
        mCardName.text = CurCardSetData.Name;
        // Stars come in groups of five: level % 5 stars use the level's sprite and the rest are
        // blank, while an exact multiple of five lights every star. Level 7 lights two stars;
        // level 10 lights all of them.
        int cardLv = CurCardData == null ? 0 : CurCardData.Level;
        int modNum = cardLv % 5;

        bool soundPlayed = false;
        for (int idx = 0; idx < mStars.Length; ++idx)
        {
            // Plays the sound at most once per redraw, and only when a star about to be lit still
            // shows the blank sprite; level 0 never plays it.
            if (!soundPlayed && cardLv > 0 && mStars[idx].spriteName == "icon_star0" && (modNum == 0 || idx < modNum))
            {
                soundPlayed = true;
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4008);//升级播放今日已开启音效 
            }
            if (modNum == 0)
            {
                mStars[idx].spriteName = CardMgr.GetStarName(cardLv);
            }
            else if (idx < modNum)
            {
                mStars[idx].spriteName = CardMgr.GetStarName(cardLv);
            }
            else
            {
                mStars[idx].spriteName = "icon_star0";
            }
        }
        // Also called on its own when Key_CardImgLoadOver arrives.
        RefreshHeadImg();
    }

    private void RefreshHeadImg()
    {
        if (CurCardSetData != null)
        {
            Singleton<CardMgr>.Instance.LoadTexture(CurCardSetData.BImg, mHeadSpr);
            Singleton<CardMgr>.Instance.LoadTexture(UIHelper.GetCardTexBg(CurCardSetData.Qlt), mHeadBg);
        }
    }

    private void RefreshAtt()
    {
        // An unactivated card queries level -1 for the current display and 0 for the next.
        // DisplayAtt hides the values for any level without data, such as the one past the
        // maximum.
        int lv = CurCardData == null ? -1 : CurCardData.Level;
        var data = Singleton<CardMgr>.Instance.GetCardMagicData(CurCardSetData.CardId, lv);
        var nextData = Singleton<CardMgr>.Instance.GetCardMagicData(CurCardSetData.CardId, lv + 1);
        DisplayAtt(mCurMagicInfo, data);
        DisplayAtt(mNextMagicInfo, nextData);

        RefreshOperate();
        ShowRedTip();
    }

    public void ShowTweenEffect(int level)
    {
        // Plays only the tween for the star the new level lights: level 7 gives (7-1)%5 = 1, the
        // second star, and level 5 gives 4, the fifth. The star shrinks from four times its size
        // to normal while the particle effect moves onto it.
        for (int i = 0; i < mStarEffects.Length; ++i)
        {
            var tween = mStarEffects[i];
            int ms = (level - 1) % 5;      //防止出现5星以上的亮星    从装备借鉴过来的做法
            if (i == ms)
            {
                tween.ResetToBeginning();
                tween.from = new Vector3(4, 4, 1);
                tween.to = Vector3.one;
                tween.GetComponent<UISprite>().spriteName = CardMgr.GetStarName(level);
                tween.enabled = true;
                tween.gameObject.SetActive(true);
                SetEffect(mStars[i].transform);
            }
            else
            {
                tween.gameObject.SetActive(false);
            }
        }
    }

    private void SetEffect(Transform bindObj)
    {
        // Parents the effect under the given star at its origin, then hides it until DoTweenOver
        // shows it.
        if (mStarEffectObj != null)
        {
            mStarEffectObj.transform.parent = bindObj.transform;
            mStarEffectObj.transform.localPosition = Vector3.zero;
            for (int i = 0; !mStarEffectOrderApplied && i < mStarEffectObj.transform.childCount; i++)
            {
                ParticleSystem par = mStarEffectObj.transform.GetChild(i).GetComponent<ParticleSystem>();
                if (par)
                {
                    UICard uiCard = UIManager.Instance.GetUIByName("UICard") as UICard;
                    // Adds to the particle's existing sorting order the first time the effect is bound.
                    par.GetComponent<Renderer>().sortingOrder += uiCard.GetInfo().mUIDetailInfo.mStartOrder + 5;
                }
            }
            mStarEffectOrderApplied = true;
            // Particle sizes are reset each time the effect is rebound to a star.
            UIBase.resetUIParticleSize(mStarEffectObj.transform, 1f);
            mStarEffectObj.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the star effect and rebuilds the star row with RefreshHead's five-star rule, without
    /// the sound, then hides every tween star.
    /// </summary>
    public void DoTweenOver()
    {
        if (mStarEffectObj)
        {
            mStarEffectObj.SetActive(true);
        }

        int cardLv = CurCardData == null ? 0 : CurCardData.Level;
        int modNum = cardLv % 5;

        for (int idx = 0; idx < mStars.Length; ++idx)
        {
            if (modNum == 0)
            {
                mStars[idx].spriteName = CardMgr.GetStarName(cardLv);
            }
            else if (idx < modNum)
            {
                mStars[idx].spriteName = CardMgr.GetStarName(cardLv);
            }
            else
            {
                mStars[idx].spriteName = "icon_star0";
            }
        }

        for (int i = 0; i < mStarEffects.Length; ++i)
        {
            mStarEffects[i].gameObject.SetActive(false);
        }
    }

    private void DisplayAtt(CardMagicDisplayInfo displayInfo, Card.CardMagicData data)
    {
        // Each attribute description is split at its first space and rejoined with a tab so the
        // values line up, so every description must contain a space.
        bool hasData = data != null;
        displayInfo.battlePointLabel.gameObject.SetActive(hasData);
        displayInfo.magicLabel.gameObject.SetActive(hasData);
        displayInfo.noDisplayLabel.gameObject.SetActive(!hasData);

        if (hasData)
        {
            displayInfo.battlePointLabel.text = string.Format("戰鬥力加成: {0}", data.BattlePoint);

            string attText = string.Empty;
            // Lines are joined with newlines, with no separator before the first.
            for (int i = 0; i < data.MagicAtts.Length; ++i)
            {
                string attStr = NGUIText.StripSymbols(UIHelper.GetMagicDesc(data.MagicAtts[i], false));

                int blankIndex = attStr.IndexOf(' ');
                attStr = string.Format("{0}\t{1}", attStr.Substring(0, blankIndex), attStr.Substring(blankIndex));

                if (string.IsNullOrEmpty(attText))
                {
                    attText = attStr;
                }
                else
                {
                    attText = string.Format("{0}\n{1}", attText, attStr);
                }
            }
            displayInfo.magicLabel.text = string.Format("{0}", attText);
        }
    }

    private void RefreshSolder()
    {
        // Drops unknown ids and sorts the rest by ascending Rank, then sizes the grid to the list
        // and fills the rows through OnSolderCallBack.
        var solders = this.CurCardSetData.SolderIds;
        mSolderData.Clear();
        for (int i = 0; i < solders.Count; i++)
        {
            var solder = Singleton<CardMgr>.Instance.GetCardSolderData(solders[i]);
            if (solder != null)
            {
                mSolderData.Add(solder);
            }
        }
        //排序        
        mSolderData.Sort((x, y) =>
        {
            return x.Rank.CompareTo(y.Rank);
        });
        UIHelper.InitItem<UIMainGeneralItem>(mSolderGrid.transform, mSolderItem, mSolderData.Count, OnSolderCallBack);
        // The grid is laid out before the scroll view is reset.
        mSolderGrid.Reposition();
        mSolderView.ResetPosition();
        ShowRedTip();
    }

    /// <summary>
    /// Builds the requirement text from the names of needed cards that have definitions. When
    /// judgeActive is set, isActive turns false once any needed card is missing for the player or
    /// below NeedLevel. With judgeActive false, the text always uses the active color.
    /// </summary>
    public void SetSolderItem(UIMainGeneralItem item, CardSolderData data, bool judgeActive = true)
    {
        // desc
        item.mDes.text = ItemManager.GetColorStr(data.SolderName, data.SolderQlt, true);

        // ext
        string extStr = string.Empty;
        bool isActive = true;
        for (int j = 0; j < data.CardNeedIds.Length; ++j)
        {
            var cardData = Singleton<CardMgr>.Instance.GetCardSetData(data.CardNeedIds[j]);
            if (cardData != null)
            {
                if (string.IsNullOrEmpty(extStr))
                {
                    extStr = cardData.Name;
                }
                else
                {
                    extStr = string.Format("{0}，{1}", extStr, cardData.Name);
                }
            }
            if (judgeActive)
            {
                // Once false, it stays false, so later cards skip the player lookup.
                if (isActive)
                {
                    var cardCurData = Player.me.mCard.GetCardData(data.CardNeedIds[j]);
                    if (cardCurData == null || (cardCurData.Level < data.NeedLevel))
                    {
                        isActive = false;
                    }
                }
            }
        }
        if (!string.IsNullOrEmpty(extStr))
        {
            if (data.NeedLevel > 0)
            {
                // The star count is the level within its group of five, using 5 for exact
                // multiples. NeedLevel 7 shows the level-7 sprite name without "icon_" and x2;
                // NeedLevel 10 shows x5.
                int modNum = data.NeedLevel % 5;
                if (modNum == 0) modNum = 5;
                string starStr = string.Format("<{0}>x{1}", CardMgr.GetStarName(data.NeedLevel).Replace("icon_", ""), modNum);
                // Met requirements use the solder quality color, unmet ones white; [-] closes that
                // color.
                extStr = string.Format("{0}{1}均達到{2}[-]", isActive ? ItemManager.GetColorStr(data.SolderQlt, true) : "[ffffff]", extStr, starStr);
            }
            else
            {
                extStr = string.Format("{0}啟用英雄{1}[-]", isActive ? ItemManager.GetColorStr(data.SolderQlt, true) : "[ffffff]", extStr);
            }
        }
        item.mExtLabel.text = extStr;

        // The button's object name carries the solder id, which OnClickEvent splits on '_' to
        // choose an action.
        if (item.mExtObj != null)
        {
            item.mExtObj.SetActive(true);
            item.mExtSpr.gameObject.SetActive(false);
            if (Singleton<CardMgr>.Instance.CheckIsAllFinish(data))
            {
                //可开启
                item.mExtObj.GetComponent<UIMainGeneralItem>().mIcon.color = Color.white;
                var taskValue = Player.me.GetTaskValue(CardMgr.CardSolderTaskGroup, data.SolderId);
                // A positive task value in the solder group marks the entry as already activated,
                // so the mExtSpr marker replaces the button.
                bool hasActive = taskValue > 0;
                if (!hasActive)
                {
                    item.mExtObj.GetComponent<UIMainGeneralItem>().mDes.text = "啟動";
                    item.mExtObj.gameObject.name = "ActiveJB_" + data.SolderId;
                }
                else
                {
                    item.mExtObj.SetActive(false);
                    item.mExtSpr.gameObject.SetActive(true);
                }
            }
            else
            {
                //不可开启
                item.mExtObj.GetComponent<UIMainGeneralItem>().mIcon.color = UIHelper.GrayColor;
                item.mExtObj.GetComponent<UIMainGeneralItem>().mDes.text = "啟動";
                item.mExtObj.gameObject.name = "NoActiveJB_" + data.SolderId;
            }
        }

        // att
        UILabel attLb = null;
        // The att label is optional; without it, the attribute text is skipped.
        if (item.transform.Find("att") != null)
        {
            attLb = item.transform.Find("att").GetComponent<UILabel>();
        }
        if (attLb != null)
        {
            if (data != null)
            {
                string attText = string.Empty;
                for (int i = 0; i < data.MagicAtts.Length; ++i)
                {
                    string attStr = NGUIText.StripSymbols(UIHelper.GetMagicDesc(data.MagicAtts[i], false));

                    int blankIndex = attStr.IndexOf(' ');
                    // Here the value after the first space is colored green instead of
                    // tab-aligned.
                    attStr = string.Format("{0}[7AEA0C]{1}[-]", attStr.Substring(0, blankIndex), attStr.Substring(blankIndex));

                    if (string.IsNullOrEmpty(attText))
                    {
                        attText = attStr;
                    }
                    else
                    {
                        attText = string.Format("{0}\n{1}", attText, attStr);
                    }
                }
                attLb.text = attText;
            }
            else
            {
                attLb.text = string.Format("{0}", "無");
            }
        }

        UILabel fightPoint = null;
        if (item.transform.Find("bpLab") != null)
        {
            // A bpLab child without a UILabel only logs an error.
            fightPoint = item.transform.Find("bpLab").GetComponent<UILabel>();
            if (fightPoint != null)
            {
                fightPoint.bitmapFont = UIManager.Instance.mFightFont;
                fightPoint.text = Global.BattlePointChange(data.BattlePoint, 1);
            }
            else
            {
                Debug.LogError("check your UICard ui solderItem if has a label named bpLab");
            }

        }
    }

    /// <summary>
    /// Fills the row, then the itemgrid children: one per needed card, with the rest hidden. Each
    /// shown child gets the card's icon and a UISolderCardItem, added on first use, that holds the
    /// card definition and player data. mNumSpr is shown while the player lacks the card or it is
    /// below NeedLevel.
    /// </summary>
    private void OnSolderCallBack(UIMainGeneralItem item, int index)
    {
        var data = this.mSolderData[index];
        SetSolderItem(item, data);

        UIGrid mGrid = item.transform.Find("itemgrid").GetComponent<UIGrid>();
        if (mGrid != null)
        {
            var list = mGrid.GetChildList();
            for (int i = 0; i < list.Count; ++i)
            {
                if (i < data.CardNeedIds.Length)
                {
                    var cardData = Singleton<CardMgr>.Instance.GetCardSetData(data.CardNeedIds[i]);
                    var playerCardData = Player.me.mCard.GetCardData(data.CardNeedIds[i]);
                    UIPropItem prop = list[i].GetComponent<UIPropItem>();
                    prop.Init(cardData.m_index, 3, 0, null, 0);
                    UISolderCardItem solderItem = prop.GetComponent<UISolderCardItem>();
                    if (solderItem == null)
                    {
                        solderItem = prop.gameObject.AddComponent<UISolderCardItem>();
                    }
                    solderItem.CurCardSetData = cardData;
                    solderItem.CurCardData = playerCardData;
                    prop.mPropName.gameObject.SetActive(false);
                    prop.gameObject.SetActive(true);
                    if (playerCardData == null || (playerCardData.Level < data.NeedLevel))
                    {
                        prop.mNumSpr.gameObject.SetActive(true);
                    }
                    else
                    {
                        prop.mNumSpr.gameObject.SetActive(false);
                    }
                }
                else
                {
                    list[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void RefreshOperate()
    {
        // Duration is zeroed while isEnabled changes and restored afterwards, so the state switch
        // itself is not animated.
        mOperateBtn.duration = 0;
        // Enabled for an unactivated card or any level below MaxStar.
        mOperateBtn.isEnabled = CurCardData == null || CurCardData.Level < Singleton<CardMgr>.Instance.MaxStar;
        mOperateBtn.duration = 0.2f;

        UILabel label = mOperateBtn.GetComponentInChildren<UILabel>();
        label.text = CurCardData == null ? "啟 動" : "進 階";

        // Materails is indexed by target level: 0 for activation and Level + 1 for an upgrade, so
        // a level 3 card reads entry 4. Past the end, the material list is empty.
        int curLv = CurCardData == null ? 0 : CurCardData.Level + 1;
        if (curLv < CurCardSetData.Materails.Count)
        {
            mMaterials = new List<CommonMaterialData>(CurCardSetData.Materails[curLv]);
        }
        else
        {
            mMaterials = new List<CommonMaterialData>();
        }

        // Creates at most one grid item however many materials exist; its callback shows the first
        // material and the following one as an extra cost line.
        UIHelper.InitItem<UIPropItem>(mMaterialGrid.transform, mMaterialItem, mMaterials.Count > 0 ? 1 : 0, OnMaterialCallBack);
        mMaterialGrid.Reposition();

        mOperateBtnTips.SetActive(Singleton<CardMgr>.Instance.HasEnoughMaterail(CurCardSetData, CurCardData));
    }

    /// <summary>
    /// Item materials show held/needed counts, while other reward types show only the needed
    /// amount. When another material follows, its currency sprite and amount go into mUseNum.
    /// </summary>
    private void OnMaterialCallBack(UIPropItem item, int index)
    {
        CommonMaterialData data = mMaterials[index];
        item.Init(data, 1, 0, false);
        item.FastSetClickDefault(null);

        int totalNum = 0;
        if (data.materialType == eRewardType.REWARD_Type_Item)
        {
            totalNum = ItemManager.instance.GetItemNumInBag(item.mItem.index);
            item.mPropName.text = string.Format("{0}/{1}", UIHelper.NormalizeCountFor6(totalNum), data.materialNum);
        }
        else
        {
            totalNum = Player.me.GetNumOfRewardType(data.materialType);
            item.mPropName.text = UIHelper.NormalizeCountFor6(data.materialNum);
        }
        if (mMaterials.Count > index + 1)
        {
            item.mUseNum.text = string.Format("{0}{1}", UIHelper.GetMoneyLableSprite(mMaterials[index + 1].materialType), UIHelper.NormalizeCountFor6(mMaterials[index + 1].materialNum));
            item.mUseNum.gameObject.SetActive(true);
        }
    }

    public void Close()
    {
        // Only the player data is cleared; CurCardSetData keeps the last card.
        CurCardData = null;
        ClearStar();
        gameObject.SetActive(false);
    }

    public void OpenIntroduce()
    {
        mIntroduceObj.SetActive(true);
        mIntroduceLabel.text = this.CurCardSetData.Introduce;
    }

    public void CloseIntroduce()
    {
        mIntroduceObj.SetActive(false);
    }

    /// <summary>
    /// 点击型录进阶按钮
    /// </summary>
    public void OnOperateClick()
    {
        for (int i = 0; i < mMaterials.Count; ++i)
        {
            CommonMaterialData data = mMaterials[i];
            int num = 0;
            if (data.materialType == eRewardType.REWARD_Type_Item)
            {
                num = ItemManager.instance.GetItemNumInBag(data.itemIndex);
                if (num < data.materialNum)
                {
                    UIManager.Instance.ShowSearchItemTip(data.itemIndex);
                    return;
                }
            }
            else
            {
                num = Player.me.GetNumOfRewardType(data.materialType);
                if (num < data.materialNum)
                {
                    UIManager.Instance.ShowDirectExchange(UIHelper.RewardType2CurrencyType(data.materialType), data.materialNum - num);
                    return;
                }
            }
        }
        if (CurCardData == null)
        {
            Player.me.mCard.ApplyActivation(CurCardSetData.CardId);
        }
        else
        {
            if (CurCardData.Level < Singleton<CardMgr>.Instance.MaxStar)
            {
                Player.me.mCard.ApplyUpLevel(CurCardData.CardId, CurCardData.Level + 1);
                ShowTweenEffect(CurCardData.Level + 1);
            }
        }
    }

    /// <summary>
    /// 属性和战功tab按钮组点击监听
    /// </summary>
    /// <param name="mToggle"></param>
    public void tabBtnValueChange(UIToggle mToggle)
    {
        // Only the toggle being switched on acts. It swaps the panels, stores the choice in
        // selectAttr for later Open calls, redraws the new panel and hides star child effects.
        if (mToggle.value)
        {
            switch (mToggle.gameObject.name)
            {
                case "attBtn":
                    mAttPanel.SetActive(true);
                    mSolderPanel.SetActive(false);
                    selectAttr = true;
                    RefreshSelect(true);
                    break;
                case "solderBtn":
                    mAttPanel.SetActive(false);
                    mSolderPanel.SetActive(true);
                    selectAttr = false;
                    RefreshSelect(false);
                    break;
                default:
                    break;
            }
            ClearStar();
        }
    }

    /// <summary>
    /// 切换面板的时候清理星星
    /// </summary>
    private void ClearStar()
    {
        // Hides only the first child of each star, such as the effect object that SetEffect moves
        // there.
        for (int i = 0; i < mStars.Length; ++i)
        {
            if (mStars[i].transform.childCount > 0)
            {
                mStars[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void RefreshSelect(bool att)
    {
        if (att)
        {
            RefreshAtt();
        }
        else
        {
            RefreshSolder();
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Names follow the prefix_id form set in SetSolderItem. ActiveJB sends the solder id to
        // the server's CardCmd ApplyActivationBand call, NoActiveJB only shows a tip, and other
        // names are ignored.
        string[] strs = obj.name.Split('_');
        switch (strs[0])
        {
            case "ActiveJB":
                int id = int.Parse(strs[1]);
                Networking.RemoteProcedureCall.CallServerScript("CardCmd", new object[] { "ApplyActivationBand", id });
                break;
            case "NoActiveJB":
                UIManager.Instance.PushScreenTip("當前條件不足");
                break;
        }
    }
}
