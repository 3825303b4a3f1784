/*
 * Drives the VIP window: a scrolling row of level tabs plus two pages, a purchasable reward bundle
 * and a privilege description list. `OpenWindow` builds the tabs, subscribes to task-value changes
 * and loads the background; `CloseWindow` unsubscribes and releases loaded textures and the model.
 * `curSelectVip` holds the chosen level and `showVipReward` the active page, and `RefreshContent`
 * redraws whichever page is active. Purchase state comes from the task value at index vip+1 in
 * `VipManager.TASK_GROUPID`, where 0 means not bought and 1 means bought. The buy button is
 * renamed "GetReward_<vip>" so that `OnClickEvent` can parse the level, check VIP level and
 * currency, and call the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIVip : UIBase
{
    public UIToggle VipRewardToggle;
    public UIToggle VipInfoToggle;

    public GameObject mVipRewardPage;
    public GameObject mVipInfoPage;

    public UITexture mBg;
    UITextureContext bgTexContent;

    public UIGrid VipGrid;
    public UIMainGeneralItem mVipTemp;

    //--------vip奖励相关界面---------
    public UITexture leftModelTex;
    public UITexture leftPicTex;
    public UIWealLoadEffect1 mPicEffect;
    public UIAddModelWithEffect mModelArg;
    public UILabel leftModelDesc;

    public UITexture rightDescTex;

    public UILabel rightBtnLab;
    public UIPropItem[] mItemList;
    public UIGrid mItemGrid;
    UITextureContext textureContent;
    UITextureContext picTextureContent;

    public UIMainGeneralItem leftPrice;
    public UIMainGeneralItem rightPrice;

    //--------vip奖励相关界面结束---------

    //------vip特权相关界面---------
    public UISprite[] vipLvPic;
    public UIGrid vipInfoGrid;
    public UIMainGeneralItem mVipInfoTemp;
    //-------vip特权相关界面结束---------

    bool showVipReward = true;
    /// <summary>
    /// Holds one toggle per level in build order, so level N sits at index N-1.
    /// </summary>
    List<UIToggle> vipTabBtnList = new List<UIToggle>();
    int curSelectVip = -1;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        ShowVipLevelBtns();
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        bgTexContent = UIHelper.LoadTex("textures/vip/zx_bg02", "zx_bg02", mBg);
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Button names encode the action before '_' and an argument after it, e.g. "GetReward_3"
        // buys the VIP3 bundle; names without a matching prefix do nothing.
        string[] strings = obj.name.Split('_');
        switch (strings[0])
        {
            case "GotoRechargeBtn":
                {
                    UIManager.Instance.OpenPayUI(base.name);
                    break;
                }
            case "GetReward":
                {
                    int vip = int.Parse(strings[1]);
                    if (Player.me.vipLevel < vip)
                    {
                        UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU, "VIP等級不足,是否前往儲值介面");
                        return;
                    }

                    VipLevelInfo info = VipManager.Instance.GetVipInfoByVip(vip);
                    // Currency is checked only when a positive discount price is configured;
                    // missing info or a zero price goes straight to the server call.
                    if (info != null && info.mDiscountPrice > 0)
                    {
                        if (Player.me.GetMyECNum((eCurrencyType)info.mDiscountPriceType) < info.mDiscountPrice)
                        {
                            UIManager.Instance.ShowEcNumNotEnough((eCurrencyType)info.mDiscountPriceType, "");
                            return;
                        }
                    }

                    Networking.RemoteProcedureCall.CallServerScript("VipCmd", new object[] { "Buy", vip });
                    break;
                }
        }
    }

    void OnTaskValueChange(int taskGroup, int taskId)
    {
        // Only changes in the VIP task group matter; then the buy button and the current tab's
        // marker are redrawn.
        if (taskGroup != VipManager.TASK_GROUPID)
            return;
        ShowBtnState(curSelectVip);

        // Tabs are built starting at level 1, so the selected level maps to index level-1.
        UIMainGeneralItem button = vipTabBtnList[curSelectVip - 1].gameObject.GetComponent<UIMainGeneralItem>();

        int val = Player.me.GetTaskValue(VipManager.TASK_GROUPID, curSelectVip + 1);
        VipLevelInfo info = VipManager.Instance.GetVipInfoByVip(curSelectVip);
        bool checkPrice = true;
        if (info != null && info.mDiscountPrice > 0)
        {
            // Strict greater-than: a balance exactly equal to the price leaves the marker off,
            // while `OnClickEvent` still lets that purchase go through.
            checkPrice = Player.me.GetMyECNum((eCurrencyType)info.mDiscountPriceType) > info.mDiscountPrice;
        }
        button.mExtObj.SetActive(val == 0 && checkPrice);
    }

    void ShowVipLevelBtns()
    {
        // Old tabs are hidden and the list is cleared so that indices line up with the tabs
        // rebuilt below.
        VipGrid.ShowChildren(false);
        vipTabBtnList.Clear();
        int maxVipLevel = VipManager.Instance.GetMaxVipLevel();
        int curVipLevel = Player.me.curVipLevel;

        int maxGetIndex = 0;
        bool hasFlag = false;
        for (int i = 1; i <= maxVipLevel; ++i)
        {
            // The "vipTab_<level>" name is parsed back in `VipTabToggleChange`.
            var obj = VipGrid.AddChildFromTemplate(mVipTemp.gameObject, "vipTab_" + i, false);
            UIMainGeneralItem button = obj.GetComponent<UIMainGeneralItem>();
            
            button.mDes.text = "VIP" + i;

            vipTabBtnList.Add(obj.GetComponent<UIToggle>());

            // Levels above the player's current level never show the marker and never become the
            // focus target.
            if (i <= curVipLevel)
            {

                int val = Player.me.GetTaskValue(VipManager.TASK_GROUPID, i + 1);
                VipLevelInfo info = VipManager.Instance.GetVipInfoByVip(i);
                bool checkPrice = true;
                if (info != null && info.mDiscountPrice > 0)
                {
                    checkPrice = Player.me.GetMyECNum((eCurrencyType)info.mDiscountPriceType) > info.mDiscountPrice;
                }
                button.mExtObj.SetActive(val == 0 && Player.me.vipLevel >= i && checkPrice);

                // The loop runs upward, so this ends as the highest unbought level not above the
                // current one. For example, at current level 5 with levels 2 and 4 unbought, it
                // gives index 3 (the VIP4 tab).
                if (val == 0)
                {
                    hasFlag = true;
                    maxGetIndex = i - 1;
                }
            }
            else
            {
                button.mExtObj.SetActive(false);
            }
        }
        VipGrid.Reposition();

        if (curVipLevel > 0)
        {
            // When every reachable level is bought, focus moves to the next level, or to the last
            // tab at the cap. For example, at level 5 of 12 this gives index 5 (VIP6); at level 12
            // it gives index 11.
            if (!hasFlag)
            {
                if (curVipLevel >= VipManager.Instance.GetMaxVipLevel())
                {
                    maxGetIndex = curVipLevel - 1;
                }
                else
                {
                    maxGetIndex = curVipLevel;
                }
            }
            // Scrolls the tab row by the offset needed to bring the focus tab inside the panel's
            // clip area.
            UIScrollView sv = VipGrid.transform.parent.GetComponent<UIScrollView>();
            UIPanel panel = VipGrid.transform.parent.GetComponent<UIPanel>();
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(panel.cachedTransform, vipTabBtnList[maxGetIndex].transform);
            Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
            sv.MoveRelative(constraint);
        }

        // At current level 0 the index stays 0, so VIP1 is selected without scrolling.
        vipTabBtnList[maxGetIndex].value = true;
    }

    void ShowVipInfoByVip(int vip)
    {
        VipLevelInfo info = VipManager.Instance.GetVipInfoByVip(vip);

        // Levels are drawn as digit sprites: one centred digit below 10, otherwise two. For
        // example, 12 uses sprites "1" at x=-17 and "2" at x=17.
        if (vip < 10)
        {
            vipLvPic[0].spriteName = vip + "";
            vipLvPic[0].transform.localPosition = Vector3.zero;
            vipLvPic[1].gameObject.SetActive(false);
        }
        else
        {
            vipLvPic[0].spriteName = (vip / 10) + "";
            vipLvPic[0].transform.localPosition = new Vector3(-17, 0, 0);
            vipLvPic[1].spriteName = (vip % 10) + "";
            vipLvPic[1].transform.localPosition = new Vector3(17, 0, 0);
            vipLvPic[1].gameObject.SetActive(true);
        }

        List<string> vipInfoDescs = VipManager.Instance.GetVipDescribes(vip);
        // Rows are hidden and recreated from the template, one per description line, named by
        // index.
        vipInfoGrid.ShowChildren(false);
        if (vipInfoDescs != null)
        {
            for (int i = 0; i < vipInfoDescs.Count; ++i)
            {
	            var obj = vipInfoGrid.AddChildFromTemplate(mVipInfoTemp.gameObject, i.ToString(), false);
	            UIMainGeneralItem button =  obj.GetComponent<UIMainGeneralItem>();
	            button.mDes.text = vipInfoDescs[i];
	            obj.SetActive(true);
            }
            vipInfoGrid.Reposition();
        }
        else
        {
            Debug.LogError("check your VipDescribes config!" + vip);
        }

    }

    void  ShowVipRewardByVipLv(int vip)
    {
        VipLevelInfo info = VipManager.Instance.GetVipInfoByVip(vip);
        leftModelDesc.text = string.Format("將軍VIP{0}級獎勵", vip);
        if (info.nShowType == OpenSystemManager.eShowType.Model)
        {
            ShowModel(info);
        }
        else
        {
            ShowPicTex(info);
        }
        
        // The previous description texture is released before the new load, so only one is held at
        // a time.
        if(textureContent!=null)
            textureContent.Release();
        textureContent = UIHelper.LoadTex("textures/vip/" + info.mVipUIDescIcon.ToLower(), info.mVipUIDescIcon.ToLower(), rightDescTex, true);
        
        //set reward
        List<CommonMaterialData> rewardList = info.RewardList;
        // Fills slots up to the smaller of the reward count and the slot count; rewards beyond the
        // slots are not shown.
        for (int j = 0; j < rewardList.Count && j < mItemList.Length; ++j)
        {
            mItemList[j].Init(rewardList[j], (uint)UIPropItem.ePropListType.NORMAL, 0, false);
            mItemList[j].FastSetClickDefault();
            mItemList[j].gameObject.SetActive(true);
        }
        // Hides the unused slots; when there are as many or more rewards than slots, this loop
        // does nothing.
        for (int j = rewardList.Count; j < mItemList.Length; ++j)
        {
            mItemList[j].gameObject.SetActive(false);
        }
        mItemGrid.Reposition();
        // The original price is shown only when it differs from the discounted one; otherwise its
        // whole group is hidden.
        if (info.mDiscountPrice != info.mCurPrice)
        {
            leftPrice.transform.parent.gameObject.SetActive(true);
            leftPrice.mDes.text = info.mCurPrice.ToString();
            leftPrice.mIcon.spriteName = UIHelper.GetEC_IconName((eCurrencyType)info.mCurPriceType);
        }
        else
        {
            leftPrice.transform.parent.gameObject.SetActive(false);
        }
        rightPrice.mDes.text = info.mDiscountPrice.ToString();
        rightPrice.mIcon.spriteName = UIHelper.GetEC_IconName((eCurrencyType)info.mDiscountPriceType);

        ShowBtnState(vip);
    }

    void ShowBtnState(int vip)
    {
        // 0 and any value other than 1 are shown as buyable. On 1 the button is renamed
        // "NoReward_", which matches no case in `OnClickEvent`, so clicking it does nothing.
        int val = Player.me.GetTaskValue(VipManager.TASK_GROUPID, vip + 1);
        if (val == 0)
        {
            rightBtnLab.text = "購買";
            rightBtnLab.color = Color.white;
            rightBtnLab.transform.parent.name = "GetReward_" + vip;
            rightBtnLab.transform.parent.GetComponent<UIMainGeneralItem>().mIcon.color = Color.white;
        }
        else if (val == 1)
        {
            rightBtnLab.text = "已購買";
            rightBtnLab.transform.parent.name = "NoReward_" + vip;
            rightBtnLab.transform.parent.GetComponent<UIMainGeneralItem>().mIcon.color = UIHelper.GrayColor;
        }
        else
        {
            rightBtnLab.text = "購買";
            rightBtnLab.color = Color.white;
            rightBtnLab.transform.parent.name = "GetReward_" + vip;
            rightBtnLab.transform.parent.GetComponent<UIMainGeneralItem>().mIcon.color = Color.white;
        }
    }

    void ShowPicTex(VipLevelInfo info)
    {
        leftModelTex.gameObject.SetActive(false);

        // Releases the old picture and clears its texture before a new one is loaded or the
        // picture area is left empty.
        if (picTextureContent != null)
        {
            picTextureContent.Release();
            leftPicTex.mainTexture = null;
        }
        mPicEffect.ResetEffect();

        if (!string.IsNullOrEmpty(info.abName))
        {
            leftPicTex.gameObject.SetActive(true);

            picTextureContent = UIHelper.LoadTex(info.abName, info.resName, leftPicTex, true);
            leftPicTex.transform.localScale = Vector3.one * info.picScale;
            leftPicTex.transform.position = info.picOffset;
            // The tween moves the picture between its configured offset and 10 units above it.
            TweenPosition tween = leftPicTex.GetComponent<TweenPosition>();
            tween.from = info.picOffset;
            tween.to = info.picOffset + new Vector3(0, 10.0f, 0);
            leftPicTex.MakePixelPerfect();
        }
        if (!string.IsNullOrEmpty(info.effectAbName))
        {
            // The effect sorts 5 above the enclosing panel, or at 100 when no panel is found.
            int effectLayer = 100;
            UIPanel mpanel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (mpanel != null)
            {
                effectLayer = mpanel.sortingOrder + 5;
            }
            mPicEffect.InitEffect(info.effectAbName, info.effectResName, 1.0f, info.bindOffset,false,effectLayer,Layers.NGUI);
        }
    }

    void ShowModel(VipLevelInfo info)
    {
        // With no model names configured, any loaded model is released and nothing else changes on
        // the left side.
        if (string.IsNullOrEmpty(info.abName) || string.IsNullOrEmpty(info.resName))
        {
            mModelArg.ReleaseModelAndEffect();
            return;
        }

        leftModelTex.gameObject.SetActive(true);
        leftPicTex.gameObject.SetActive(false);

        UIAddModelWithEffect.ModelWithEffectData data = new UIAddModelWithEffect.ModelWithEffectData();
        data.ModelAbName = UIHelper.GetNameByJob(info.abName);
        data.ModelResName = UIHelper.GetNameByJob(info.resName);
        data.EffectAbName = info.effectAbName;
        data.EffectResName = info.effectResName;
        data.EffectBindObj = info.bindObjName;
        data.EffectBindOffset = info.bindOffset;
        data.Pos = UIAddModelWithEffect.eModelDisplayPos.VipUI;
        data.ModelTex = leftModelTex;
        data.PlayAnimTrigger = "UIShow";
        mModelArg.LoadModelAndEffect(data);

        // If the avatar's animator is already available after loading, the "UIShow" trigger is
        // fired on it directly.
        if (mModelArg.CurModelArgs != null
            && mModelArg.CurModelArgs.avatarMesh != null
            && mModelArg.CurModelArgs.avatarMesh.GetAnimator() != null)
        {
            mModelArg.CurModelArgs.avatarMesh.GetAnimator().SetTrigger("UIShow");
        }
    }

    void ShowRewardPage()
    {
        showVipReward = true;
        mVipRewardPage.SetActive(true);
        mVipInfoPage.SetActive(false);
    }

    void ShowInfoPage()
    {
        showVipReward = false;
        mVipRewardPage.SetActive(false);
        mVipInfoPage.SetActive(true);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Removes the listener added in `OpenWindow`; `Release` then frees the model and all three
        // texture handles.
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
        Release();
    }

    void Release()
    {
        mModelArg.ReleaseModelAndEffect();
        if(textureContent != null)
            textureContent.Release();
        if (bgTexContent != null)
            bgTexContent.Release();
        if (picTextureContent != null)
            picTextureContent.Release();
    }

    public void TabToggleChange(UIToggle mToggle)
    {
        if (mToggle.value)
        {
            // The page is chosen by comparing toggle names, so any toggle other than the reward
            // one opens the info page.
            if (mToggle.name.Equals(VipRewardToggle.name))
            {
                ShowRewardPage();
            }
            else
            {
                ShowInfoPage();
            }

            // `curSelectVip` starts at -1, so the content is redrawn only once a level tab has
            // been chosen.
            if (curSelectVip > 0)
            {
                RefreshContent();
            }
        }
    }

    public void VipTabToggleChange(UIToggle mToggle)
    {
        if (mToggle.value)
        {
            string[] strings = mToggle.name.Split('_');
            // Reads the level from the "vipTab_<level>" name given in `ShowVipLevelBtns`.
            int selectVip = int.Parse(strings[1]);
            curSelectVip = selectVip;
            RefreshContent();

            int index = vipTabBtnList.FindIndex(x => { return x == mToggle; });
            if (index >= 0)
            {
                // Neighbours are clamped to the list ends, e.g. index 0 gives previous 0 and next
                // 1. Dragging both into the panel keeps the tabs on either side of the selection
                // visible.
                int preIndex = index - 1;
                preIndex = preIndex >= 0 ? preIndex : 0;

                int nextIndex = index + 1;
                nextIndex = nextIndex >= vipTabBtnList.Count ? vipTabBtnList.Count - 1 : nextIndex;

                var nscroll = VipGrid.GetComponentInParent<UIPanel>();
                nscroll.DragTargetToPanel(vipTabBtnList[preIndex].transform, 13f);
                nscroll.DragTargetToPanel(vipTabBtnList[nextIndex].transform, 13f);
            }
        }
    }

    /// <summary>
    /// Redraws the active page for `curSelectVip`, rendering either the reward bundle or the
    /// description list.
    /// </summary>
    void RefreshContent()
    {
        if (showVipReward)
        {
            ShowVipRewardByVipLv(curSelectVip);
        }
        else
        {
            ShowVipInfoByVip(curSelectVip);
        }
    }
}
