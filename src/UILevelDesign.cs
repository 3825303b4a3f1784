/*
 * Drives the level-design window: a tab per unlocked section, a scrolling list of that section's
 * stages, and a detail panel for one stage with rewards, recommended level and best score.
 * OnEnable picks the starting section and stage and builds the tabs; a tab click calls
 * InitSection, which sizes the scroll view, and OnUpdateItem fills each visible row. A row click
 * arrives as an MSG_SelectItem broadcast and opens the detail panel through SelctContactItem.
 * mnSectionid and mnID hold the current selection that the button handlers read, and opening or
 * closing the window toggles a camera depth-of-field effect and hides or restores the other UI.
 */
using Engine;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections.Generic;

public class UILevelDesign : UIBase
{
    const string ABNAME = "textures/loading/{0}";
    public UIBaseWindow mBaseWindow;

    public GameObject mUIBG;
    public GameObject mUISection;
    public GameObject mUISelctContactItem;
    public GameObject mGrid;
    public GameObject mAwardGrid;
    public ScrollViewExtension scrollViewEx;
    public UIScrollView m_labelSV;

    public UISprite m_ZuoSprite;
    public UISprite m_YouSprite;

    public UILabel ItemName;
    public UILabel ItemTJLevel;
    public UILabel ItemCaption;
    public UILabel ItemExp;
    public UILabel ItemMoney;
    public UISprite mMoneySp;
    public UIGrid mItemGrid; 
    public UIBase mUIBase;
    public UISprite mNpcSp;

    public UILabel ItemName1;
    public UILabel ItemText;
    public UITexture Texture;

    public UILabel FinalPointText;
    public GameObject UiTips;
    public GameObject[] boxActive;
    public UILabel RankNum;
    public GameObject UiBossTips;

    /// <summary>
    /// Current section and stage, both 1-based; OnEnable overwrites them with the fitting pair
    /// before the tabs are built.
    /// </summary>
    private int mnSectionid = 1;
    private int mnID = 1;

    /// <summary>
    /// Dispatches on the part of the clicked object's name before the first underscore, and later
    /// parts carry arguments: "item_3" selects section 3 and "TempItem_a_b_c_d" supplies four item
    /// index fields.
    /// </summary>
    public override void OnClickEvent(UnityEngine.GameObject go)
    {
        string[] parts = go.name.Split('_');
        switch (parts[0])
        {
            case "closeBtn":
                {
                    // Close steps back from the stage detail to the stage list first, and only
                    // closes the window from the list.
                    if (mUISelctContactItem.activeSelf)
                    {
                        mUISelctContactItem.SetActive(false);
                        mUISection.SetActive(true);
                    }
                    else
                    {
                        Close();
                    }
                }
                break;
            case "btnxunlu":
                {
                    // Without data for the current stage nothing happens and the window stays
                    // open.
                    LevelDesignData data = LevelDesignDataMgr.Get(mnSectionid, mnID);
                    if(data == null)
                    {
                        return;
                    }

                    NpcPosLink.OnClick(data.szSignUpPos);
                    Close();
                }
                break;
            case "btnzudui":
                {
                    // The team panel takes a 0-based stage index, hence mnID - 1.
                    Close();
                  UIManager.Instance.TrackUITeam((int)ETEAM_TOP.ETEAMTOP_LEVELDESIGN, mnID - 1);
                }
                break;
            case "item":
                {
                    UIToggle toggle = go.GetComponent<UIToggle>();
                    // Toggle clicks also arrive for the tab being switched off; only the tab
                    // turning on reinitialises the list.
                    if (!toggle.value)
                    {
                        return;
                    }
                    int id = int.Parse(parts[1]);

                    InitSection(id);
                }
                break;
            case "btnInfo":
                {
                    SelctContactItem(mnID);
                }
                break;
            case "TempItem":
                {
                   Item item = ItemSetting.CreateItem( new ItemIndex(){nGenre = int.Parse(parts[1]) ,nDetailType = int.Parse(parts[2]), nParticular = int.Parse(parts[3]), nLevel = int.Parse(parts[4])});
                   if(item == null)
                        return;
                    UIManager.Instance.ShowTips(item);
                }
                break;
            case "aitem":
                {
                }
                break;
            case "itemInfoTips":
                {
                    UiTips.SetActive(false);
                    UiBossTips.SetActive(false);
                }
                break;
            case "btnTips":
                {
                    // The tips panel reads the selection at open time, so it reflects whichever
                    // stage mnID currently holds.
                    UiTips.GetComponent<UILDTips>().Init(mnSectionid, mnID);
                    UiTips.SetActive(true);
                }
                break;
            case "wen":
                {
                    UiBossTips.GetComponent<UIBossNumTips>().Init(mnSectionid);
                    UiBossTips.SetActive(true);
                }
                break;

            case "btnrank":
                {
                    UIManager.Instance.OpenUI("UIRank", new UIRankData(5), "");
                }
                break;
            // Clicking this overlay hides both tips and returns from the detail to the stage list
            // in one step.
            case "itemInfoTips1":
                {
                    UiTips.SetActive(false);
                    UiBossTips.SetActive(false);
                    mUISelctContactItem.SetActive(false);
                    mUISection.SetActive(true);
                }
                break;
        }
    }
    /// <summary>
    /// Consumption counts at which award boxes 1, 2 and 3 become claimable, indexed by the box
    /// number from the child's name minus one.
    /// </summary>
    public readonly int[] AWARDKILLCOUNT = new int[]{5,10,15}; 
    public readonly string[] AWARDGIVEDSPRITE = new string[] { "zfb_10", "zfb_10", "zfb_10" };
    public readonly string[] AWARDNOMALSPRITE = new string[] { "zfb_20", "zfb_21", "zfb_22" };
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        // Depth of field is added to the local camera on the first open and only re-enabled on
        // later opens, so repeated opens reuse the same component.
        CameraController cc = PlayerView.GetLocal().GetCamController();
        if (cc != null)
        {
            Camera cameraEngine = PlayerView.GetLocal().GetCamController().GetCam();

            UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated depthField =
                cameraEngine.gameObject.GetComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>();

            if (depthField == null)
            {
                depthField = cameraEngine.gameObject.AddComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>();
            }
            depthField.enabled = true;
        }
        base.OpenWindow(font, info);

        UIManager.Instance.HideAllUI(true);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        CameraController cc = PlayerView.GetLocal().GetCamController();

        UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated depthField = cc != null ?
            cc.GetCam().gameObject.GetComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>() : null;

        if (depthField != null)
        {
            depthField.enabled = false;
        }
        // Restores the UI hidden by HideAllUI(true) in OpenWindow.
        UIManager.Instance.HideAllUI(false);
        // Resetting the counter lets the next open play the entry tween on its first rows again.
        nTWOpenUI = 0;
    }

    /// <summary>
    /// Shows the left arrow once the panel's clip offset passes 280 along x. Shows the right arrow
    /// when a spring is heading to x = -37, or when the clip offset is still more than 80 short of
    /// the spring's negated target.
    /// </summary>
    private  void MomentumMove()
    {
        if (m_labelSV.gameObject.GetComponent<UIPanel>().clipOffset.x > 280)
        {
            m_ZuoSprite.gameObject.SetActive(true);
        }
        else
        {
            m_ZuoSprite.gameObject.SetActive(false);
        }

        if (m_labelSV.gameObject.GetComponent<SpringPanel>() != null && m_labelSV.gameObject.GetComponent<SpringPanel>().target.x == -37)
        {
            m_YouSprite.gameObject.SetActive(true);
        }
        else if (m_labelSV.gameObject.GetComponent<SpringPanel>() != null && m_labelSV.gameObject.GetComponent<UIPanel>().clipOffset.x < -m_labelSV.gameObject.GetComponent<SpringPanel>().target.x - 80)
        {
            m_YouSprite.gameObject.SetActive(true);
        }
        else
        {
            m_YouSprite.gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Pairs with the subscriptions in OnEnable, so a hidden window stops receiving row
        // selections and task changes.
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelctContactItem;
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnAwardStatusSync);

    }

    private void OnEnable()
    {
        mAwardGrid.SetActive(false);
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelctContactItem;
        scrollViewEx.onUpdateItem = OnUpdateItem;
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnAwardStatusSync);
        mBaseWindow.mFuncGrid.gameObject.SetActive(false);

        RankNum.text = WeekDailyMission.Instance.GetPlayerAllRankPoint().ToString();
        
        // Fills mnSectionid and mnID by reference; the tab loop below depends on the section it
        // returns.
        LevelDesignDataMgr.GetLevelDesignFitSection(ref mnSectionid, ref mnID);
        int nCount = LevelDesignDataMgr.LevelDesignDataLen();

        for (int i = 0; i < mGrid.transform.childCount; ++i)
        {
            mGrid.transform.GetChild(i).GetChild(0).GetComponent<UILabel>().text = LevelDesignDataMgr.LevelDesignSectionName(i + 1);
            // Only sections up to the fitting one and within the data length get a visible tab.
            // With 5 sections and a fitting section of 3, tabs 1 to 3 show and tabs 4 and 5 stay
            // hidden.
            if (i < nCount && i < mnSectionid)
            {
                mGrid.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                mGrid.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        // Turning the fitting tab on selects it, which requires mnSectionid to lie between 1 and
        // the tab count.
        mGrid.transform.GetChild(mnSectionid -1).GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Looks for a nearby dialogue NPC whose tempID matches ID and takes the first match. It then
    /// stops the player, turns the NPC toward the player's position and opens its dialogue; with no
    /// list or no match nothing happens.
    /// </summary>
    private void AutoGoPos(int ID)
    {
        Vector3 position = PlayerView.GetLocal().GetActor().transform.position;
        List<Npc> nearNpcs = NpcSet.instance.GetNearNpcs(position, 5F, 20, NpcKind.Dialoger);
        if(nearNpcs == null)
        {
            return;
        }
        Npc ret = null;
        for (int i = 0; i < nearNpcs.Count; ++i)
        {
            if (nearNpcs[i].tempID == ID)
            {
                ret = nearNpcs[i];
                break;
            }
        }

        if (ret != null)
        {
            Actor.MainPlayerStopImmediate();
            Player.me.lastDialogNpc = ret;
            Player.me.lastDialogNpc.FaceTo(position);
            Player.me.DialogNpc(ret.id);
        }
    }

    private void InitSection(int id)
    {
        mnSectionid = id;

        mUISection.SetActive(true);
        mUISelctContactItem.SetActive(false);
        
        int nlen = LevelDesignDataMgr.LevelDesignGKNum(mnSectionid);
        // The scroll view is sized to the section's stage count, and its rows are then filled
        // through OnUpdateItem.
        scrollViewEx.Init(nlen, true);
    }

   private int nTWOpenUI = 0;

    private void OnUpdateItem(GameObject arg, int index)
    {
        UILevelDesignContactItem item = arg.GetComponent<UILevelDesignContactItem>();
        if (item != null)
        {
            // Rows are 0-based while stage data and progress queries are 1-based.
            LevelDesignData data = LevelDesignDataMgr.Get(mnSectionid, index + 1);
            if(data != null)
            {
                bool IsEnd = WeekDailyMission.Instance.IsAlreadyPlay(mnSectionid, index + 1);
                bool bCanPlay = WeekDailyMission.Instance.CanPlay(mnSectionid, index + 1);
                item.UpdateContent(data, index + 1, IsEnd, bCanPlay);
                // Only the first four filled rows (counter 0 to 3) play the scale tween. The
                // counter grows only when stage data exists, and CloseWindow resets it.
                if (nTWOpenUI <= 3)
                {
                    item.transform.GetComponent<TweenScale>().Play();
                }
                ++nTWOpenUI;
            }
        }
    }

    /// <summary>
    /// Each award box child carries its 1-based box number after an underscore. For example, box 2
    /// with 12 consumptions and no award given shows its effect and highlight child (index 3),
    /// since 12 ≥ 10. Once the award is given, its boxActive entry shows instead.
    /// </summary>
    private void OnUpdateBoxAwardStatus()
    {
        for (int i = mAwardGrid.transform.childCount, n = 0; n < i; n++)
        {
            Transform childObj = mAwardGrid.transform.GetChild(n);
            string[] arStr = childObj.name.Split('_');
            int nNum=int.Parse(arStr[1]);
            UIButton btn = childObj.GetComponent<UIButton>();
            GameObject withUImage = childObj.GetChild(3).gameObject;
            ParticleSystem eff = childObj.GetComponentInChildren<ParticleSystem>(true);
            if (btn != null)
            {
                if (WeekDailyMission.Instance.GetPlayerConsumeTimes() >= AWARDKILLCOUNT[nNum - 1] && !WeekDailyMission.Instance.CheckGivedBoxAward(nNum))
                {
                    eff.gameObject.SetActive(true);
                    withUImage.SetActive(true);
                }
                else
                {
                    eff.gameObject.SetActive(false);
                    withUImage.SetActive(false);
                } 
                if (WeekDailyMission.Instance.CheckGivedBoxAward(nNum))
                {
                    // boxActive follows child position n, while the thresholds and sprites follow
                    // the number in the child's name.
                    boxActive[n].SetActive(true);
                }
                    
                else
                {
                    btn.normalSprite = AWARDNOMALSPRITE[nNum - 1];
                    boxActive[n].SetActive(false);
                    
                }
            }
        }
    }

    private void OnAwardStatusSync(int nGroupId, int nTaskId)
    {
        int tmpGroupId = nGroupId;
        int nID = WeekDailyMission.Instance.TASK_GROUP;
    }

    void OnSelctContactItem(MSG_SelectItem param)
    {
        // Only selections sent by stage rows are handled. mnID is updated before the detail is
        // built, so later buttons act on this stage.
        UILevelDesignContactItem item_cs = param.sender as UILevelDesignContactItem;
        if (item_cs != null)
        {
            mnID = item_cs.mid;
            SelctContactItem(mnID);
        }
    }

    /// <summary>
    /// Builds the detail panel for stage id of the current section without changing mnID; an
    /// unknown stage leaves the current view as it was.
    /// </summary>
    void SelctContactItem(int id)
    {
        LevelDesignData contactData = LevelDesignDataMgr.Get(mnSectionid, id);
        if (contactData == null)
        {
            return;
        }
        UiTips.SetActive(false);
        UiBossTips.SetActive(false);
        mUISection.SetActive(false);
        mUISelctContactItem.SetActive(true);
        ItemName.text = contactData.szTitle;
        ItemTJLevel.text = contactData.TJLevel.ToString();
        SetTJLevelColor(contactData.TJLevel);
        ItemCaption.text = contactData.szCaption;

        ItemName1.text = contactData.szTitle;
        ItemText.text = contactData.szChatText;

        // szAward is underscore-separated: field 0 is "x,exp", field 1 is "currency type,amount",
        // and each later field is "genre,detail,particular,level". For "0,500_3,200_1,2,3,4" the
        // panel shows 500 experience, 200 of currency type 3 and one item 1/2/3/4.
        string[] szAward = contactData.szAward.Split('_');
        string[] szExp = szAward[0].Split(',');
        string[] szMonsters = szAward[1].Split(',');
        ItemExp.text = szExp[1];
        eRewardType eType = (eRewardType)(int.Parse(szMonsters[0]));
        UIHelper.SetMoneySprite(mMoneySp, eType);
        ItemMoney.text = szMonsters[1];

        int nPoint = WeekDailyMission.Instance.GetAllFinalPoint(mnSectionid, id);

        if (nPoint == 0)
        {
            FinalPointText.text = "暫未通關";
        }
        else
        {
            FinalPointText.text = nPoint.ToString();
        }

        string strName = contactData.szBgSp;

        var resMgr = ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance();
        // The NPC picture loads asynchronously and is applied in OnNpcIconLoad.
        resMgr.Load(Global.GetNpcIconPath(strName), strName, OnNpcIconLoad, null, false);

        // All reward slots are hidden first, so slots beyond this stage's item count stay hidden.
        for (int i = 0; i < mItemGrid.transform.childCount; ++i)
        {
            mItemGrid.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < szAward.Length - 2; ++i)
        {
            UIPropItem propItem;
            // A new prop item is requested only when the grid yields no child at i; otherwise the
            // existing slot is reused.
            if (mItemGrid.GetChild(i) == null)
            {
                propItem = UIPropItemMgr.Instance.GetPropItem(mUIBase, mItemGrid.transform,
                 Vector3.zero, "", "NGUI", true);

            }
            else
            {
                propItem = mItemGrid.GetChild(i).GetComponent<UIPropItem>();
            }
            propItem.gameObject.SetActive(true);
            ItemIndex itIndex = new ItemIndex();
            string[] szItemInfo = szAward[i + 2].Split(',');
            itIndex.nGenre = int.Parse(szItemInfo[0]);
            itIndex.nDetailType = int.Parse(szItemInfo[1]);
            itIndex.nParticular = int.Parse(szItemInfo[2]);
            itIndex.nLevel = int.Parse(szItemInfo[3]);

            Item item = ItemSetting.CreateItem(itIndex);
            if (item != null)
            {
                // Each reward is shown with a count of 1.
                item.count = 1;
                propItem.Init(item);
                propItem.FastSetClickDefault();
            }
        }
        mItemGrid.Reposition();
    }

    /// <summary>
    /// Colours the recommended level by its distance from the player's level: 3 or more above is
    /// red, 0 to 2 above is yellow, 3 or more below is grey, and 1 or 2 below is green. For a
    /// recommended level of 40 and a player at 36 the difference is 4, so the label is red.
    /// </summary>
    private void SetTJLevelColor( int lv)
    {
        int iLv = Player.me.GetLevel();
        if( lv - iLv >= 3)
        {
            ItemTJLevel.color = Color.red;
        }
        else if( lv - iLv >= 0)
        {
            ItemTJLevel.color = Color.yellow;
        }
        else if( lv - iLv <= -3)
        {
            ItemTJLevel.color = Color.gray;
        }
        else if (lv - iLv < 0)
        {
            ItemTJLevel.color = Color.green;
        }
    }

    private void OnNpcIconLoad(Object obj, string abName, string resName, object arg)
    {
        Texture tex = obj as Texture;
        // A result that is not a texture is released back to the resource manager, and the texture
        // is then set to null.
        if (tex == null)
        {
            ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(abName, resName, obj, true);
        }
        Texture.mainTexture = tex;
        Texture.width = 240;
        Texture.height = 240;
    }
}
