/*
 * Builds the equipment tooltip. Init reads the equipped flag, the high-battle-point flag and the
 * equipped-item list from the data array. SetContentLayout fills each section label and hides
 * sections that have nothing to show. AdjustContentPos then stacks the visible sections from the
 * top using those texts, so it depends on SetContentLayout having run first. The static helpers
 * baseAtt, randAtt, suiteAtt and upStarAtt turn item data into NGUI colour-tagged strings, two of
 * them through a Lua call. SetBtnLayout and AdjustView share mVerificationCode to size the scroll
 * clip region while the button grid animates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class UIEquipTips : UIPropTipsBase
{
    public GameObject mEquiped;
    public List<UISprite> mPropStars;
    public GameObject mHighBattlePointTag;
    public UIScrollView mScrollView;
    public UILabel mBattlePoint;
    public UILabel mDurLabel;
    public UILabel mEquipLvl;
    public UILabel mReqInfo;
    public UILabel mBaseAtt;
    public UILabel mPropValidityDes;
    public UILabel mLvlAttTitle;
    public UILabel mLvlAtt;
    public UILabel mSuitDes;
    public UILabel mSuitItems;
    public UILabel mSuitInfo;
    public UILabel mUpStarInfo;
    public GameObject mStoneObj;
    public List<UIMainGeneralItem> mStoneInfo;
    public UILabel mSkillInfo;

    public UIButton mViewBtn;
    public UIEquipDetailInfoTips mDetailInfoTips;

    public UIEquipTipsInteractBtn mShareBtnInfo;
    public UIButton mShareBtn;

    /// <summary>
    /// Generation counter. SetBtnLayout and each AdjustView increment it, and a running AdjustView
    /// loop stops as soon as the value no longer matches the one it captured.
    /// </summary>
    private int mVerificationCode;
    /// <summary>
    /// Equipped items passed in as data[2]. SuitManager.GetBetterEquip uses this list to count
    /// which suit parts are already matched.
    /// </summary>
    List<Item> mEquipedList;

    /// <summary>
    /// data[0] must be a bool and is required, so an empty array throws here; data[1] and data[2]
    /// are optional. The view and share panels are closed so nothing from the previous item stays
    /// open.
    /// </summary>
    public override void Init(Item item, List<UITips.UITipsBtnInfo> btns, params object[] data)
    {
        mPropIcon.gameObject.SetActive(true);
        mEquiped.SetActive((bool)data[0]);
        base.Init(item, btns, data);

        SetViewBtnState(false);
		SetShareBtnState(false);

        if( data.Length > 1 )
            mHighBattlePointTag.SetActive( (bool)data[1] );
        else
            mHighBattlePointTag.SetActive( false );

        if( data.Length > 2 )
            mEquipedList = data [2] as List<Item>;
    }

    public override void Close()
    {
        base.Close();

        // Init only replaces mEquipedList when data[2] is given, so without this a later Init
        // would keep this item's list.
        mEquipedList = null;
    }

    /// <summary>
    /// An equipped item always reports the fixed option value 9 instead of whatever the base class
    /// would choose.
    /// </summary>
    protected override uint GetOption()
    {
        uint op = 0;
        if (mEquiped.activeSelf)
            op = 9;
        else
            op = base.GetOption();
        return op;
    }

    //布局内容
    protected override void SetContentLayout()
    {
        Item item = CurItem;

        base.SetContentLayout();

        #region 内容
        // 有效时间
        if (item.timeOut > 0)
        {
            System.DateTime _time = Utils.UTCToDateTime(item.timeOut);
            // timeOut is compared directly with GameUtils.GetTime. A time already passed shows the
            // expired text instead of the date, and a timeOut of 0 or less clears the label.
            if (GameUtils.GetTime() < item.timeOut)
            {
                mPropValidityDes.text = string.Format("[ff0000]有效期至：{0}年{1}月{2}日 {3:D2}:{4:D2}:{5:D2}[-]",
                    _time.Year, _time.Month, _time.Day, _time.Hour, _time.Minute, _time.Second);
            }
            else
            {
                mPropValidityDes.text = "[ff0000]已過期[-]";
            }
        }
        else if (mPropValidityDes != null)
            mPropValidityDes.text = "";

        ItemSetting.BASICPROP_BASEDATA info = item.info;

        // The stars shown follow the current enhance level against the configured enhance limit.
        ItemManager.SetStar(mPropStars.ToArray(), item.enhance, item.info.nEnhanceLimit);
        mBattlePoint.bitmapFont = UIManager.Instance.mFightFont;
        mBattlePoint.text = string.Format("戰鬥力 {0}", item.battlePoint);
        mDurLabel.text = string.Empty;
        // An nParticular of 900 or more shows a fixed label in place of the tier; otherwise, for
        // example, nLevel 5 shows "5階".
        mEquipLvl.text = item.index.nParticular >= 900 ? "絕版" : string.Format("{0}階", item.index.nLevel);

        // The cast requires the item config to be equipment, because aryReq is read straight from
        // it.
        string equipReq = ItemManager.GetEquipReqDes((info as ItemSetting.BASICPROP_EQUIPMENT).aryReq, null);
        if (!string.IsNullOrEmpty(equipReq))
            equipReq = string.Format("[f7d475]{0}[-]", equipReq);

        mReqInfo.text = equipReq;

        // Base attributes are built with the enhance bonus split out, and the whole section is
        // hidden when nothing was produced.
        string _baseAtt = baseAtt(item, true);
        if (!string.IsNullOrEmpty(_baseAtt))
        {
            mBaseAtt.transform.parent.gameObject.SetActive(true);
            mBaseAtt.text = _baseAtt;
        }
        else
        {
            mBaseAtt.text = string.Empty;
            mBaseAtt.transform.parent.gameObject.SetActive(false);
        }

        // For an owned item (IsRealProp), each extra skill with a positive ID that resolves is
        // listed as a coloured name plus its symbol-stripped description, one skill per line. A
        // preview item shows the configured skill text instead. equipReq is reused as scratch
        // here, after mReqInfo has already taken its value.
        string _skillDesc = "";
        if (item.IsRealProp)
        {
            if (item.HasEquipSkill)
            {
                for (int i = 0; i < item.tabExtraSkill.Length; i++)
                {
                    KEXTRA_SKILL r_skill = item.tabExtraSkill[i];
                    if (r_skill.nSkillID > 0)
                    {
                        FightSkill tempSkill = FightSkillManager.instance.GetSkill((int)r_skill.nSkillID, r_skill.nSkillLevel);
                        if (tempSkill != null)
                        {
                            equipReq = string.Format("[8dffd8]{0}[-]\n{1}", tempSkill.GetFightSkillName(), NGUIText.StripSymbols(tempSkill.GetFightSkillDesc()));
                            if (string.IsNullOrEmpty(_skillDesc))
                                _skillDesc = equipReq;
                            else
                                _skillDesc = string.Format("{0}\n{1}", _skillDesc, equipReq);
                        }
                    }
                }
            }
        }
        else
        {
            ItemSetting.BASICPROP_EQUIPMENT r_item = item.info as ItemSetting.BASICPROP_EQUIPMENT;
            _skillDesc = r_item.szSkillDec;
        }

        mSkillInfo.text = _skillDesc;
        if (!string.IsNullOrEmpty(_skillDesc))
            mSkillInfo.transform.parent.gameObject.SetActive(true);
        else
            mSkillInfo.transform.parent.gameObject.SetActive(false);

        // _baseAtt is reused for the random attributes. For preview items, the title also shows
        // the configured maximum number of refinement lines.
        _baseAtt = randAtt(item);
        if (!string.IsNullOrEmpty(_baseAtt))
        {
            mLvlAtt.transform.parent.gameObject.SetActive(true);
            mLvlAtt.text = _baseAtt;
            var countdes = "洗鍊屬性";
            if (!item.IsRealProp)
            {
                countdes += string.Format("(最多可洗鍊[00ff00]{0}[-]條)", (item.info as ItemSetting.BASICPROP_EQUIPMENT).nRANumLimit);
            }
            mLvlAttTitle.text = countdes;
        }
        else
        {
            mLvlAtt.text = string.Empty;
            mLvlAtt.transform.parent.gameObject.SetActive(false);
        }

        if (item.HasAddedRune)
        {
            // haveActiviteIdx holds the part types already matched by equipped gear. With 2 of 5
            // parts matched, the title ends in "(2/5)" and suiteAtt turns on the tiers that need 2
            // pieces or fewer.
            List<int> haveActiviteIdx = Singleton<SuitManager>.Instance.GetBetterEquip(item.index.nDetailType, item.index.nLevel, item.RuneLevel, mEquipedList);
            List<int> suitParts = Singleton<SuitManager>.Instance.GetSameGroupTypeEquip(item.index.nDetailType);
            mSuitDes.text = string.Format("{0}{1}階{2}({3}/{4})",
                item.RuneLevel == eRuneLevel.Advance ? "完美" : "",
                item.index.nLevel, Singleton<SuitManager>.Instance.GetGroupName(item.index.nDetailType), haveActiviteIdx.Count, suitParts.Count);

            mSuitInfo.text = UIEquipTips.suiteAtt(item, haveActiviteIdx.Count);

            string strSuitItems = "";
            // Each part name is yellow when matched and grey otherwise, joined by single spaces.
            for (int i = 0; i < suitParts.Count; ++i)
            {
                string tmpPartDes = "";
                if (haveActiviteIdx.Contains(suitParts[i]))
                    tmpPartDes = "[FFFF00]";
                else
                    tmpPartDes = "[7f7f7f]";

                tmpPartDes = tmpPartDes + ItemManager.GetPartDes(suitParts[i]) + "[-]";
                if (string.IsNullOrEmpty(strSuitItems))
                    strSuitItems = tmpPartDes;
                else
                    strSuitItems = strSuitItems + " " + tmpPartDes;
            }
            mSuitItems.text = strSuitItems;

            mSuitInfo.transform.parent.gameObject.SetActive(true);
        }
        else if (item.CanAddRune)
        {
            // An item without a rune that can take one shows only a hint for its tier and group;
            // the part and bonus lines are cleared.
            mSuitDes.text = string.Format("可附加{0}階{1}符文", item.index.nLevel, Singleton<SuitManager>.Instance.GetGroupName(item.index.nDetailType));
            mSuitItems.text = "";
            mSuitInfo.text = "";
            mSuitInfo.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            mSuitInfo.transform.parent.gameObject.SetActive(false);
        }

        _baseAtt = upStarAtt(item);
        if (!string.IsNullOrEmpty(_baseAtt))
        {
            mUpStarInfo.transform.parent.gameObject.SetActive(true);
            mUpStarInfo.text = _baseAtt;
        }
        else
        {
            mUpStarInfo.transform.parent.gameObject.SetActive(false);
            mUpStarInfo.text = string.Empty;
        }

        // The slot count comes from slotNum.nMax in the config, and gemData entries beyond it are
        // hidden. mStoneInfo must hold at least gemData.Length entries, since it is indexed by the
        // same i.
        int gemSlotCount = (info as ItemSetting.BASICPROP_EQUIPMENT).slotNum.nMax;
        if (null == item.gemData || 0 == gemSlotCount)
        {
            mStoneObj.SetActive(false);
        }
        else
        {
            mStoneObj.SetActive(true);

            for (int i = 0; i < item.gemData.Length; ++i)
            {
                var data = item.gemData[i];
                var uiProp = mStoneInfo[i];

                if (i >= gemSlotCount)
                {
                    uiProp.gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    uiProp.gameObject.SetActive(true);
                }

                // There are three slot states. Close is grey and unusable. Lock shows the locked
                // background and can be opened. Any other state is open and shows either an empty
                // socket icon or the gem's icon, coloured name and base attributes, without the
                // enhance split.
                if ((int)EquipGemSlotState.Close == data.mGemSlotState)
                {
                    uiProp.mIcon.atlas = null;
                    UIPropItem.setIconBg(uiProp.mExtSpr, PropQuality.Null);
                    uiProp.mDes.text = string.Format("[777777]{0}[-]", "不可開啟槽位");
                }
                else if (EquipGemSlotState.Lock == data.mGemSlotState)
                {
                    uiProp.mIcon.atlas = null;
                    UIPropItem.setIconBg(uiProp.mExtSpr, PropQuality.Locked);
                    uiProp.mDes.text = "可開啟槽位";
                }
                else
                {
                    if (null == data.mGem)
                    {
                        uiProp.mIcon.atlas = UIManager.ms_uicommon_atlas;
                        uiProp.mIcon.spriteName = "c_71";
                        uiProp.mExtSpr.spriteName = "box_q0";
                        uiProp.mDes.text = "可鑲嵌寶石";
                    }
                    else
                    {
                        UIPropItem.setIcon(uiProp.mIcon, data.mGem.info);
                        UIPropItem.setIconBg(uiProp.mExtSpr, data.mGem.info);
                        string desc = ItemManager.GetColorStr(data.mGem.info.szName, data.mGem.info.mPropQuality, false);
                        string gemAtt = baseAtt(data.mGem, false);
                        if (!string.IsNullOrEmpty(gemAtt))
                            desc = string.Format("{0}\n{1}", desc, gemAtt);

                        uiProp.mDes.text = desc;
                    }
                }
            }
        }
        #endregion
    }

    protected override void SetBtnLayout()
    {
        base.SetBtnLayout();

        List<UITips.UITipsBtnInfo> mBtns = mBtnList;
        UIPanel _panel = mScrollView.GetComponent<UIPanel>();
        (mScrollView.GetComponentInParent<BoxCollider>()).enabled = true;
        // The clip vector is the x and y centre offset followed by the z and w size. Without
        // buttons the view is 516 high, centred at -84; with buttons it is 446 high, centred at
        // -49.
        Vector4 _clip = new Vector4(0, -84, 380, 516);
        // Incrementing the counter stops any AdjustView still animating, and the grid stays hidden
        // until AdjustView shows it again.
        mVerificationCode++;
        if (mBtnGrid)
            mBtnGrid.gameObject.SetActive(false);

        if (null != mBtns && mBtns.Count > 0)
        {
            _clip.y = -49;
            _clip.w = 446;
        }
        _panel.baseClipRegion = (_clip);
    }

    public void ShareBtn()
    {

    }

    /// <summary>
    /// Opening the detail panel tints the view button black in every state, and closing it restores
    /// white. With no detail panel assigned, nothing changes.
    /// </summary>
    public void SetViewBtnState(bool display)
    {
        if (null != mDetailInfoTips)
        {
            if (true == display)
            {
                mDetailInfoTips.Open(CurItem);

                mViewBtn.defaultColor = Color.black;
                mViewBtn.hover = Color.black;
                mViewBtn.pressed = Color.black;
                mViewBtn.GetComponent<UISprite>().color = Color.black;
            }
            else
            {
                mDetailInfoTips.Close();

                mViewBtn.defaultColor = Color.white;
                mViewBtn.hover = Color.white;
                mViewBtn.pressed = Color.white;
                mViewBtn.GetComponent<UISprite>().color = Color.white;
            }
        }
    }

	/// <summary>
	/// Follows the same pattern for the share panel. The interaction panel calls this with false
	/// after a share action.
	/// </summary>
	public void SetShareBtnState(bool display)
	{
		if (null != mShareBtnInfo)
		{
			if (true == display)
			{
				mShareBtnInfo.Open(CurItem);

				mShareBtn.defaultColor = Color.black;
				mShareBtn.hover = Color.black;
				mShareBtn.pressed = Color.black;
				mShareBtn.GetComponent<UISprite>().color = Color.black;
			}
			else
			{
				mShareBtnInfo.Close();

				mShareBtn.defaultColor = Color.white;
				mShareBtn.hover = Color.white;
				mShareBtn.pressed = Color.white;
				mShareBtn.GetComponent<UISprite>().color = Color.white;
			}
		}
	}

    /// <summary>
    /// Runs as a coroutine. It shows mBtnList.Count - 1 buttons, replays the grid's scale tween
    /// and, each frame, shrinks the clip by the grid's current scaled height. With cellHeight 60
    /// and 3 entries, _height is 120; at scale 1 the clip centre is -49 + 60 = 11 and its height is
    /// 446 - 120 = 326. The loop ends when the tween disables itself or another call changes
    /// mVerificationCode.
    /// </summary>
    protected override IEnumerator AdjustView()
    {
        mVerificationCode++;

        int verifacation = mVerificationCode;

        mBtnGrid.gameObject.SetActive(true);
        UIHelper.InitItem<UIButton>(mBtnGrid.transform, mRightBtn, mBtnList.Count - 1, OnBtnCallBack);
        mBtnGrid.Reposition();

        TweenScale ts = mBtnGrid.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.enabled = true;
        int _height = (int)mBtnGrid.cellHeight * (mBtnList.Count - 1);
        // The scroll view's parent collider stays off while the buttons are shown; SetBtnLayout
        // turns it back on.
        UIPanel _panel = mScrollView.GetComponent<UIPanel>();
        (mScrollView.GetComponentInParent<BoxCollider>()).enabled = false;
        Vector4 _clip = new Vector4(0, -40 - 9, 380, 455 - 9);
        while (mVerificationCode == verifacation)
        {
            float h = ts.transform.localScale.y;
            // _height / 2 is integer division, done before the float scale is applied.
            _clip.y = -40 - 9 + _height / 2 * h;
            _clip.w = 455 - 9 - _height * h;
            _panel.baseClipRegion = (_clip);
            if (ts.enabled == false)
                break;
            yield return null;
        }
    }

    /// <summary>
    /// Places each section's parent at the running offset, then moves further down only when that
    /// section has text, by label height + mInterval - spacingY + 40. For example, height 100,
    /// mInterval 10 and spacingY 4 move the offset 146 units. The suit section goes last and adds
    /// nothing.
    /// </summary>
    protected override void AdjustContentPos()
    {
        float _height = 0;

        mBaseAtt.transform.parent.localPosition = Vector3.up * _height;
        if (!string.IsNullOrEmpty(mBaseAtt.text))
        {
            _height -= mBaseAtt.height + mInterval - mBaseAtt.spacingY + 40;
        }

        mSkillInfo.transform.parent.localPosition = Vector3.up * _height;
        if (!string.IsNullOrEmpty(mSkillInfo.text))
        {
            _height -= mSkillInfo.height + mInterval - mSkillInfo.spacingY + 40;
        }

        mLvlAtt.transform.parent.localPosition = Vector3.up * _height;
        if (!string.IsNullOrEmpty(mLvlAtt.text))
        {
            _height -= mLvlAtt.height + mInterval - mLvlAtt.spacingY + 40;
        }

        mUpStarInfo.transform.parent.localPosition = Vector3.up * _height;
        if (!string.IsNullOrEmpty(mUpStarInfo.text))
        {
            _height -= mUpStarInfo.height + mInterval - mUpStarInfo.spacingY + 40;
        }

        mStoneObj.transform.localPosition = Vector3.up * _height;
        if (mStoneObj.activeSelf)
        {
            UIGrid stoneGrid = mStoneObj.GetComponentInChildren<UIGrid>();

            // Counts stones only up to the first hidden entry, which matches the hidden tail set
            // by SetContentLayout. Each counted stone adds one cellHeight.
            int activeNum = 0;
            for (int i = 0; i < mStoneInfo.Count; ++i)
            {
                if (!mStoneInfo[i].gameObject.activeSelf)
                    break;

                ++activeNum;
            }

            _height -= activeNum * stoneGrid.cellHeight + mInterval + 40;
        }

        mSuitInfo.transform.parent.localPosition = Vector3.up * _height;

        mScrollView.ResetPosition();
    }

    /// <summary>
    /// For each base attribute, the values go into a 1-based Lua table, and FightSkill.GetMagicDesc
    /// formats them by the attribute's string ID. Attributes with no result are skipped, and the
    /// rest are joined by newlines. With displayEnhanceAdd set and enhance above 0, the growth
    /// value for the current enhance level is subtracted from the first value and appended in
    /// green, so 150 with growth 30 shows 120 followed by "+30". aryBasic is read at the same index
    /// as baseAtt.
    /// </summary>
    public static string baseAtt(Item item, bool displayEnhanceAdd = false)
    {
        string _att = string.Empty;
        for (int i = 0; i < item.baseAtt.Length; i++)
        {
            ItemSetting.BASICPROP_EQUIPMENT gameItem = item.info as ItemSetting.BASICPROP_EQUIPMENT;
            int enhanceAdd = 0;

            if (item.enhance > 0)//强化
            {
                if (displayEnhanceAdd)
                {
                    if (null != gameItem)
                    {
                        enhanceAdd = ItemSetting.GetGrowthValue(gameItem.aryBasic[i].growID, item.enhance).nMin;
                    }
                }
            }

            LuaTable args = LuaScriptMgr.Instance.NewLuaTable();
            int[] values = item.baseAtt[i].value;
            for (int j = 0; j < values.Length; ++j)
            {
                if (displayEnhanceAdd)
                {
                    if (0 == j)
                    {
                        args[j + 1] = values[j] - enhanceAdd;
                    }
                    else
                    {
                        args[j + 1] = values[j];
                    }
                }
                else
                {
                    args[j + 1] = values[j];
                }
            }
            object[] ret = LuaScriptMgr.Instance.CallTableFunction("FightSkill", "GetMagicDesc", MagicDesc.GetStringFromId(item.baseAtt[i].attribType), args);
            // The Lua table is released right after the call.
            args.Dispose();
            if (ret != null && ret.Length > 0)
            {
                if (!string.IsNullOrEmpty(_att))
                    _att = string.Format("{0}\n", _att);
                if (item.enhance > 0 && displayEnhanceAdd						)
                    _att = string.Format("{0}{1}[00ff00](強化+{2})[-]", _att, ret[0], enhanceAdd);
                else
                    _att = string.Format("{0}{1}", _att, ret[0]);
            }
        }
        return _att;
    }

    

    /// <summary>
    /// Owned items list each random attribute with a nonzero type, followed by its level; inactive
    /// ones are grey. Active ones are coloured by their level gap against the tier thresholds from
    /// GetEquipLvlDiff. With item level 10, attribute level 12 and thresholds 0, 2 and 4, the gap
    /// of 2 first fits index 1. Preview items list the configured recommended attributes with a
    /// prefix, coloured the same way.
    /// </summary>
    public static string randAtt(Item item)
    {
        string _att = string.Empty;
        if (item.IsRealProp)
        {
            if (null == item.randMaAtt)
                return _att;

            for (int i = 0; i < item.randMaAtt.Length; i++)
            {
                if (item.randMaAtt[i].sMagicAttrib.attribType != 0)//有效值
                {
                    int level = item.randMaAtt[i].nLvl;
                    List<int> lvlList = ItemSetting.GetEquipLvlDiff(item.index.nLevel);
                    int realLvl = level - item.index.nLevel;

                    string tmpHead = string.Empty, tmpTail = string.Empty;

                    if (item.randMaAtt[i].bActive)
                    {
                        for (int j = 0; j < lvlList.Count; j++)
                        {
                            // The first threshold that is at or above the level gap picks the
                            // quality index. Indices outside Normal..Orange leave the line
                            // uncoloured.
                            if (realLvl <= lvlList[j])
                            {
                                if (j < (int)PropQuality.Normal || j > (int)PropQuality.Orange)
                                    break;
                                if ((int)PropQuality.Normal == j)
                                {
                                    tmpHead = "[00ff00]";
                                }
                                else
                                {
                                    tmpHead = ItemManager.GetColorStr((PropQuality)j);
                                }
                                tmpTail = "[-]";
                                break;
                            }
                        }
                    }
                    else
                    {
                        tmpHead = "[7f7f7f]";
                        tmpTail = "[-]";
                    }

                    if (!string.IsNullOrEmpty(_att))
                        _att = string.Format("{0}\n", _att);

                    // Argument 4 is the text built so far, so each new line is appended after the
                    // previous ones.
                    _att = string.Format("{4}{2}{0}（{1}階）{3}", NGUIText.StripSymbols(UIHelper.GetMagicDesc(item.randMaAtt[i].sMagicAttrib)), level, tmpHead, tmpTail, _att);
                }
            }
        }
        else
        {
            ItemSetting.BASICPROP_EQUIPMENT gameItem = item.info as ItemSetting.BASICPROP_EQUIPMENT;
            List<RandomMaSet> recommandVal = MagicDesc.GetRecommendMagicAttribs(gameItem.nRATypeID, gameItem.nRALevelID, gameItem.nRANumLimit);
            List<int> lvlList = ItemSetting.GetEquipLvlDiff(item.index.nLevel);
            for (int i = 0; i < recommandVal.Count; i++)
            {
                int realLvl = recommandVal[i].nLvl - item.index.nLevel;
                string tmpHead = string.Empty, tmpTail = string.Empty;

                for (int j = 0; j < lvlList.Count; j++)
                {
                    if (realLvl <= lvlList[j])
                    {
                        if (j < (int)PropQuality.Normal || j > (int)PropQuality.Orange)
                            break;
                        if ((int)PropQuality.Normal == j)
                        {
                            tmpHead = "[00ff00]";
                        }
                        else
                        {
                            tmpHead = ItemManager.GetColorStr((PropQuality)j);
                        }
                        tmpTail = "[-]";
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(_att))
                    _att = string.Format("{0}\n", _att);

                _att = string.Format("{4}推薦：{2}{0}（{1}階）{3}", NGUIText.StripSymbols(UIHelper.GetMagicDesc(recommandVal[i].sMagicAttrib)),
                                 recommandVal[i].nLvl, tmpHead, tmpTail, _att);
            }
        }
        return _att;
    }

    /// <summary>
    /// Builds one block per suit tier in SuitNums, reading BaseSuitInfoList at the same index and
    /// skipping tiers with no attribute ID. A block starts with the piece count, then lists each
    /// attribute, with later ones on new lines indented by strSpace. A block turns green once
    /// suitCount reaches its piece count: with tiers 2 and 4 and suitCount 3, the 2-piece block is
    /// green and the 4-piece block grey.
    /// </summary>
    public static string suiteAtt(Item item, int suitCount)//套装
    {
        string _att = string.Empty;
        if (item.HasAddedRune)
        {
            RuneInfo runInfo = Singleton<SuitManager>.Instance.GetRuneInfo(item);
            if (null != runInfo)
            {
                string strSpace = "         ";
                for (int i = 0; i < Singleton<SuitManager>.Instance.SuitNums.Length; i++)
                {
                    var info = runInfo.BaseSuitInfoList[i];
                    if (info.SuitAttribId <= 0)
                        continue;

                    bool isFirstDes = false;
                    string tmpSuitDesc = string.Format("{0}件套", Singleton<SuitManager>.Instance.SuitNums[i]);
                    MagicAttrib[] runeSuitMags = Singleton<SuitManager>.Instance.GetMagicAttribs(info.SuitAttribId);
                    foreach (MagicAttrib mag in runeSuitMags)
                    {
                        string strTmp = NGUIText.StripSymbols(UIHelper.GetMagicDesc(mag));
                        if (!isFirstDes)
                        {
                            tmpSuitDesc = string.Format("{0}{1}", tmpSuitDesc, strTmp);
                            isFirstDes = true;
                        }
                        else
                        {
                            tmpSuitDesc = string.Format("{0}\n{1}{2}", tmpSuitDesc, strSpace, strTmp);
                        }
                    }
                    tmpSuitDesc = string.Format("{0}{1}[-]", suitCount >= Singleton<SuitManager>.Instance.SuitNums[i] ? "[00FF00]" : "[7f7f7f]", tmpSuitDesc);
                    if (string.IsNullOrEmpty(_att))
                        _att = tmpSuitDesc;
                    else
                        _att = string.Format("{0}\n{1}", _att, tmpSuitDesc);
                }
            }
        }
        return _att;
    }

    /// <summary>
    /// For equipment, each aryEnh index reads enhanceAtt at the same index and formats it through
    /// Lua, as baseAtt does. Bonuses whose required nTimes is above the current enhance are grey
    /// with symbols stripped; reached ones are light green. GetStarInfo turns nTimes into a star
    /// sprite ID and a count, shown before the description.
    /// </summary>
    public static string upStarAtt(Item item)//升星
    {
        string _att = string.Empty;
        if (item.IsEquip)
        {
            ItemSetting.BASICPROP_EQUIPMENT gameItem = item.info as ItemSetting.BASICPROP_EQUIPMENT;

            for (int i = 0; i < gameItem.aryEnh.Length; i++)
            {
                if (item.enhanceAtt != null)
                {
                    LuaTable args = LuaScriptMgr.Instance.NewLuaTable();
                    for (int j = 0; j < item.enhanceAtt[i].sMagicAttrib.value.Length; ++j)
                    {
                        args[j + 1] = item.enhanceAtt[i].sMagicAttrib.value[j];
                    }
                    object[] ret = LuaScriptMgr.Instance.CallTableFunction("FightSkill", "GetMagicDesc", MagicDesc.GetStringFromId(item.enhanceAtt[i].sMagicAttrib.attribType), args);
                    args.Dispose();
                    if (ret != null && ret.Length > 0)
                    {
                        string tmpHead = string.Empty;
                        if (item.enhanceAtt[i].nTimes > item.enhance)
                        {
                            tmpHead = "[777777]";
                            ret[0] = NGUIText.StripSymbols((string)ret[0]);
                        }
                        else
                        {
                            tmpHead = "[a5ffd5]";
                        }
                        if (!string.IsNullOrEmpty(_att))
                            _att = string.Format("{0}\n", _att);
                        int idStar, _count;
                        ItemManager.GetStarInfo(item.enhanceAtt[i].nTimes, out idStar, out _count);
                        _att = string.Format("{3}{0}<star{4}>x {1}：{2}[-]", tmpHead, _count, (string)ret[0], _att, idStar);
                    }
                }
            }
        }

        return _att;
    }
}
