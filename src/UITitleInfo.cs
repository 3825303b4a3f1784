/*
 * Drives the overhead display of one character: a name with an ability title and captain icon, a
 * relation label, a HUD title, a normal or boss health bar, a grid of state icons with
 * remaining-time fill, and a chat bubble showing text or an expression. Layout positions are
 * computed from widget widths scaled by localScale. UpdateDeBuff keeps mDebuffInfo and
 * mDisplayState in step and reuses inactive grid children. Clear resets both, hides those children
 * and stops coroutines. TrickHide hides the display by moving it to y 8000, which IsHide checks,
 * rather than deactivating it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITitleInfo : MonoBehaviour
{
    public UISprite mTopSpr;
    public TitleItem mHudTitle;
    public GameObject mCharText;
    public GameObject mSecondObj;
    public UILabel mNameLabel;
    public UISprite mAbTitle;
    public UISprite mCaptain;
    public UILabel mSocialRelationLable;
    public GameObject mFourthObj;
    public UISprite mBloodSpr;
    public UISprite mBloodBgSpr;
    public UISprite m_bossBloodSpr;
    public UISprite m_bossBloodBgSpr;
    public UIGrid mDebuffGrid;
    public UIMainGeneralItem mDebuffItem;
    public UISprite mCharTextBg;
    public UILabel mCharTextLab;
    public UISprite mReviveSpr;
    /// <summary>
    /// Set in SetPetName once a pet owned by the local player is shown. Cleared by Clear.
    /// </summary>
    bool showPetChat = false;

    /// <summary>
    /// Slot i holds (NPC_STATE)i while that state's icon is shown, and emSTATE_INVALID otherwise.
    /// It is filled to 20 slots on the first UpdateDeBuff.
    /// </summary>
    List<NPC_STATE> mDebuffInfo = new List<NPC_STATE>();
    /// <summary>
    /// Maps each shown state to its grid item. Its Count is compared with the grid's child count to
    /// decide whether a new item must be created.
    /// </summary>
    Dictionary<NPC_STATE, UIMainGeneralItem> mDisplayState = new Dictionary<NPC_STATE, UIMainGeneralItem>();
    private bool mIsMainPlayer = false;
    private UIWidget[] mWidgets;
    Vector3 farPosition = new Vector3(0, 8000, 0);
    public float mChatTextTime;
    public UIChatExpressionItem mUIChatItemBase;
    /// <summary>
    /// True while the bubble shows an expression, so UpDataCharText keeps timing the bubble even
    /// though the label text is empty.
    /// </summary>
    bool IsbExpression = false;

    void OnEnable()
    {
        if (showPetChat)
        {
            SetPetChatTxt();
        }

    }
    public bool IsMainPlayer
    {
        get
        {
            return mIsMainPlayer;
        }
        set
        {
            // Depths change only on an actual change, so repeated sets don't pile up. True raises
            // every child widget by 2 and false lowers it by 2, so Clear's false undoes an earlier
            // raise.
            if (mIsMainPlayer != value)
            {
                mIsMainPlayer = value;
                if (null == mWidgets)
                {
                    mWidgets = gameObject.GetComponentsInChildren<UIWidget>(true);
                }
                int offset = -2;
                if (value)
                {
                    offset = 2;
                }
                for (int i = 0; i < mWidgets.Length; i++)
                {
                    mWidgets[i].depth += offset;
                }
            }
        }
    }

    public UIWidget[] Widgets
    {
        get
        {
            if (null == mWidgets)
            {
                // Cached on first use, inactive children included. Widgets added under this object
                // afterwards are not in the array.
                mWidgets = gameObject.GetComponentsInChildren<UIWidget>(true);
            }
            return mWidgets;
        }
    }

    /// <summary>
    /// 设置头顶图标
    /// </summary>
    /// <param name="active">是否可见</param>
    /// <param name="sprName">当前图标名字</param>
    /// <param name="enbleTweenPosition">是否开启动态</param>
    public void SetTopSpr(bool active, string sprName = "", bool enbleTweenPosition = false)
    {
        UIHelper.SetActive(mTopSpr.gameObject, active);

        if (active)
        {
            mTopSpr.spriteName = sprName;
            mTopSpr.MakePixelPerfect();

            TweenPosition tween = mTopSpr.GetComponent<TweenPosition>();
            if (tween)
            {
                tween.enabled = enbleTweenPosition;
                // The bob range of 35 to 50 is shifted up by the relation label's local y while
                // that label is active.
                int offset = (mSocialRelationLable.gameObject.activeSelf) ? (int)mSocialRelationLable.transform.localPosition.y : 0;
                tween.from.y = 35 + offset;
                tween.to.y = 50 + offset;
            }
            else
            {
                // Without a tween the icon sits at a fixed 60 above the origin.
                mTopSpr.transform.localPosition = Vector3.up * 60;
            }
        }
    }

    //*****宠物特殊聊天功能
    //原本表现方式只是表现宠物信息，所以名字是宠物的名字。现在要显示宠物的对话，故需要特殊化处理
    public void SetPetName(string displayName, Npc petNpc, bool isCaptain)
    {
        Player player = PlayerManager.Instance.GetPlayer(petNpc.ownerId);
        if (player != null)
        {
            int petId = petNpc.nPetId;
            // The closing colour tags are stripped, the pet's nDevelopLevel is appended in
            // parentheses, and one closing tag is added back at the end.
            if (petId > 0)
            {
                PetsSetting.PetsData petdata = PetsSetting.GetDicPetBaseDataById((uint)petId);
                if (petdata == null)
                {
                    // Returning here skips SetName, so the name label keeps its previous text when
                    // the pet data is missing.
                    return;
                }
                //去除暗雷符，重新加上
                displayName = displayName.Replace("[-]", "");
                displayName = string.Format("{0}({1})[-]", displayName, string.Format("{0}階", petdata.nDevelopLevel));
            }
            if (mSocialRelationLable)
            {
                string masterName = NGUIText.StripSymbols(player.GetNpc().name);
                if (!string.IsNullOrEmpty(masterName))
                {
                    mSocialRelationLable.text = string.Format("[ffc333]<{0}{1}>[-]", masterName, StringsMgr.UITitleInfo_SomeOnesPet);
                }
                // The label is activated even when the master's name is empty, in which case it
                // keeps its previous text.
                UIHelper.SetActive(mSocialRelationLable.gameObject, true);
            }
        }
        SetName(displayName, petNpc.GetCurABInfo(), isCaptain);
        // The chat text is refreshed only if an earlier call already set showPetChat. The first
        // call for the local player's pet only sets the flag.
        if (showPetChat && gameObject.activeSelf && Player.me.nId == petNpc.ownerId)
        {
            SetPetChatTxt();
        }
        if (Player.me.nId == petNpc.ownerId)
        {
            showPetChat = true;
        }
    }

    public void SetPetChatTxt()
    {
    }

    IEnumerator petChat()
    {
        while (true)
        {
            // Random.Range with ints excludes the maximum, so each wait is 10 to 59 whole seconds
            // before a random line is given to the pet.
            yield return new WaitForSeconds(UnityEngine.Random.Range(10, 60));
            var petNpc = NpcSet.instance.GetPetNpc();
            if (petNpc != null)
            {
                List<string> words = PetsSetting.GetPetWords();
                int index = UnityEngine.Random.Range(0, words.Count);
                if (ActorTitleShowMgr.Instance != null)
                {
                    ActorTitleShowMgr.Instance.SetTitelCharText(petNpc, words[index]);
                }
            }
        }
    }
    public void SetItemName(string displayName)
    {
        mNameLabel.text = displayName;
        // Only the captain icon is hidden. The ability title and the label position are left as
        // they were.
        UIHelper.SetActive(mCaptain.gameObject, false);

    }
    public void SetName(string displayName, AbilityTitle title, bool isCaptain, string npcTitle = null)
    {
        SetTitle(title);

        mNameLabel.text = displayName;
        //分配位置 
        int offset = mNameLabel.width / 2 + mAbTitle.width / 2;
        mAbTitle.transform.localPosition = Vector3.zero + Vector3.left * offset;
        //计算整体宽度
        int nameWidth = (int)(mNameLabel.width * mNameLabel.transform.localScale.x);
        int titleWidth = 0;
        if (mAbTitle.gameObject.activeSelf)
            titleWidth = (int)(mAbTitle.width * mAbTitle.transform.localScale.x);
        int allWidth = (nameWidth + titleWidth) / 2;
        mNameLabel.transform.localPosition = Vector3.right * (allWidth - nameWidth / 2);
        mAbTitle.transform.localPosition = Vector3.right * (-allWidth + titleWidth / 2);
        if (isCaptain)
        {
            int posOffset = 0;
            //显示队长
            UIHelper.SetActive(mCaptain.gameObject, true);
            mCaptain.spriteName = "zjm_175";
            mCaptain.MakePixelPerfect();
            // The captain goes left of the title's centre by half its own scaled width plus half
            // the title width. For example, 30 and 40 give 15 + 20 = 35.
            posOffset += (int)(mCaptain.width / 2 * mCaptain.transform.localScale.x);
            posOffset += titleWidth / 2;
            mCaptain.transform.localPosition = mAbTitle.transform.localPosition + Vector3.left * posOffset;
        }
        else
        {
            UIHelper.SetActive(mCaptain.gameObject, false);
        }

        //玩家属性的信息
        if (!string.IsNullOrEmpty(npcTitle))
        {
            SetRelationLabel(npcTitle);
        }
        else
        {
            // A null or empty npcTitle clears the relation label.
            SetRelationLabel(string.Empty);
        }
    }

    public void SetName(string displayName)
    {
        UIHelper.SetActive(mCaptain.gameObject, false);
        UIHelper.SetActive(mAbTitle.gameObject, false);

        mNameLabel.text = displayName;
        mNameLabel.transform.localPosition = Vector3.zero;

    }

    public void SetName(Npc npc)
    {
        int offset = 0;

        AbilityTitle title = npc.GetCurABInfo();
        SetTitle(title);

        string prefix = NpcSetting.GetNpcNameColor(npc, npc, false);

        // The colour prefix wraps the name, and the job title follows in red parentheses.
        mNameLabel.text = string.Format("{0}{1}[-]{2}", prefix
        , npc.name, string.Format("[ff0000]({0})[-]", Singleton<ChangeJobMgr>.Instance.ChangeJobTitle));

        int nameWidth = (int)(mNameLabel.width * mNameLabel.transform.localScale.x);
        offset += nameWidth;
        if (mAbTitle.gameObject.activeSelf)
        {
            offset += mAbTitle.width;
        }

        // The title width is used unscaled here. For example, name 100 and title 40 give offset
        // 140 and pos -70. The title centre goes to -50 and pos becomes -30. A left-pivot name
        // starts at -30, and any other pivot is centred at 20.
        int pos = -offset / 2;
        if (mAbTitle.gameObject.activeSelf)
        {
            mAbTitle.transform.localPosition = Vector3.right * (pos + mAbTitle.width / 2);
            pos += mAbTitle.width;
        }
        if (mNameLabel.pivot == UIWidget.Pivot.Left)
        {
            mNameLabel.transform.localPosition = Vector3.right * pos;
        }
        else
        {
            mNameLabel.transform.localPosition = Vector3.right * (pos + nameWidth / 2);
        }

        if (mSocialRelationLable)
        {
            // KinTongCall is used when it is set. Otherwise the camp description is shown in angle
            // brackets.
            mSocialRelationLable.text = string.IsNullOrEmpty(npc.KinTongCall) ? string.Format("<{0}>", npc.GetCurrCampDes()) : npc.KinTongCall;
        }
    }

    private void SetTitle(AbilityTitle title)
    {
        // A missing or empty title hides the sprite, and the SetName overloads then leave its
        // width out of the layout.
        if (title == null || string.IsNullOrEmpty(title.title))
        {
            UIHelper.SetActive(mAbTitle.gameObject, false);
            return;
        }
        else
        {
            UIHelper.SetActive(mAbTitle.gameObject, true);
            UIHelper.SetTitle(title, mAbTitle);
        }
    }

    public void UpdateDeBuff(Npc npc)
    {
        //1.判断是否初始化
        if (mDebuffInfo.Count == 0)
        {
            // Each slot index is used as an NPC_STATE value and also indexes npc.arrStates, so
            // arrStates must hold at least 20 entries.
            int num = 20;
            while (num-- > 0)
            {
                mDebuffInfo.Add(NPC_STATE.emSTATE_INVALID);
            }
        }

        NpcAttribGroupState[] states = npc.arrStates;
        bool needReposition = false;
        SpecialState specialState;
        for (int i = 0; i < mDebuffInfo.Count; i++)
        {
            //没有状态
            specialState = SpecialStateMgr.Instance.GetState((NPC_STATE)i);
            // States without a head icon are never shown, so their slots stay invalid.
            if (specialState == null || !specialState.HasHeadIcon())
            {
                continue;
            }
            NPC_STATE state = (NPC_STATE)i;
            if (states[i].GetRestTime() > 0)
            {
                if (mDebuffInfo[i] == NPC_STATE.emSTATE_INVALID)
                {
                    mDebuffInfo[i] = (NPC_STATE)i;
                    needReposition = true;

                    //****create item
                    UIMainGeneralItem newItem = null;

                    // When every grid child is in use, a new item is cloned. Otherwise the first
                    // inactive child is reactivated. This relies on hidden children being exactly
                    // those not in mDisplayState.
                    if (mDebuffGrid.transform.childCount == mDisplayState.Count)
                    {
                        //添加
                        GameObject item = (UIBase.Instantiate(mDebuffItem.gameObject, mDebuffGrid.transform, mDebuffItem.name));
                        newItem = item.GetComponent<UIMainGeneralItem>();
                    }
                    else
                    {
                        //复用
                        //1.寻找空闲的并且复用
                        int max = mDebuffGrid.transform.childCount;
                        for (int index = 0; index < max; index++)
                        {
                            GameObject item = mDebuffGrid.transform.GetChild(index).gameObject;
                            if (!item.activeSelf)
                            {
                                UIHelper.SetActive(item, true);
                                newItem = item.GetComponent<UIMainGeneralItem>();
                                break;
                            }
                        }
                    }
                    newItem.mIcon.spriteName = specialState.GetHeadIcon();
                    mDisplayState[state] = newItem;
                }
            }
            else
            {
                // An expired state hides its item and frees the slot. The item stays in the grid
                // to be reused later.
                if (mDebuffInfo[i] != NPC_STATE.emSTATE_INVALID)
                {
                    mDebuffInfo[i] = NPC_STATE.emSTATE_INVALID;
                    needReposition = true;
                    if (mDisplayState.ContainsKey(state))
                    {
                        UIHelper.SetActive(mDisplayState[state].gameObject, false);

                        mDisplayState.Remove(state);
                    }
                }

            }
        }

        //2.刷新位置
        if (needReposition)
        {
            // Reposition runs only when the set of shown states changed.
            mDebuffGrid.Reposition();
        }
        //3.刷新cd
        if (mDisplayState.Count > 0)
        {
            var enumerator = mDisplayState.GetEnumerator();

            while (enumerator.MoveNext())
            {
                NpcAttribGroupState npcState = npc.arrStates[(int)enumerator.Current.Key];

                // Fill is the remaining share of the duration. For example, 3 of 10 seconds left
                // gives 0.3.
                enumerator.Current.Value.mExtSpr.fillAmount = (npcState.GetRestTime() / npcState.GetTotalTime());
            }

        }
    }

    public void Clear()
    {
        mNameLabel.text = string.Empty;
        mSocialRelationLable.text = string.Empty;
        UIHelper.SetActive(mCaptain.gameObject, false);
        UIHelper.SetActive(mAbTitle.gameObject, false);
        // The 20-slot list is kept but every slot is invalidated, matching the hidden grid
        // children.
        for (int index = 0; index < mDebuffInfo.Count; index++)
        {
            mDebuffInfo[index] = NPC_STATE.emSTATE_INVALID;
        }
        mDisplayState.Clear();
        int max = mDebuffGrid.transform.childCount;
        for (int index = 0; index < max; index++)
        {
            GameObject item = mDebuffGrid.transform.GetChild(index).gameObject;
            {
                UIHelper.SetActive(item, false);
            }
        }

        // Setting false lowers the widget depths only if this display was raised as the main
        // player.
        IsMainPlayer = false;
        if (this.mHudTitle != null)
        {
            this.mHudTitle.Clear();
            UIHelper.SetActive(this.mHudTitle.gameObject, false);
        }
        showPetChat = false;
        this.StopAllCoroutines();
    }

    public void SetHudTitle(Npc npc)
    {
        // Only Player NPCs that carry hudTitleData show the HUD title.
        if (npc.hudTitleData == null || npc.kind != NpcKind.Player)
        {
            if (this.mHudTitle != null)
            {
                UIHelper.SetActive(this.mHudTitle.gameObject, false);
            }
            return;
        }
        if (this.mHudTitle != null)
        {
            this.mHudTitle.SetTitleInfo(npc.hudTitleData.szTitleName, npc.hudTitleData.szTitleImage);
            UIHelper.SetActive(this.mHudTitle.gameObject, true);
        }
    }

    /// <summary>
    /// 血条渐变
    /// </summary>
    /// <param name="fill"></param>
    public void SetBloodSprFill(float fill, bool immed)
    {
        if (mBloodSpr.fillAmount == fill)
        {
            return;
        }
        if (immed)
        {
            mBloodSpr.fillAmount = fill;
            return;
        }
        //当前值先来一份起始值
        float curFill = mBloodSpr.fillAmount;
        // A rise, or a drop under 0.05, snaps straight to the target. A larger drop falls 3 per
        // second of frame time and never below the target, so repeated per-frame calls animate it.
        // For example, going from 1.0 to 0.5 with a deltaTime of 0.02 gives 0.94.
        if (curFill < fill || (curFill - fill < 0.05f))
        {
            curFill = fill;
        }
        else
        {
            curFill -= Time.deltaTime * 3;
        }

        mBloodSpr.fillAmount = curFill < fill ? fill : curFill;
    }

    public void SetBloodState(bool enable, string spriteName = "", int width = 45, bool _isBoss = false)
    {
        UIHelper.SetActive(mFourthObj, enable);
        // The boss or normal bar set is switched first, then the sprite name goes to whichever bar
        // is now active.
        SetBloodState(_isBoss);
        if (enable)
        {
            if (_isBoss)
            {
                m_bossBloodSpr.spriteName = spriteName;
            }
            else
            {
                mBloodSpr.spriteName = spriteName;
            }
        }
    }

    private void SetBloodState(bool _isBoss)
    {
        // SetActive is called only where the current state differs.
        if (_isBoss)
        {
            if (!m_bossBloodSpr.gameObject.activeSelf)
            {
                m_bossBloodSpr.gameObject.SetActive(true);
            }
            if (mBloodSpr.gameObject.activeSelf)
            {
                mBloodSpr.gameObject.SetActive(false);
            }

            if (!m_bossBloodBgSpr.gameObject.activeSelf)
            {
                m_bossBloodBgSpr.gameObject.SetActive(true);
            }
            if (mBloodBgSpr.gameObject.activeSelf)
            {
                mBloodBgSpr.gameObject.SetActive(false);
            }
        }
        else
        {
            if (m_bossBloodSpr.gameObject.activeSelf)
            {
                m_bossBloodSpr.gameObject.SetActive(false);
            }
            if (!mBloodSpr.gameObject.activeSelf)
            {
                mBloodSpr.gameObject.SetActive(true);
            }

            if (m_bossBloodBgSpr.gameObject.activeSelf)
            {
                m_bossBloodBgSpr.gameObject.SetActive(false);
            }
            if (!mBloodBgSpr.gameObject.activeSelf)
            {
                mBloodBgSpr.gameObject.SetActive(true);
            }
        }
    }

    public void SetRelationState(bool enable)
    {
        if (mSocialRelationLable.gameObject.activeSelf == enable)
        {
            return;
        }
        UIHelper.SetActive(mSocialRelationLable.gameObject, enable);
        int offset = 0;
        // The name group sits at 0. The relation label goes above it by the name's height times
        // scale.x plus 5, and the HUD title goes above both. For example, heights of 20 put the
        // label at 25 and the HUD title at 50, or at 25 when the label is hidden.
        mSecondObj.transform.localPosition = Vector3.up * offset;
        offset += (int)(mNameLabel.height * mNameLabel.transform.localScale.x) + 5;

        if (mSocialRelationLable.gameObject.activeSelf)
        {
            mSocialRelationLable.transform.localPosition = Vector3.up * offset;
            offset += (int)(mSocialRelationLable.height * mSocialRelationLable.transform.localScale.x) + 5;
        }

        mHudTitle.transform.localPosition = Vector3.up * offset;
    }

    public bool IsSetRelationLabel()
    {
        return !string.IsNullOrEmpty(mSocialRelationLable.text);
    }

    public void SetRelationLabel(string relation)
    {
        // Identical text is not reassigned.
        if (mSocialRelationLable.text == relation)
        {
            return;
        }
        mSocialRelationLable.text = relation;
    }

    /// <summary>
    /// Static, so one pending revive target is shared by every instance.
    /// </summary>
    static uint _Target;
    static bool _InitEvent;
    public void OnRevive()
    {
        if (!_InitEvent)
        {
            UIManager.Instance.AddMessageBoxListener("UITitleInfo", ReviveCallBack);
        }

        // A name of the form prefix_number shows the prompt with the prefix and stores the number
        // in _Target. Names in any other form show nothing.
        string[] strs = name.Split('_');

        if (strs.Length == 2 && uint.TryParse(strs[1], out _Target))
        {
            UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("UITitleInfo_Revive"), strs[0]), "UITitleInfo", eBtnType.Both, "確定", "取消", "提 示", null);
        }
    }

    public static void ReviveCallBack(bool isOk)
    {
        // Either button answer takes the same path: a pending target is cleared and a screen tip
        // is pushed.
        if (_Target > 0)
        {
            _Target = 0;
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_OPEN"));
        }

    }

    public void UpDataCharText(string name)
    {
        if (mCharTextLab.text.Length > 0 || IsbExpression)
        {
            // The bubble stays up for 3 seconds after SetCharText stamped mChatTextTime. After
            // that it is hidden and the text and expression flag are reset.
            if (Time.time - mChatTextTime < 3f)
            {
                UIHelper.SetActive(mCharText, true);
            }
            else
            {
                UIHelper.SetActive(mCharText, false);
                mChatTextTime = 0f;
                mCharTextLab.text = "";
                IsbExpression = false;
            }
        }
        else
        {
            UIHelper.SetActive(mCharText, false);
        }
    }

    public void SetCharText(string text, int emoticonId, int expressionId)
    {
        // Any positive id selects expression mode, and the background becomes the sprite size plus
        // 10 wide and 32 tall.
        if (emoticonId > 0 || expressionId > 0)
        {
            UIHelper.SetActive(mUIChatItemBase.gameObject, true);
            UIHelper.SetActive(mCharTextLab.gameObject, false);
            mUIChatItemBase.SetExpression(emoticonId, expressionId);
            mCharTextLab.text = "";
            mCharTextBg.width = mUIChatItemBase.mExpressionSpr.width + 10;
            mCharTextBg.height = mUIChatItemBase.mExpressionSpr.height + 32;
            IsbExpression = true;
        }
        else
        {
            UIHelper.SetActive(mUIChatItemBase.gameObject, false);
            UIHelper.SetActive(mCharTextLab.gameObject, true);
            mCharTextLab.text = text;
            mCharTextBg.width = (int)mCharTextLab.printedSize.x + 30;
            // Height grows by whatever the label exceeds one font size. For example, a height of
            // 48 with fontSize 24 gives 86.
            mCharTextBg.height = 62 + (mCharTextLab.height - mCharTextLab.fontSize);
            IsbExpression = false;
        }

        // This timestamp starts the 3-second window checked by UpDataCharText.
        mChatTextTime = Time.time;
    }

    //屏蔽ui显示
    public bool IsHide()
    {
        // True only at exactly TrickHide's y of 8000. TrickShow's 6000 counts as shown.
        return transform.localPosition.y == 8000;
    }
    //显示
    public void TrickShow()
    {
        transform.localPosition = new Vector3(0, 6000, 0);
    }
    //隐藏
    public void TrickHide()
    {
        transform.localPosition = farPosition;
    }
    void OnDisable()
    {
        // Stops any coroutine this component started while it was enabled.
        this.StopAllCoroutines();
    }
}
