/*
 * Drives the tower draw window. Opening it builds one reward grid per floor, fills the cost
 * labels, shows the floor and adds message listeners that CloseWindow removes. A level 0 draw
 * sends ApplyRoll and starts a highlight that steps across the current floor's grid in Update,
 * speeding up as it goes. The prize id from Key_ApplyAwardId sets where it stops; once the minimum
 * run time is spent and the highlight reaches that cell, EndAnim sends ApplyAward and marks it.
 * Other levels send ApplyRoll without animation, their results reach the prize panel through
 * Key_GoldSilverTowerNoticePrize, and the record list is paged by server requests.
 */
using UnityEngine;
using System.Collections.Generic;
using Networking;

/// <summary>
/// 聚宝阁UI
/// </summary>
public class UIGoldAndSilverTower : UIBase
{
    private const string EffectAbName = "dazhuanpan";
    private const string DrawEffectResName = "UI_chou_jiang";
    private const string RewardSelectedEffectResName = "UI_xuanzhong";
    private const int DrawAnimationCount = 4;
    /// <summary>
    /// Floor for the step interval. BeginAnim overwrites it per floor, so the inspector value holds
    /// only until the first draw.
    /// </summary>
    [Range(0.01f, 0.2f)]
    [Header("anim")]
    public float DrawAnimSpeed = 0.1f;
    /// <summary>
    /// Interval of the first step, lowered by DrawSpeedChangeFactor after each step.
    /// </summary>
    [Range(0.1f, 0.5f)]
    public float DrawAnimStartSpeed = 0.2f;
    public float DrawSpeedChangeFactor = 0.01f;
    public UILabel CurLayerLabel;
    public UIGrid[] RewardGrids;
    public UILabel CountDownLabel;
    public UIScrollView RecordView;
    public UIGrid RecordGrid;
    public UILabel RecordLabel;
    public UILabel[] DrawMoneyLabels;
    public GameObject FreeDrawTips;
    public UILabel PageLabel;
    public UIButton[] PageBtns;
    public GameObject TipsObj;
    public UIGoldSilverTowerPrizeShow PrizeShow;

    /// <summary>
    /// Highlight copies that Update reuses in turn. OnEffectLoadCallBack fills them, so entries can
    /// still be null.
    /// </summary>
    private GameObject[] mDrawAnimObjs = new GameObject[4];
    private GameObject mRewardSelectedObj;
    /// <summary>
    /// Grid index of the drawn prize; -1 until the server answer arrives.
    /// </summary>
    private int mDrawTargetIndex = -1;
    private bool mIsPlayAnim = false;
    private float mAnimIntervalTime = 0.2f;
    /// <summary>
    /// Minimum remaining run time; the highlight cannot stop before this reaches 0.
    /// </summary>
    float mLeastAnimTime = 0f;
    float mLastAnimTime = 0.0f;
    int mDrawLevel = 0;
    /// <summary>
    /// Number of highlight copies in use: the smaller of 4 and the floor's item count.
    /// </summary>
    private int mUseDrawAnimCount = 4;
    /// <summary>
    /// 0-based floor, used both as the key in mCacheLayerData and as the index into RewardGrids.
    /// </summary>
    private int mCurLayer = 0;
    private int mCurSelIndex = 0;
    private int mCurPage = 1;
    private int mMaxPage = 1;
    private string[] mRecordList;
    /// <summary>
    /// Maps grid index to the rows shown in that grid, kept in child order, so a row's list index
    /// equals its cell index.
    /// </summary>
    private Dictionary<int,List<GoldAndSilverTowerMgr.DrawLayerData>> mCacheLayerData = new Dictionary<int,List<GoldAndSilverTowerMgr.DrawLayerData>>();
    /// <summary>
    /// Activity end in GameUtils.GetTime units; 0 turns the countdown off.
    /// </summary>
    private int mActEndTime;
    /// <summary>
    /// Real time of the next countdown refresh.
    /// </summary>
    private float mLastRefreshTime;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        LoadEffect();

        InitPropItems();
        SetDrawMoney();
        RefreshCurLayerInfo();

        // An end time of 0 becomes 1, so the first Update shows the ended text and then turns the
        // countdown off.
        mActEndTime = Singleton<GoldAndSilverTowerMgr>.Instance.ActEndTime == 0 ? 1 : Singleton<GoldAndSilverTowerMgr>.Instance.ActEndTime;

        Messenger<uint>.AddListener("Key_ApplyAwardId", SetDrawTargetIndex);
        Messenger<TreasureHuntingProxy.RecordInfo>.AddListener("Key_GoldSilverTowerRecordList", RefreshRecord);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<List<int>>.AddListener("Key_GoldSilverTowerNoticePrize", OnPrizeDisplay);

        // Requests the current page; RefreshRecord applies the reply.
        GetRecordPageInfo();
        SetPageInfo();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger<uint>.RemoveListener("Key_ApplyAwardId", SetDrawTargetIndex);
        Messenger<TreasureHuntingProxy.RecordInfo>.RemoveListener("Key_GoldSilverTowerRecordList", RefreshRecord);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<List<int>>.RemoveListener("Key_GoldSilverTowerNoticePrize", OnPrizeDisplay);
    }

    public override void OnClickEvent(GameObject obj)
    {
        // A button name carries the action before '_' and, for draw buttons, the level after it:
        // "prizeDrawBtn_2" draws at level 2.
        string[] arr = obj.name.Split('_');
        switch (arr[0])
        {
            case "prizeDrawBtn":
                int level = int.Parse(arr[1]);
                BeginPrizeDraw(level);
                break;
            case "showTipsBtn":
                TipsObj.SetActive(true);
                break;
            case "closeTipsObj":
                TipsObj.SetActive(false);
                break;
            // Page buttons only send a request; mCurPage is set again from the reply.
            case "prepageBtn":
                if (mCurPage > 1)
                {
                    mCurPage--;
                    GetRecordPageInfo();
                }
                break;
            case "nextpageBtn":
                if (mCurPage < mMaxPage)
                {
                    mCurPage++;
                    GetRecordPageInfo();
                }
                break;
        }
    }

    /// <summary>
    /// 初始化物品
    /// </summary>
    private void InitPropItems()
    {
        // Grid i shows floor i+1, because GetLayerPrize takes 1-based floors.
        mCacheLayerData.Clear();
        for (int i = 0; i < RewardGrids.Length; i++)
        {
            var layerData = Singleton<GoldAndSilverTowerMgr>.Instance.GetLayerPrize(i + 1);
            mCacheLayerData[i] = layerData;
            var items = new List<Item>();
            for (int j = 0; j < layerData.Count; j++)
            {
                Item item = Item.CreateItem(layerData[j].Prize.itemIndex);
                item.count = (ushort)layerData[j].Prize.materialNum;
                items.Add(item);
            }
            InitPropItems(RewardGrids[i], items);
        }
    }

    private void InitPropItems(UIGrid grid, List<Item> items)
    {
        int len = grid.transform.childCount;
        // Adds cells until the child count reaches items.Count, reusing existing children. With 3
        // children and 5 items, it creates 2.
        for (; len++ < items.Count; )
        {
            UIPropItemMgr.Instance.GetPropItem(this, grid.transform, Vector3.zero, "", "NGUI", false);
        }
        for (int i = 0; i < items.Count; i++)
        {
            UIPropItem item = grid.transform.GetChild(i).GetComponent<UIPropItem>();
            item.Init(items[i], (int)eCurrencyType.EC_TYPE_XIANYU, 2u);
            item.FastSetClickDefault();
        }
        grid.Reposition();
    }

    /// <summary>
    /// max limits how many labels are written; OnTaskValueChange passes 1 to rewrite only the level
    /// 0 label.
    /// </summary>
    private void SetDrawMoney(int max = int.MaxValue)
    {
        var values = Singleton<GoldAndSilverTowerMgr>.Instance.PrizeDrawMoneyList;
        int i = 0;
        // Only level 0 is checked for a free draw. When free, its label reads free and the cost
        // loop starts at level 1.
        if (Singleton<GoldAndSilverTowerMgr>.Instance.CanFreeDraw(i))
        {
            DrawMoneyLabels[i].text = "免費";
            FreeDrawTips.SetActive(true);
            ++i;
        }
        else
        {
            FreeDrawTips.SetActive(false);
        }
        for (; i < values.Count && i < DrawMoneyLabels.Length && i < max; i++)
        {
            DrawMoneyLabels[i].text = string.Format("{0}{1}",
                UIHelper.ParseCurrency2LabelName((int)values[i].CurrencyType), values[i].Cost);
        }
    }

    private void RefreshRecord(TreasureHuntingProxy.RecordInfo info)
    {
        // Page numbers from the reply replace the local ones.
        mCurPage = info.curPage;
        mMaxPage = info.maxPage;
        mRecordList = info.mRecordList;
        UIHelper.InitItem(RecordGrid.transform, RecordLabel, mRecordList.Length, OnSetRecordItem);
        RecordGrid.Reposition();
        SetPageInfo();
    }

    private void OnSetRecordItem(UILabel label, int index)
    {
        label.text = string.Format("[404040]{0}", mRecordList[index]);
        // The entry's first child is shown on every row except the last.
        label.transform.GetChild(0).gameObject.SetActive(index + 1 < mRecordList.Length);
    }

    private void GetRecordPageInfo()
    {
        AdventureManager.Instance.ApplyGoldSilverRecordList((byte)mCurPage);
    }

    private void SetPageInfo()
    {
        PageLabel.text = string.Format("{0}/{1}", mCurPage, mMaxPage);
        SetBtnState(PageBtns[0], mCurPage > 1);
        SetBtnState(PageBtns[1], mCurPage < mMaxPage);
    }

    private void SetBtnState(UIButton btn, bool enable)
    {
        // A zero duration applies the enabled look at once, then the normal tween time is
        // restored.
        btn.duration = 0;
        btn.isEnabled = enable;
        btn.duration = 0.2f;
    }

    private void RefreshCurLayerInfo()
    {
        mCurLayer = Singleton<GoldAndSilverTowerMgr>.Instance.CurLayer;
        // Shown to the player as 1-based.
        CurLayerLabel.text = (mCurLayer + 1).ToString();
    }

    private void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId == GoldAndSilverTowerMgr.GroupId)
        {
            if (taskId == GoldAndSilverTowerMgr.LayerTaskId)
            {
                RefreshCurLayerInfo();
            }
            else
            {
                // Any other task in the group is treated as a free-time change, so only the level
                // 0 label is refreshed.
                SetDrawMoney(1);
            }
        }
    }

    void Update()
    {
        if (mIsPlayAnim)
        {
            // The first step fires at once, because BeginAnim sets mLastAnimTime to 0.
            if (Time.time - mLastAnimTime >= mAnimIntervalTime)
            {
                mLastAnimTime = Time.time;
                // Copies are used in turn, so up to four recent cells stay lit as a trail.
                int i = mCurSelIndex % mUseDrawAnimCount;
                GameObject obj = mDrawAnimObjs[i];
                if (obj)
                {
                    obj.SetActive(false);
                    obj.transform.position = RewardGrids[mCurLayer].transform.GetChild(mCurSelIndex).position;
                    obj.SetActive(true);
                }

                // The highlight stops only when the minimum time is spent and it sits on the
                // target. Until the server answer sets mDrawTargetIndex, it keeps looping.
                if (mLeastAnimTime <= 0.0f && mDrawTargetIndex == mCurSelIndex)
                {
                    EndAnim();
                }
                else if (++mCurSelIndex >= RewardGrids[mCurLayer].transform.childCount)
                {
                    mCurSelIndex = 0;
                }
                // The interval shrinks by DrawSpeedChangeFactor per step, down to DrawAnimSpeed.
                // With a start of 0.2, a factor of 0.01 and a floor of 0.075, it reaches 0.075 on
                // the 13th step.
                mAnimIntervalTime = Mathf.Max(DrawAnimSpeed, mAnimIntervalTime - DrawSpeedChangeFactor);
            }

            mLeastAnimTime -= Time.deltaTime;
        }

        if (mActEndTime > 0)
        {
            int curTime = (int)GameUtils.GetTime();
            // Refreshes the countdown at most once per real second.
            if (mLastRefreshTime < Time.realtimeSinceStartup)
            {
                string chineseTime = GameUtils.GetChineseTime(Mathf.Max(mActEndTime - curTime, 0));
                mLastRefreshTime = Time.realtimeSinceStartup + 1.0f;
                // Once past the end, shows the ended text and clears mActEndTime so this block
                // stops running.
                if (curTime > mActEndTime)
                {
                    mActEndTime = 0;
                    CountDownLabel.text = "已結束";
                    return;
                }
                CountDownLabel.text = chineseTime;
            }
        }
    }

    private void LoadEffect()
    {
        // Both loads report to OnEffectLoadCallBack, passing this window as arg.
        ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(this, Global.getUIEffectPath(string.Format("{0}/{1}", EffectAbName, DrawEffectResName)), DrawEffectResName, OnEffectLoadCallBack, this);
        ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(this, Global.getUIEffectPath(string.Format("{0}/{1}", EffectAbName, RewardSelectedEffectResName)), RewardSelectedEffectResName, OnEffectLoadCallBack, this);
    }

    /// <summary>
    /// 加载完成
    /// </summary>
    private static void OnEffectLoadCallBack(Object obj, string abName, string resName, object arg)
    {
        // The callback is static, so it takes the window from arg and does nothing if that window
        // is gone.
        UIGoldAndSilverTower uiObj = arg as UIGoldAndSilverTower;
        if (uiObj)
        {
            GameObject prefab = obj as GameObject;
            // Effects are placed under the parent of the first grid and start hidden.
            prefab.transform.parent = uiObj.RewardGrids[0].transform.parent;
            prefab.transform.localScale = Vector3.one;
            prefab.transform.position = Vector3.zero;
            prefab.SetActive(false);

            if (resName.Equals(DrawEffectResName))
            {
                // The loaded object becomes copy 0 and is cloned into the remaining slots.
                uiObj.mDrawAnimObjs[0] = prefab;
                for (int i = 1; i < uiObj.mDrawAnimObjs.Length; i++)
                {
                    uiObj.mDrawAnimObjs[i] = Instantiate(prefab, prefab.transform.parent, prefab.name);
                    uiObj.mDrawAnimObjs[i].SetActive(false);
                }
            }
            else if (resName.Equals(RewardSelectedEffectResName))
            {
                uiObj.mRewardSelectedObj = prefab;
            }
        }
    }

    private void BeginAnim()
    {
        if (!mIsPlayAnim)
        {
            mIsPlayAnim = true;
            // Sets a minimum run time of 2.1 seconds before a stop is allowed.
            mLeastAnimTime = 2.1f;
            mLastAnimTime = 0.0f;
            mCurSelIndex = 0;
            mDrawTargetIndex = -1;
            mAnimIntervalTime = DrawAnimStartSpeed;
            mUseDrawAnimCount = RewardGrids[mCurLayer].transform.childCount;
            mUseDrawAnimCount = mUseDrawAnimCount > 4 ? 4 : mUseDrawAnimCount;
            // Higher floors get a slower top speed: floor 0 gives 0.075, floor 2 gives 0.125.
            DrawAnimSpeed = 0.075f + 0.025f * mCurLayer;
            for (int i = 0; i < mDrawAnimObjs.Length; i++)
            {
                if(mDrawAnimObjs[i] && mDrawAnimObjs[i].activeSelf)
                {
                    mDrawAnimObjs[i].SetActive(false);
                }
            }
            // ApplyRoll is sent only after the state reset, so an early server answer still sets
            // the target.
            DoPrizeDraw(mDrawLevel);
            // With one cell or none, the highlight stops at index 0 at once.
            if (mUseDrawAnimCount <= 1)
            {
                mDrawTargetIndex = 0;
                EndAnim();
            }
        }
    }

    private void EndAnim()
    {
        if (mIsPlayAnim)
        {
            mIsPlayAnim = false;
            // The award is claimed only when the highlight stops, and then the target cell is
            // marked.
            RemoteProcedureCall.CallServerScript("GoldSilverTowerCmd", "ApplyAward");
            if (mRewardSelectedObj)
            {
                mRewardSelectedObj.transform.position = RewardGrids[mCurLayer].transform.GetChild(mDrawTargetIndex).position;
                mRewardSelectedObj.SetActive(true);
            }
        }
    }

    private void SetDrawTargetIndex(uint prizeId)
    {
        List<GoldAndSilverTowerMgr.DrawLayerData> layerData = null;
        if (mCacheLayerData.TryGetValue(mCurLayer, out layerData))
        {
            for (int i = 0; i < layerData.Count; i++)
            {
                // The prize must be on the current floor's cached list. Otherwise the index stays
                // at -1 and an error is logged.
                if (layerData[i].PrizeId == (int)prizeId)
                {
                    mDrawTargetIndex = i;
                    break;
                }
            }
        }
        if(mDrawTargetIndex < 0)
        {
            Debug.LogErrorFormat("error prize id {0} on layer {1}", prizeId, mCurLayer);
        }
    }

    private void BeginPrizeDraw(int level)
    {
        if (!mIsPlayAnim)
        {
            GoldAndSilverTowerMgr.DrawLevelData data = Singleton<GoldAndSilverTowerMgr>.Instance.PrizeDrawMoneyList[level];
            int hasNum = Player.me.GetMyECNum(data.CurrencyType);
            int costNum = data.Cost;
            // The draw needs either a free draw at this level or enough of its currency; otherwise
            // a shortage notice for that currency is shown.
            if (Singleton<GoldAndSilverTowerMgr>.Instance.CanFreeDraw(level) || hasNum >= costNum)
            {
                if (mRewardSelectedObj)
                {
                    mRewardSelectedObj.SetActive(false);
                }
                mDrawLevel = level;
                // Only level 0 plays the animation; other levels go straight to the server.
                if (mDrawLevel == 0)
                {
                    BeginAnim();
                }
                else
                {
                    DoPrizeDraw(level);
                }
            }
            else
            {
                UIManager.Instance.ShowEcNumNotEnough(data.CurrencyType);
            }
        }
    }

    private void DoPrizeDraw(int level)
    {
        var drawLevelDatas = Singleton<GoldAndSilverTowerMgr>.Instance.PrizeDrawMoneyList;
        if (drawLevelDatas.Count > level)
        {
            // Sends the level's Count; levels past the end of the table are ignored.
            RemoteProcedureCall.CallServerScript("GoldSilverTowerCmd", "ApplyRoll", drawLevelDatas[level].Count);
        }
    }

    private void OnPrizeDisplay(List<int> prizeList)
    {
        PrizeShow.SetItems(prizeList);
        // Records are requested again only while page 1 is shown.
        if (mCurPage == 1)
        {
            GetRecordPageInfo();
        }
    }
}
