/*
 * Runs the skill point panel. OnEnable must first rebuild the cached skill lists from the player's
 * route skills (passive, second and active), because the scroll view setup, Track and the first
 * selection all read them. The static currentSklId is shared with every SkillItem. Setting it
 * broadcasts Key_RefreshSklLvInfo, which moves the cells' highlights and makes this panel fade its
 * info page out, refill it and fade it back in. Button clicks are routed by GameObject name.
 * Upgrade, reset and recommend only send requests, and the panel updates when Key_ChangeSkillLv or
 * Key_RemainFightSkillPoint messages come back.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataDef;
using System;

public class UISkillPoint : MonoBehaviour
{
    #region Const
    private const string UPPARTICLE_NAME = "jinengshengji";
    #endregion

    #region Public Field
    public UILabel mLeftPointLabel;
    public Transform mPonintDescTrans;
    public UILabel mCurSklNameLabel;
    public UILabel mCurSklDesc;
    public UILabel mCurSklMagicDesc;
    public UIScrollView mCurDescScroll;
    public UILabel mNextSklMagicDesc;
    public UIScrollView mNextDescScroll;
    public UITweener mPointPanelTween;
    public UITweener mSkillInfoPanelAlpha;

    public ScrollViewExtension mActiveSkillScrollViewEx;
    public ScrollViewExtension mPassiveSkillScrollViewEx;
    public ScrollViewExtension mSecondSkillScrollViewEx;

    public UILabel matCostLbl;
    public UISprite matSp;
    public UILabel lblTip;
    public GameObject tipsObj;

    /// <summary>
    /// The setter broadcasts on every assignment, even when the value is unchanged, so assigning
    /// the same id still refreshes the info page and the highlights.
    /// </summary>
    public static int currentSklId
    {
        get
        {
            return _currentSklId;
        }
        set
        {
            _currentSklId = value;
            Messenger.Broadcast("Key_RefreshSklLvInfo");
        }
    }
    #endregion

    #region Private Field
    /// <summary>
    /// Total fight skill points for the player's level and faction, used as the denominator of the
    /// remaining-points label.
    /// </summary>
    private int _mTotalPoint;
    private List<UISkillData> _mActiveSklDatas = new List<UISkillData>();
    private List<UISkillData> _mPassiveSklDatas = new List<UISkillData>();
    private List<UISkillData> _mSecondSklDatas = new List<UISkillData>();

    /// <summary>
    /// Lookup of every cached skill by id across all three lists. Its keys decide which ids are
    /// valid for selection and upgrade.
    /// </summary>
    private Dictionary<int, UISkillData> _mAllSklDataDit = new Dictionary<int, UISkillData>();

    /// <summary>
    /// int.MinValue means no skill has been chosen yet. Because the field is static, a choice
    /// survives closing and reopening the panel.
    /// </summary>
    private static int _currentSklId = int.MinValue;
    #endregion

    #region UnityMonoBehaviour
    void Start()
    {
        
    }

    /// <summary>
    /// The steps run in order: caches first, then the point total and label, the listeners, the
    /// scroll views, and finally the restored or default selection.
    /// </summary>
    void OnEnable()
    {
        CachedSkillId();
        _mTotalPoint = PlayerSetting.GetFightSkillPoint(Player.me.GetLevel(), Player.me.GetNpc().factionId);
        ChangeRemainPoint();
        RegMsg();
        InitAllScrollViewEx();
        Track();
        OnClickSklBtn(currentSklId);
    }
    /// <summary>
    /// An int stored by OnNotifyUIClosedByTrack is restored as the selection. Without one, the
    /// first active skill is used when nothing is chosen or the stored id is no longer cached.
    /// </summary>
    private void Track()
    { 
        object[] param = UIManager.Instance.PopUITrackCustomData("UISkill");
        if(param != null && param.Length>0)
        {
            if(param[0] is int)
            {
                currentSklId = (int)(param[0]);
                return;
            }
        }

        if(_currentSklId == int.MinValue || !CheckInvaildId(currentSklId))
        {
            currentSklId = _mActiveSklDatas[0].sklId;
        }
    }
    void OnDisable()
    {
        UnRegMsg();
    }

    void OnDestroy()
    {
    }

    #endregion

    #region Private Method
    /// <summary>
    /// Paired with UnRegMsg in OnDisable, so each enable adds each handler once.
    /// </summary>
    private void RegMsg()
    {
        Messenger.AddListener("Key_RemainFightSkillPoint", ChangeRemainPoint);
        Messenger.AddListener("Key_RefreshSklLvInfo", RefreshSklLvInfo);
        Messenger<int, int>.AddListener("Key_ChangeSkillLv", ChangeSkillLv);
        mActiveSkillScrollViewEx.onUpdateItem += OnUpdateActiveSkillItem;
        mPassiveSkillScrollViewEx.onUpdateItem += OnUpdatePassiveSkillItem;
        mSecondSkillScrollViewEx.onUpdateItem += OnUpdateSecondSkillItem;
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnUpdateItemCount);
    }
    /// <summary>
    /// When another UI replaces this panel, the current skill id is stored with that UI's name so
    /// Track can reselect it on return.
    /// </summary>
    private void OnNotifyUIClosedByTrack(string openUIName)
    {
        if(!string.IsNullOrEmpty(openUIName))
            UIManager.Instance.PushUITrackData("UISkill", openUIName,currentSklId);
    }
    /// <summary>
    /// Scrolling is turned on only when a list has at least showCount entries. For example, 4
    /// skills with a showCount of 5 leave that view fixed.
    /// </summary>
    private void InitAllScrollViewEx()
    {
        mActiveSkillScrollViewEx.Init(_mActiveSklDatas.Count, true);
        mActiveSkillScrollViewEx.mScrollView.enabled = _mActiveSklDatas.Count >= mActiveSkillScrollViewEx.scrollData.showCount;

        mPassiveSkillScrollViewEx.Init(_mPassiveSklDatas.Count, true);
        mPassiveSkillScrollViewEx.mScrollView.enabled = _mPassiveSklDatas.Count >= mPassiveSkillScrollViewEx.scrollData.showCount;

        mSecondSkillScrollViewEx.Init(_mSecondSklDatas.Count, true);
        mSecondSkillScrollViewEx.mScrollView.enabled = _mSecondSklDatas.Count >= mSecondSkillScrollViewEx.scrollData.showCount;
    }

    private void UnRegMsg()
    {
        Messenger.RemoveListener("Key_RemainFightSkillPoint", ChangeRemainPoint);
        Messenger.RemoveListener("Key_RefreshSklLvInfo", RefreshSklLvInfo);
        Messenger<int, int>.RemoveListener("Key_ChangeSkillLv", ChangeSkillLv);
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", OnUpdateItemCount);

        if (mActiveSkillScrollViewEx != null)
        {
            mActiveSkillScrollViewEx.onUpdateItem -= OnUpdateActiveSkillItem;
        }

        if (mPassiveSkillScrollViewEx != null)
        {
            mPassiveSkillScrollViewEx.onUpdateItem -= OnUpdatePassiveSkillItem;
        }

        if (mSecondSkillScrollViewEx != null)
        {
            mSecondSkillScrollViewEx.onUpdateItem -= OnUpdateSecondSkillItem;
        }
    }

    //btn事件
    public void OnClickEvent(GameObject g)
    {
        // Names split on '_', so "skl_12" gives case "skl" with id 12. Names without '_', such as
        // "btnOk", match on the whole name.
        string str = g.name;
        //技能id
        string[] strarr = str.Split('_');
        switch (strarr[0])
        { 
            case "skl":
                OnClickSklBtn(Int32.Parse(strarr[1]));
                break;
            case "tabSkl":
                break;
            case "tabScr":
                break;
            case "btnUp":
                OnClickUpBtn();
                break;
            case "btnReset":
                OnClickResetPoint();
                break;
            case "btnOk":
                // Confirming sends the reset request and then closes the cost tips.
                OnReset(true);
                OpenResetTips(false);
                break;
            case "btnCancel":
                OpenResetTips(false);
                break;
            case "item":
                OnShowMatTips();
                break;
            case "recommend":
                // Shows a confirmation box with OnClickRecommend as its callback.
                UIMsgBoxTips.Show(StringsMgr.GetString("C_STR_SKILLPOINT"), OnClickRecommend, null);
                break;
        }
    }

    private void OnClickRecommend()
    {
        // Unity's null test also catches a panel destroyed before the box's callback runs.
        if (this != null)
        {
            int factionId = Player.me.GetNpc().factionId;
            //获得门派的所有技能,类型1代表被动
            List<int> skillList = FactionSetting.Instance.GetRouteSkill(factionId, 1);
            //查找出被动技能权重字典
            Dictionary<int, int> skillWeight = FactionSetting.Instance.GetRouteSkillWeight(factionId, 1);
            //根据权重降序排列
            skillList.Sort((x, y) =>
            {
                if (!skillWeight.ContainsKey(x))
                {
                    return skillWeight.ContainsKey(y) ? -1 : 0;
                }
                else if (!skillWeight.ContainsKey(y))
                {
                    return 1;
                }
                // Negating the comparison orders weighted skills from high to low: weights 5 and 2
                // put the 5 first.
                return -(skillWeight[x].CompareTo(skillWeight[y]));
            });
            //技能id--技能计划等级(通过服务器指令发往服务器,在服务器升级技能)
            Dictionary<int, int> _sklIdLvDict = new System.Collections.Generic.Dictionary<int, int>();
            //剩余技能点
            int leftpoint = Player.me.GetRemainSkillPoint();
            //消费技能点
            int plannedCost = 0;
            //遍历所有被动技能，并依据权重，制定升级计划
            for (int i = 0; i < skillList.Count && plannedCost < leftpoint; i++)
            {
                int startSkillId = skillList[i];
                if (_mAllSklDataDit.ContainsKey(startSkillId))
                {
                    UISkillData skilldata = _mAllSklDataDit[startSkillId];
                    int plannedlv = 0;
                    int curlv = skilldata.curLevel;
                    // Each step raises the planned level by one while the level rule still holds.
                    // With player level 40, reqLevel 35 and curLevel 3, levels 4, 5 and 6 are
                    // planned, then 40-35=5 < 6 stops it. Skills at level 0 never pass the check,
                    // so they get no points.
                    while (CheckRouteSkillCanUpgrade(curlv, skilldata.maxLevel, skilldata.reqLevel) && plannedCost < leftpoint)
                    {
                        curlv += 1;
                        plannedCost += 1;
                        plannedlv += 1;
                    }
                    if (plannedlv > 0)
                    {
                        _sklIdLvDict[startSkillId] = plannedlv;
                    }
                }
            }

            //升级
            string skllvmap = "";
            // Each entry adds "id,count;", and count is the number of levels to add, not the
            // target level: {101:2, 105:1} gives "101,2;105,1;". No call is made when nothing was
            // planned.
            foreach (KeyValuePair<int, int> iter in _sklIdLvDict)
            {
                skllvmap += string.Format("{0},{1};", iter.Key, iter.Value);
            }
            if (!string.IsNullOrEmpty(skllvmap))
            {
                Networking.RemoteProcedureCall.CallServerScript("RecommendSkillPoint", skllvmap);
            }
        }
    }

    private void OnClickSklBtn(int sklId)
    {
        if (CheckInvaildId(sklId))
        {
            currentSklId = sklId;
        }
    }

    /// <summary>
    /// Below FreeResetSkillPointLvl the reset is sent straight away. At or above it, the cost tips
    /// open first with the item count coloured through NGUI tags: red when the bag holds fewer than
    /// the cost, for example "[ff0000]1[-][572508]/3[-]".
    /// </summary>
    private void OnClickResetPoint()
    {
        if (Player.me.GetLevel() >= ConstDefineMgr.Instance.FreeResetSkillPointLvl)
        {
            ClearSkillCostMgr.ResetData data = Singleton<ClearSkillCostMgr>.Instance.GetResetData(currentSklId);
            string ctxt = "";
            int itemnum = ItemManager.instance.GetItemNumInBag(data.index);
            if (itemnum >= data.cost)
            {
                lblTip.text = StringsMgr.GetString("UIPOTENTIALRESET_EN");
                // ctxt is empty at this point, so the Format only yields the tagged count string.
                ctxt += string.Format("{0}{1}", ctxt, string.Format("[572508]{0}/{1}[-]", itemnum, data.cost));
            }
            else
            {
                lblTip.text = StringsMgr.GetString("UISKILLPOINTRESET_DEN");
                ctxt += string.Format("{0}{1}", ctxt, string.Format("[ff0000]{0}[-][572508]/{1}[-]", itemnum, data.cost));
            }
            matCostLbl.text = ctxt;
            Item it = Item.CreateItem(data.index);
            if (it != null)
            {
                DynamicAtlasMgr.Instance.SetUISprite(matSp, it.info.szIconImage);
            }
            // Naming the sprite "item" makes a click on it reach OnShowMatTips through
            // OnClickEvent.
            matSp.name = "item";
            matSp.width = matSp.height = 56;   
            OpenResetTips(true);
        }
        else
        {
            OnReset(true);
        }
    }

    /// <summary>
    /// Searches the player's route-1 skill list, so ids not in that list return false. SkillItem
    /// uses this check for its upgrade tip.
    /// </summary>
    public static bool CheckRouteSkillCanUpgrade(int sklId)
    {
        List<UISkillData> allDatas = Player.me.GetNpc().skillList.GetRouteAllSkillList(1);
        for (int i = 0; i < allDatas.Count; i++)
        {
            UISkillData data = allDatas[i];
            if (data.sklId == sklId)
            {
                return CheckRouteSkillCanUpgrade(data);
            }
        }
        return false;
    }
    #region Reset Cost
    void OpenResetTips(bool open)
    {
        tipsObj.SetActive(open);
    }


    /// <summary>
    /// While the cost tips are open, a gain of the reset item redraws the count by running
    /// OnClickResetPoint again.
    /// </summary>
    void OnAddItem(uint id, byte way)
    {
        if (tipsObj.activeSelf)
        {
            ClearSkillCostMgr.ResetData data = Singleton<ClearSkillCostMgr>.Instance.GetResetData(currentSklId);
            Item addedItem = ItemManager.instance.GetItemByID(id);
            if (data.index == addedItem.index)
            {
                OnClickResetPoint();
            }
        }
    }
    /// <summary>
    /// A count change is handled like an added item, so the open tips also follow stack changes.
    /// </summary>
    void OnUpdateItemCount(uint id, ushort count)
    {
        OnAddItem(id, 0);
    }


    void OnShowMatTips()
    {
        ClearSkillCostMgr.ResetData data = Singleton<ClearSkillCostMgr>.Instance.GetResetData(currentSklId);
        Item it = Item.CreateItem(data.index);
        if (it != null)
        {
            UIManager.Instance.ShowTips(it);
        }
    }

    /// <summary>
    /// Below the free-reset level the request is always sent. Above it, the request is sent only
    /// when the bag holds at least data.cost of the item, otherwise nothing happens.
    /// </summary>
    private void OnReset(bool state)
    {
        //判断是否能重置
        ClearSkillCostMgr.ResetData data = Singleton<ClearSkillCostMgr>.Instance.GetResetData(currentSklId);
        if (Player.me.GetLevel() < ConstDefineMgr.Instance.FreeResetSkillPointLvl)
        {
            FightSkillProtocol.ApplyC2SResetSkillPoint();
        }
        else
        {
            if (data.cost <= ItemManager.instance.GetItemNumInBag(data.index))
            {
                FightSkillProtocol.ApplyC2SResetSkillPoint();
            }

        }
    }
    #endregion
    /// <summary>
    /// Sends one fight skill point for the selected skill. The new level comes back through
    /// Key_ChangeSkillLv.
    /// </summary>
    public void OnClickUpBtn()
    {
        if (CheckInvaildId(currentSklId))
        {
            FightSkillProtocol.ApplyC2SAddSkillPoint(currentSklId, Protocol.Constants.e_skillpoint_type.e_skillpoint_Fight);
        }
    }

    /// <summary>
    /// Runs once, as the fade-out tween's finish callback. It fills the current and next-level
    /// texts, puts both description scroll views back at the top, and then plays the tween in
    /// reverse to fade the page back in.
    /// </summary>
    private void RefreshInfoPage()
    {
        //刷新labaltab
        UISkillData sklData = _mAllSklDataDit[currentSklId];
        mCurSklNameLabel.text = string.Format(StringsMgr.GetString("UISKILLPOINTSKLNAME"), sklData.sklName, sklData.curLevel);
        mCurSklDesc.text = sklData.staticDesc;
        int descSklId = sklData.sklId;
        //猴子的长生诀和猴子的二技能使用相同描述
        if (descSklId == 408)
        {
            descSklId = 403;
        }
        mCurSklMagicDesc.text = GetSklDesc(descSklId, sklData.curLevel);
        UIPanel pan = mCurDescScroll.GetComponent<UIPanel>();
        pan.clipOffset = Vector2.zero;
        mCurDescScroll.transform.localPosition = Vector3.zero;
        mCurDescScroll.ResetPosition();
        // At max level the next-level text is fixed, and the next-level scroll view keeps its
        // current position.
        if (sklData.curLevel >= sklData.maxLevel)
        {
            mNextSklMagicDesc.text = string.Format("[ffffff]已達到最高等級[-]");
        }
        else
        {
            mNextSklMagicDesc.text = GetSklDesc(descSklId, sklData.curLevel + 1);
            UIPanel pan2 = mNextDescScroll.GetComponent<UIPanel>();
            pan2.clipOffset = Vector2.zero;
            mNextDescScroll.transform.localPosition = Vector3.zero;
            mNextDescScroll.ResetPosition();
        }
        PlayPanelAlphaTween(mSkillInfoPanelAlpha, false);
    }

    private void ResetPanel(UIScrollView s)
    {
        
    }

    private string GetSklDesc(int sklId, int sklLv)
    {
        return UIHelper.GetSklDescWithChild(sklId, sklLv);
    }

    /// <summary>
    /// Runs after the point panel fades out. The label shows "remaining/total", for example "3/20",
    /// and the description is moved left by the label's printed width before the panel fades back
    /// in.
    /// </summary>
    private void PointPanelAniOver()
    {
        //刷新技能点
        mLeftPointLabel.text = string.Format("{0}/{1}", Player.me.GetRemainSkillPoint(), _mTotalPoint);
        Vector3 descPos = mPonintDescTrans.localPosition;
        descPos.x = mLeftPointLabel.transform.localPosition.x - mLeftPointLabel.printedSize.x;
        mPonintDescTrans.localPosition = descPos;
        PlayPanelAlphaTween(mPointPanelTween, false);
    }

    /// <summary>
    /// The one-shot callback is removed after it fires, so each call to ChangeRemainPoint triggers
    /// one label update.
    /// </summary>
    private void ChangeRemainPoint()
    {
        PlayPanelAlphaTween(mPointPanelTween, true);
        EventDelegate.Add(mPointPanelTween.onFinished, PointPanelAniOver, true);
    }

    private void RefreshSklLvInfo()
    {
        PlayPanelAlphaTween(mSkillInfoPanelAlpha, true);
        EventDelegate.Add(mSkillInfoPanelAlpha.onFinished, RefreshInfoPage, true);
    }

    /// <summary>
    /// Updates the cached level for any known id and refreshes the info page even when that id is
    /// not the selected one. Unknown ids are ignored.
    /// </summary>
    private void ChangeSkillLv(int sklId, int level)
    {
        if (_mAllSklDataDit.ContainsKey(sklId))
        {
            var sklData = _mAllSklDataDit[sklId];
            sklData.curLevel = level;
            RefreshSklLvInfo();
        }
    }

    /// <summary>
    /// The tweener is enabled after Play so the tween runs even if it disabled itself when it last
    /// finished.
    /// </summary>
    private void PlayPanelAlphaTween(UITweener alpha,bool forward)
    {
        alpha.Play(forward);
        if (!alpha.enabled)
        {
            alpha.enabled = true;
        }
    }
    #endregion


    #region CachedSklData
    /// <summary>
    /// Clearing first keeps repeated enables from duplicating entries. Client types 1, 2 and 3 fill
    /// the passive, second and active lists, and an id present under two types keeps the later
    /// entry in the dictionary.
    /// </summary>
    private void CachedSkillId()
    {
		NpcSkill npcSkl = Player.me.GetNpc().skillList;
        _mAllSklDataDit.Clear();
        _mPassiveSklDatas.Clear();
        _mSecondSklDatas.Clear();
        _mActiveSklDatas.Clear();
        CachedSkillData(npcSkl, 1, _mPassiveSklDatas, _mAllSklDataDit);
        CachedSkillData(npcSkl, 2, _mSecondSklDatas, _mAllSklDataDit);
        CachedSkillData(npcSkl, 3, _mActiveSklDatas, _mAllSklDataDit);
    }

    /// <summary>
    /// Reads route 1's skills of the given client type and adds each one to both the list and the
    /// id lookup.
    /// </summary>
    private void CachedSkillData(NpcSkill skl, byte clientSklType, List<UISkillData> dataList, Dictionary<int, UISkillData> dataDict)
    {
        List<UISkillData> initPassData = skl.GetRouteSklListByClientType(1, clientSklType);

        for (int i = 0, n = initPassData.Count; i < n; i++)
        {
            dataDict[initPassData[i].sklId] = initPassData[i];
            dataList.Add(initPassData[i]);
        }
    }
    #endregion

    #region ShowInfo
    #region ScrollView回调
    /// <summary>
    /// The scroll view passes a pooled cell and a data index, and the matching list entry rebinds
    /// that cell.
    /// </summary>
    private void OnUpdateActiveSkillItem(GameObject arg, int index)
    {
        var item = arg.GetComponent<SkillItem>();
        if (item != null)
            item.Init(_mActiveSklDatas[index]);
    }

    private void OnUpdatePassiveSkillItem(GameObject arg, int index)
    {
        var item = arg.GetComponent<SkillItem>();
        if (item != null)
            item.Init(_mPassiveSklDatas[index]);
    }

    private void OnUpdateSecondSkillItem(GameObject arg, int index)
    {
        var item = arg.GetComponent<SkillItem>();
        if (item != null)
        {
            item.Init(_mSecondSklDatas[index]);
        }
    }
    #endregion
    #endregion

    #region CheckCanUpgradeSkill
    /// <summary>
    /// Returns true when the id is cached, which is the condition for selecting or upgrading it.
    /// </summary>
    private bool CheckInvaildId(int sklId)
    {
        return _mAllSklDataDit.ContainsKey(sklId);
    }

    public static bool CheckRouteSkillCanUpgrade(UISkillData sklData)
    {
        return CheckRouteSkillCanUpgrade(sklData.curLevel, sklData.maxLevel, sklData.reqLevel);
    }

	/// <summary>
	/// Checks the route skill can upgrade.
	/// </summary>
	/// <returns><c>true</c>, if route skill can upgrade was checked, <c>false</c> otherwise.</returns>
	/// <param name="curLevel">Current level.</param>
	/// <param name="maxLevel">Max level.</param>
	/// <param name="reqLevel">Req level.</param>
	static bool CheckRouteSkillCanUpgrade(int curLevel, int maxLevel, int reqLevel)
	{
		// Needs unspent points, a learned skill (level at least 1), room below maxLevel, and
		// player level minus reqLevel at least curLevel. With player level 40 and reqLevel 35,
		// level 5 passes and level 6 fails.
		if (Player.me.GetRemainSkillPoint() > 0 && curLevel >= 1 && maxLevel > curLevel && Player.me.GetLevel() - reqLevel >= curLevel)
		{
			return true;
		}
		return false;
	}
    #endregion
}
