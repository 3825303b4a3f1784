/*
 * Drives an activity window where the player rolls a die to move a figure along a path of nodes
 * and collect rewards. OpenWindow subscribes to messages and asks ActivityMgr for data; Refresh
 * rebuilds the whole board from ActMiGongXunBaoMgr, while RefreshAward updates only cost, die and
 * figure position. A roll starts at the prize button, whose collider stays disabled until PlayStep
 * reports an error or StartCountStock finishes animating the move and requests the reward.
 * FixedUpdate keeps a once-a-second countdown to the activity end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine;

public class UIMiGongXunBao : UIBase
{
    /// <summary>
    /// Die face sprites ordered for rolls 1 to 6; InitStock maps a roll of n to index n - 1.
    /// </summary>
    string[] strDice = new string[] { "icon_yidian", "icon_erdian", "icon_sandian", "icon_sidian", "icon_wudian", "icon_liudian" };

 

    //活動路徑
    public GameObject objPath;

    //人走的路徑
    public GameObject objPerson;

    //路徑點
    public GameObject[] objPathlist;

    //雷射
    public GameObject[] objPath2list;

    //骰子
    public UISprite spStock;

    //骰子旋轉
    public TweenRotation twStock;

    //點擊按鈕
    public UISprite spbtnPrize;

    //消耗數量
    public UILabel lblcostmoney;

    //免費次數
    public UILabel lblfree;

    //提示物件
    public GameObject objtips;

    //活動倒計時
    public UILabel lbltimes;
    //世界标签
    public UILabel lblrecorddesc;

    //活动记录列表显示
    public UIGrid gdrecordgrid;

    //复制标签点
    public UILabel lbltemp;
    //活动记录滚动
    public UIScrollView recordscroll;
    //奖励描述
    public UILabel lbldisplaydesc;

    //奖励列表显示
    public UIGrid gdDisplay;

    //toggle
    public UIToggle mFirstToggle;

    //小人框
    public UISprite spkuang;
     
    //活动开始倒计时
    int mActEndTime = 0;
    //定时刷新物品
    float mLastRefreshTime = 0f;

    //播放中
    bool isPlay;
   
    #region MonoBehaviour

    /// <summary>
    /// Subscriptions made here are removed in OnDestroy, not in CloseWindow.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        Messenger.AddListener("Key_ActMiGongXuBaoRefreshData", Refresh);
        Messenger.AddListener("Key_ActMiGongXuBaoReward", RefreshAward);
        Messenger<int>.AddListener("Key_ActMiGongXunBaoStep",PlayStep);
        Messenger.AddListener("Key_ActMiGongXunBaoContents", RefreshRecord);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        objtips.SetActive(false);
        // An end time of zero or less leaves the countdown label untouched, since UpDataTime then
        // returns early.
        mActEndTime = UIHelper.GetActEndTime(7, 1);
         
        lbltemp.text = "";
        lbltemp.gameObject.SetActive(false);

        // Nothing is drawn from the manager here; the reply is handled by the message listeners
        // registered above.
        ActivityMgr.Instance.GetActMiGongInfo();
        isPlay = false;
        // Reset so the window opens on the first record tab.
        mFirstToggle.ForceChangeValue(true);
        // All reward markers start hidden until Refresh or a task update switches them on.
        for (int i = 0; i < objPath2list.Length; i++)
        {
            objPath2list[i].SetActive(false);
        }
    }

    void OnDestroy()
    {
        
        Messenger.RemoveListener("Key_ActMiGongXuBaoRefreshData", Refresh);
        Messenger.RemoveListener("Key_ActMiGongXuBaoReward", RefreshAward);
        Messenger<int>.RemoveListener("Key_ActMiGongXunBaoStep",PlayStep);
        Messenger.RemoveListener("Key_ActMiGongXunBaoContents", RefreshRecord);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }


    /// <summary>
    /// 世界记录和活动记录点击
    /// </summary>
    /// <param name="mToggle"></param>
    public void TabValueChange(UIToggle mToggle)
    {
        // A toggle turning off is ignored, so only the newly selected tab requests records; the
        // tab's object name picks world or activity records.
        if (mToggle.value)
        {
            if (mToggle.gameObject.name.Equals("ServerRecord"))
            {
                ActivityMgr.Instance.GetXunBaoContents((int)e_ActMiGongXunBaoContents.Tye_World);
            }
            else
            {
                ActivityMgr.Instance.GetXunBaoContents((int)e_ActMiGongXunBaoContents.Tye_Activty);
            } 
        }
        

    }

    /// <summary>
    /// 初始奖励是否开启
    /// </summary>
    void InitPathRewardSprite()
    {

        for (int i = 0; i < objPath2list.Length; i++)
        {
            // Marker i reads reward id 10 + i + 1, so index 0 reads 11; OnTaskValueChange inverts
            // the same mapping.
            int rdstep = ActMiGongXunBaoMgr.Instance.GetRewardStepState(10 + i + 1);

            objPath2list[i].SetActive(rdstep > 0);


        }
    }

    /// <summary>
    /// 小人初始定位
    /// </summary>
    void InitPathStep()
    {
        int currStep = ActMiGongXunBaoMgr.Instance.CurrLunStep;
        // Step 0 puts the figure at the start under the path root with the frame hidden; steps 1
        // to the node count put it on node step - 1 with the frame sized to that node; larger
        // steps leave it where it was.
        if (currStep == 0)
        {
            objPerson.transform.parent = objPath.transform;
            objPerson.transform.localPosition = Vector3.zero;
            spkuang.gameObject.SetActive(false);
        }
        else if (currStep <= objPathlist.Length)
        {
            objPerson.transform.parent = objPathlist[currStep - 1].transform;
            objPerson.transform.localPosition = Vector3.zero;
            spkuang.transform.localScale = objPathlist[currStep - 1].transform.localScale;
            spkuang.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 初始骰子物品
    /// </summary>
    void InitPathItem()
    {
        List<CommonMaterialData> mStepDiplayerList = ActMiGongXunBaoMgr.Instance.StepDiplayerItemlist;
        for (int i = 0; i < mStepDiplayerList.Count; i++)
        {
            // Items beyond the number of path nodes are skipped.
            if (i < objPathlist.Length)
            {
                UIPropItem item = UIPropItemMgr.Instance.GetPropItem(this, objPathlist[i].transform, Vector3.zero, "item");
                item.Init(mStepDiplayerList[i], (uint)e_PropUI_Type.PropUI_Default_SHOW);
                item.FastSetClickDefault();
            }
        }
    }

    /// <summary>
    /// 骰子
    /// </summary>
    void InitStock()
    {
        int step = ActMiGongXunBaoMgr.Instance.RandGoStep;
        // Rolls 1 to 6 pick their own face; 0 and anything above 6 show the last face.
        if (step == 0)
        {
            spStock.spriteName = strDice[5];
        }
        else if (step <= strDice.Length)
        {
            spStock.spriteName = strDice[step - 1];
        }
        else
        {
            spStock.spriteName = strDice[5];
        }

    }

    /// <summary>
    /// 初始消费
    /// </summary>
    void InitCost()
    {
        lblcostmoney.gameObject.SetActive(false);
        lblfree.gameObject.SetActive(false);

        int nFreeTimes = ActMiGongXunBaoMgr.Instance.FreeNum;
        // Free rolls take priority; the paid cost appears only when none remain, in red when it
        // exceeds the player's balance of the cost currency.
        if (nFreeTimes > 0)
        {
            lblfree.gameObject.SetActive(true);
            lblfree.text = string.Format("免費次數:{0}",nFreeTimes);
        }
        else
        {
            lblcostmoney.gameObject.SetActive(true);

            int nCost = ActMiGongXunBaoMgr.Instance.nCostNum;
            if (nCost > Player.me.GetMyECNum((eCurrencyType)(ActMiGongXunBaoMgr.Instance.nCostType)))
            {

                lblcostmoney.color = Color.red;
            }
            else
            {
                lblcostmoney.color = Color.white;
            }

            lblcostmoney.text = ActMiGongXunBaoMgr.Instance.nCostNum.ToString();
        }
    }


    /// <summary>
    /// 奖励显示位置
    /// </summary>
    void InitReward()
    {
        // Existing children are hidden before the new items are added, and the grid is
        // repositioned afterwards.
        gdDisplay.ShowChildren(false);

        List<CommonMaterialData> mStepDiplayerList = ActMiGongXunBaoMgr.Instance.DisplayerItemlist;
        for (int i = 0; i < mStepDiplayerList.Count; i++)
        {
            UIPropItem item = UIPropItemMgr.Instance.GetPropItem(this, gdDisplay.gameObject.transform, Vector3.zero, "item");
            // Display items are shrunk to 0.7 scale.
            item.transform.localScale = new Vector3(0.7f, 0.7f, 0f);
            item.Init(mStepDiplayerList[i], (uint)e_PropUI_Type.PropUI_Default_SHOW);
            item.FastSetClickDefault();
        }

        gdDisplay.Reposition();
    }

    void UpDataTime()
    {
        if (mActEndTime <= 0)
        {
            return;
        }
        int nNowTime = (int)(GameUtils.GetTime());
        // Limits label updates to once per real second, although FixedUpdate calls this on every
        // physics step.
        if (mLastRefreshTime < Time.realtimeSinceStartup)
        {
            // Remaining seconds are clamped at 0, so the label never shows a negative time.
            string strRollActMsg = string.Format("[4C2700]活動倒計時：[AC0909]{0}[-][-]", GameUtils.GetChineseTime(Mathf.Max(mActEndTime - nNowTime, 0)));
            lbltimes.text = strRollActMsg;
            mLastRefreshTime = Time.realtimeSinceStartup + 1;
            // Once the end time has passed, the last update has shown zero, and zeroing
            // mActEndTime stops further work.
            if (nNowTime > mActEndTime)
            {
                mActEndTime = 0;
            }
        }
    }

    void PlayStep(int err)
    {
        // A nonzero code means the roll failed, so the prize button disabled on click is
        // re-enabled and no animation plays.
        if (err != 0)
        {
            isPlay = false;
            SetPrizeState(true);
            return;
        }
       
        // The tween start angle is set to 359 while the roll plays and back to 0 once the result
        // face shows.
        twStock.from.z = 359;
        // Started by name so that StopCoroutine with the same name cancels an earlier run that is
        // still animating.
        StopCoroutine("StartCountStock");
        StartCoroutine("StartCountStock");
        isPlay = true;
    }

    IEnumerator StartCountStock()
    {
        // Waits 1.2 seconds before showing the result face.
        yield return new WaitForSeconds(1.2f);
        InitStock();
        twStock.from.z = 0;

        int nCurrLunStep = ActMiGongXunBaoMgr.Instance.CurrLunStep;
        int nRandStep = ActMiGongXunBaoMgr.Instance.RandGoStep;

        spkuang.transform.localScale = Vector3.one;

        // Moves the figure one node every 0.1 seconds, from the node after CurrLunStep through
        // CurrLunStep + RandGoStep: current 3 and roll 4 visit nodes 4 to 7, indices 3 to 6; nodes
        // past the path's end are skipped without waiting.
        for (int i = nCurrLunStep + 1; i < nCurrLunStep + 1 + nRandStep; i++)
        {
            if (i <= objPathlist.Length)
            {
                objPerson.transform.parent = objPathlist[i - 1].transform;
                objPerson.transform.localPosition = Vector3.zero;
                yield return new WaitForSeconds(0.1f);
            }
        }
    
        // The reward is requested only after the move finishes; closing mid-move sends the request
        // from OnClickEvent instead.
        ActivityMgr.Instance.GetApplyXunBaoReward();
        SetPrizeState(true);
        isPlay = false;
        StopCoroutine("StartCountStock");

    }

    void RefreshRecord()
    {
        gdrecordgrid.ShowChildren(false);
        RefreshRecordDesc();
     
        List<string> msgList = ActMiGongXunBaoMgr.Instance.tbRecordlist;
        int i = 0;
        // The list is walked from its end, so its last entry becomes child "0", the one before it
        // child "1", and so on.
        for (int j = msgList.Count - 1; j >= 0; j--)
        {

            GameObject obj = gdrecordgrid.AddChildFromTemplate(lbltemp.gameObject, i.ToString());
            obj.GetComponent<UILabel>().text = msgList[j];
            i++;
        }

        // The template label is hidden again after cloning.
        lbltemp.gameObject.SetActive(false);
        gdrecordgrid.Reposition();
        recordscroll.ResetPosition();
    }
    /// <summary>
    /// 刷新世界标签
    /// </summary>
    void RefreshRecordDesc()
    {
        lblrecorddesc.text = ActMiGongXunBaoMgr.Instance.GetAllSvrDesc;
    }

   /// <summary>
   /// 刷新奖励开放
   /// </summary>
    void RefreshAward()
    {
        // After a reward only cost, die face and figure position change; path items, markers and
        // reward displays are not rebuilt.
        InitCost();

        InitStock();

        InitPathStep();
    }

    /// <summary>
    /// 界面的刷新
    /// </summary>
    void Refresh()
    {
        //骰子
        InitStock();
        //消耗
        InitCost();

        //活动路径
        //小人初始定位
        InitPathStep();
        //初始奖励是否开启
        InitPathRewardSprite();

        //骰子初始物品
        InitPathItem();

        //初始奖励和反奖励展示
        InitReward();

    }

    void SetPrizeState(bool flag)
    {
        // Disabling the collider on the button's parent blocks clicks on the prize button while a
        // roll is pending or animating.
        spbtnPrize.transform.parent.GetComponent<BoxCollider>().enabled = flag;

    }


    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);

        if (obj.name == "btnPrize")
        {
            // The button stays disabled until PlayStep receives an error or StartCountStock
            // completes.
            SetPrizeState(false);
            ActivityMgr.Instance.GetApplyXunBao();
        }
        else if (obj.name == "btnWenhao")
        {
            objtips.SetActive(true);
        }
        else if (obj.name == "btncloseTipsObj")
        {
            objtips.SetActive(false);
        }
        else if (obj.name == "closeBtn")
        {
            if (isPlay)
            {
                //如果玩法直接关掉，直接请求完成
                ActivityMgr.Instance.GetApplyXunBaoReward();
            }

        }
  

    }

    public  override void CloseWindow()
    {
        base.CloseWindow();
    }

    void OnTaskValueChange(int groupId, int taskId)
    {
        // Task changes from any other group are ignored.
        if (groupId != 4458)
            return;
        int rewardStepsCount = 42;
        // Task ids 11 to 52 map to marker taskId - 11: task 15 updates marker 4; indices past the
        // marker array are ignored.
        if (taskId >= 11 && taskId <= 10 + rewardStepsCount)
        {
           
            int stepIndex = taskId - 10 - 1;
            int rdstep = ActMiGongXunBaoMgr.Instance.GetRewardStepState(taskId);
            if (stepIndex >= 0 && stepIndex < objPath2list.Length)
            {
                    objPath2list[stepIndex].SetActive(rdstep > 0);
            
            }
           
        }
        else if (taskId == (int)e_MiGongXunBaoType.Type_WorldMsg)
        {
            RefreshRecordDesc();
        }

    }

    void Start()
    {

    }

    void FixedUpdate()
    {
        UpDataTime();
    }
    #endregion
}
