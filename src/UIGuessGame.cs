/*
 * Drives the quiz activity window from the GuessGameManager singleton. It shows one of four state
 * panels, the left summary, the reward boxes, the current question and, after answering ends, the
 * retrieval of lost exp. Server messages and confirm-box replies call Refresh and the other
 * handlers, which redraw from the manager's data. FixedUpdate counts down a 2-second pause after
 * each answer and, when the clock passes the activity's begin or end, asks for new info at most
 * once per 5 seconds. Retrieval handlers open a direct exchange when currency is short and resume
 * through its callback.
 */
using UnityEngine;

public class UIGuessGame : UIBase
{
    [Header("Common")]
    public UIButton RankBtn;
    public UIGuessGameRank RankObj;
    public UILabel AnswerRightLabel;
    public UILabel CurrentRankLabel;
    public UILabel TotalExpLabel;
    public UILabel TotalMoneyLabel;
    [Header("UnOpen")]
    public GameObject ActUnOpenObj;
    public UILabel BeginTimeLabel;
    public UILabel EndTimeLabel;
    [Header("CanOpen")]
    public GameObject ActCanOpenObj;
    [Header("Opened")]
    public GameObject AnswerObj;
    public GameObject ActOpenedObj;
    public UILabel AnswerProgressLabel;
    public UILabel TotalTimeLabel;
    public UILabel QuestionTitleLabel;
    public UIMainGeneralItem[] ChoiceBtns;
    public GameObject SeekHelpObj;
    [Header("Closed")]
    public GameObject ActClosedObj;
    public UILabel SummarizeLabel;
    public UIGrid RetrieveBtnGrid;
    public UIButton RetrieveErrorBtn;
    public UIButton RetrieveMissBtn;
    public UILabel RetrieveErrorCostLabel;
    public UILabel RetrieveMissCostLabel;
    [Header("AnswerReward")]
    public UIGrid AnserRewardGrid;
    public UIMainGeneralItem AnserRewardItem;

    /// <summary>
    /// Subscribes to the info, box-award and answer messages and to the two retrieval confirm
    /// boxes. CloseWindow removes the same five, so the two lists must stay in step. Setting the
    /// throttle clock here makes the first request from QuestRefreshUI wait at least 5 seconds.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        Messenger.AddListener("Key_GameGuessInfo", Refresh);
        Messenger.AddListener("Key_GameGuessBoxAward", RefreshBoxRewards);
        Messenger<int, int>.AddListener("Key_GameGuessAnswer", OnAnswerQuestion);
        UIManager.Instance.AddMessageBoxListener("UIGuessGameErrorMsg", OnGetbackErrorAwardCallBack);
        UIManager.Instance.AddMessageBoxListener("UIGuessGameMissMsg", OnGetbackMissAwardCallBack);
        mLastRequestRefreshTime = Time.realtimeSinceStartup;
        Refresh();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger.RemoveListener("Key_GameGuessInfo", Refresh);
        Messenger.RemoveListener("Key_GameGuessBoxAward", RefreshBoxRewards);
        Messenger<int, int>.RemoveListener("Key_GameGuessAnswer", OnAnswerQuestion);
        UIManager.Instance.RemoveMessageBoxListener("UIGuessGameErrorMsg", OnGetbackErrorAwardCallBack);
        UIManager.Instance.RemoveMessageBoxListener("UIGuessGameMissMsg", OnGetbackMissAwardCallBack);
    }

    private void FixedUpdate()
    {
        // A positive value means the pause set by OnAnswerQuestion is running. When it reaches 0,
        // the window either asks the server for the final info or redraws to show the next
        // question.
        if (mWaitForQuestNextQuestion > 0)
        {
            mWaitForQuestNextQuestion -= Time.fixedDeltaTime;
            if (mWaitForQuestNextQuestion <= 0)
            {
                if (IsEndAnswer())
                {
                    Singleton<GuessGameManager>.Instance.C2SGetGameGuessInfo();
                }
                else
                {
                    Refresh();
                }
            }
        }
        // Asks for fresh info when the clock has moved past a boundary for the current state. That
        // means past the end while CanOpen or Opened, or inside the begin-to-end window while
        // UnOpen. While Opened and still answering, only the elapsed-time label updates.
        GuessGameManager mgr = Singleton<GuessGameManager>.Instance;
        if (mgr.GuessGameState == GuessGameManager.eGuessGameState.CanOpen)
        {
            if(mgr.ActEndTime <= GameUtils.GetTime())
            {
                QuestRefreshUI();
            }
        }
        else if (mgr.GuessGameState == GuessGameManager.eGuessGameState.Opened)
        {
            if (mgr.ActEndTime <= GameUtils.GetTime())
            {
                QuestRefreshUI();
            }
            else if (!IsEndAnswer())
            {
                UpdateAnswerCostTime();
            }
        }
        else if (mgr.GuessGameState == GuessGameManager.eGuessGameState.UnOpen)
        {
            if (mgr.ActBeginTime <= GameUtils.GetTime() && mgr.ActEndTime > GameUtils.GetTime())
            {
                QuestRefreshUI();
            }
        }
    }

    /// <summary>
    /// Allows one info request per 5 seconds of real time. With the last request at 10.0, a call at
    /// 14.0 does nothing, and a call at 15.1 sends and resets the clock to 15.1. FixedUpdate keeps
    /// calling this every step once a boundary is passed.
    /// </summary>
    private void QuestRefreshUI()
    {
        if((Time.realtimeSinceStartup - mLastRequestRefreshTime) > 5)
        {
            Singleton<GuessGameManager>.Instance.C2SGetGameGuessInfo();
            mLastRequestRefreshTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Routes clicks by the part of the object's name before the first underscore, and uses the
    /// part after it as the index, so "choiceBtn_2" submits choice 2. helpBtn, choiceBtn and
    /// boxRewardBtn names must carry an integer there, or int.Parse throws.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        string[] sstr = obj.name.Split('_');
        switch(sstr[0])
        {
            case "seekHelpBtn":
                // Toggles the help panel and replays its tween from the start each time it opens.
                SeekHelpObj.SetActive(!SeekHelpObj.activeSelf);
                if (SeekHelpObj.activeSelf)
                {
                    UITweener action = SeekHelpObj.GetComponent<UITweener>();
                    action.ResetToBeginning();
                    action.enabled = true;
                }
                break;
            case "helpBtn":
                int channel = int.Parse(sstr[1]);
                SeekHelp(channel);
                break;
            case "choiceBtn":
                // Ignores further choices until RefreshQuestionDes clears the flag for the next
                // question, so each question is submitted once.
                if(mQuestionAnswering)
                {
                    return;
                }
                mQuestionAnswering = true;
                int index = int.Parse(sstr[1]);
                Singleton<GuessGameManager>.Instance.C2SChoiceItem(index);
                break;
            case "boxRewardBtn":
                int boxIndex = int.Parse(sstr[1]);
                Singleton<GuessGameManager>.Instance.C2SGetBoxAward(boxIndex);
                break;
            case "beginAnswerBtn":
                Singleton<GuessGameManager>.Instance.C2SBeginGuessGame();
                // Disables the start button after sending, so it cannot send the begin request
                // again.
                UIButton btn = obj.GetComponent<UIButton>();
                if(btn)
                {
                    btn.isEnabled = false;
                }
                break;
            case "rankBtn":
                RankObj.Open();
                break;
            case "retrieveErrorBtn":
                GetbackErrorAward();
                break;
            case "retrieveMissBtn":
                GetbackMissAward();
                break;
        }
    }

    /// <summary>
    /// Shows obj and hides the panels that conflict with it. The unopened and can-open panels hide
    /// the answer area and each other. The opened and closed panels keep the answer area shown and
    /// hide the three other state panels. Any other obj is only shown.
    /// </summary>
    void DisplayObj(GameObject obj)
    {
        //set other obj not visible
        if(obj == ActUnOpenObj)
        {
            AnswerObj.SetActive(false);
            ActCanOpenObj.SetActive(false);
        }
        else if(obj == ActCanOpenObj)
        {
            ActUnOpenObj.SetActive(false);
            AnswerObj.SetActive(false);
        }
        else if(obj == ActOpenedObj)
        {
            AnswerObj.SetActive(true);
            ActUnOpenObj.SetActive(false);
            ActCanOpenObj.SetActive(false);
            ActClosedObj.SetActive(false);
        }
        else if(obj == ActClosedObj)
        {
            AnswerObj.SetActive(true);
            ActUnOpenObj.SetActive(false);
            ActCanOpenObj.SetActive(false);
            ActOpenedObj.SetActive(false);
        }
        obj.SetActive(true);
    }

    void SeekHelp(int channel)
    {
        // Sends a help request only when the manager holds a current question id above 0.
        int questId = Singleton<GuessGameManager>.Instance.CurQuestionId;
        if (questId > 0)
        {
            Player.me.GuessGameHelp(channel, questId);
        }
    }

    #region refresh
    /// <summary>
    /// Redraws the left summary and the reward boxes, then the panel for the manager's current
    /// state. It is also the handler for the info message.
    /// </summary>
    void Refresh()
    {
        RefreshLeft();
        RefreshBoxRewards();
        switch (Singleton<GuessGameManager>.Instance.GuessGameState)
        {
            case GuessGameManager.eGuessGameState.UnOpen:
                RefreshUnOpenObj();
                break;
            case GuessGameManager.eGuessGameState.CanOpen:
                RefreshCanOpenObj();
                break;
            case GuessGameManager.eGuessGameState.Opened:
                RefreshOpenedObj();
                break;
            case GuessGameManager.eGuessGameState.Closed:
                RefreshClosedObj();
                break;
            }
    }

    /// <summary>
    /// A rank of 0 shows the unranked text instead of a number. The rank button is hidden only in
    /// the UnOpen state.
    /// </summary>
    private void RefreshLeft()
    {
        AnswerRightLabel.text = string.Format("[3B437A]正確題數： [-][58061CFF]{0}/{1}[-]", Singleton<GuessGameManager>.Instance.AnswerRightCount, Singleton<GuessGameManager>.Instance.MaxAnswerCount);
        CurrentRankLabel.text = string.Format("[3B437A]當前排名： [-][58061CFF]{0}[-]", Singleton<GuessGameManager>.Instance.MyRank == 0 ? "未上榜" : Singleton<GuessGameManager>.Instance.MyRank.ToString());
        TotalExpLabel.text = Singleton<GuessGameManager>.Instance.ExpGot.ToString();
        TotalMoneyLabel.text = Singleton<GuessGameManager>.Instance.MoneyGot.ToString();
        RankBtn.gameObject.SetActive(Singleton<GuessGameManager>.Instance.GuessGameState == GuessGameManager.eGuessGameState.UnOpen ? false : true);
    }

    /// <summary>
    /// Shows the begin and end times from their Unix timestamps as zero-padded hours and minutes,
    /// so 9:05 shows as 09:05.
    /// </summary>
    private void RefreshUnOpenObj()
    {
        System.DateTime dt = GameUtils.UnixTimeToDateTime(Singleton<GuessGameManager>.Instance.ActBeginTime);
        BeginTimeLabel.text = string.Format("[ac0909]{0:00}:{1:00}[-]", dt.Hour, dt.Minute);
        dt = GameUtils.UnixTimeToDateTime(Singleton<GuessGameManager>.Instance.ActEndTime);
        EndTimeLabel.text = string.Format("[ac0909]{0:00}:{1:00}[-]", dt.Hour, dt.Minute);
        DisplayObj(ActUnOpenObj);
    }

    private void RefreshCanOpenObj()
    {
        DisplayObj(ActCanOpenObj);
    }

    private void RefreshOpenedObj()
    {
        DisplayObj(ActOpenedObj);
        RefrshQuestionUI();
    }

    private void RefreshClosedObj()
    {
        DisplayObj(ActClosedObj);
        RefrshQuestionUI();
    }

    /// <summary>
    /// Shows the number of the question in progress: answered count plus one, capped at the
    /// maximum. With 10 of 10 answered it shows 10/10, not 11/10. After the timer label, an ended
    /// quiz shows the summary and any other state shows the current question.
    /// </summary>
    private void RefrshQuestionUI()
    {
        int currentProgress = Singleton<GuessGameManager>.Instance.AnswerTotalCount + 1;
        int maxQuestionCount = Singleton<GuessGameManager>.Instance.MaxAnswerCount;
        currentProgress = currentProgress > maxQuestionCount ? maxQuestionCount : currentProgress;
        AnswerProgressLabel.text = string.Format("{0}/{1}", currentProgress, maxQuestionCount);
        UpdateAnswerCostTime();

        if (IsEndAnswer())
        {
            RefreshClosedInfo();
            return;
        }
        RefreshQuestionDes();
    }

    /// <summary>
    /// Fills the title and every choice button from the manager, and hides the right and wrong
    /// marks left by the last answer. The choice array needs at least as many entries as
    /// ChoiceBtns. Clearing mQuestionAnswering here lets the next choice click through.
    /// </summary>
    private void RefreshQuestionDes()
    {
        QuestionTitleLabel.text = Singleton<GuessGameManager>.Instance.GetQuestionTitle(-1);
        string[] choiceString = Singleton<GuessGameManager>.Instance.GetChoiceItemString(-1);
        for (int i = 0; i < ChoiceBtns.Length; ++i)
        {
            ChoiceBtns[i].mDes.text = choiceString[i];
            ChoiceBtns[i].mExtSpr.gameObject.SetActive(false);
        }
        mQuestionAnswering = false;
    }

    private void RefreshClosedInfo()
    {
        GuessGameManager guessGame = Singleton<GuessGameManager>.Instance;
        // Unanswered questions are the maximum minus those answered, so 20 minus 17 gives 3. The
        // count appears in the summary only when the missed reward can be retrieved.
        int missCount = guessGame.MaxAnswerCount - guessGame.AnswerTotalCount;
        string strMiss = guessGame.CanGetMissAwardBack ? string.Format("，未答{0}道題", missCount) : string.Empty;

        string strSummarize = string.Format("答題結束，本次總共{0}道題，答對{1}道題{2}。\n獲得{3}經驗獎勵。",
             guessGame.MaxAnswerCount, guessGame.AnswerRightCount, strMiss, guessGame.ExpGot);
        // The error line and button appear only when the error reward can be retrieved. Once it
        // has been retrieved, the line reports it and the button hides. Otherwise the line offers
        // it and the button shows with its cost.
        if (guessGame.CanGetErrorAwardBack)
        {
            if(guessGame.HasGotErrorAwardBack)
            {
                strSummarize = string.Format("{0}\n[53a106]已補回錯誤回答損失經驗獎勵{1}。[-]", strSummarize, guessGame.GetBackErrorAwardCount);
                RetrieveErrorBtn.gameObject.SetActive(false);
            }
            else
            {
                strSummarize = string.Format("{0}\n[ac0909]可補回錯誤回答損失經驗獎勵{1}。[-]", strSummarize, guessGame.GetBackErrorAwardCount);
                RetrieveErrorBtn.gameObject.SetActive(true);
                int hasNum = Player.me.GetMyECNum(guessGame.GetBackErrorNeedCurrency);
                if(guessGame.GetBackErrorNeedMoney > 0)
                {
                    // The cost takes one colour tag when the player holds at least the price in
                    // that currency and another when not. A price of 0 leaves the label empty.
                    string numColor = hasNum >= guessGame.GetBackErrorNeedMoney?"[53a106]": "[ac0909]";
                    RetrieveErrorCostLabel.text = string.Format("{0}{1}{2}[-]", numColor, UIHelper.ParseCurrency2LabelName((int)guessGame.GetBackErrorNeedCurrency), guessGame.GetBackErrorNeedMoney);
                }
                else
                {
                    RetrieveErrorCostLabel.text = string.Empty;
                }
            }
        }

        // The missed-reward button shows only while that reward is retrievable and not yet
        // retrieved. Its cost label stays empty, because GetbackMissAward shows the price in its
        // confirm box.
        if (guessGame.CanGetMissAwardBack)
        {
            if (guessGame.HasGotMissAwardBack)
            {
                RetrieveMissBtn.gameObject.SetActive(false);
            }
            else
            {
                RetrieveMissBtn.gameObject.SetActive(true);
                RetrieveMissCostLabel.text = string.Empty;
            }
        }

        if(string.IsNullOrEmpty(strSummarize))
        {
            strSummarize = string.Format("{0}恭喜您全部答對，獲得全額獎勵經驗！", strSummarize);
            RetrieveErrorBtn.gameObject.SetActive(false);
            RetrieveMissBtn.gameObject.SetActive(false);
        }
        // Repositions after the buttons are toggled, so the visible ones close up in the grid.
        RetrieveBtnGrid.Reposition();
        SummarizeLabel.text = string.Format("[9B5C25]{0}[-]", strSummarize);
    }

    /// <summary>
    /// Reuses the grid's existing children in order, creates more when there are fewer than boxes,
    /// and hides the rest. With 3 children and 5 boxes, 3 are reused and 2 created. With 5 children
    /// and 3 boxes, 3 are reused and 2 hidden.
    /// </summary>
    private void RefreshBoxRewards()
    {
        int boxCount = Singleton<GuessGameManager>.Instance.GetBoxRewardCount();
        int cachedCount = 0;
        int lastChildCount = AnserRewardGrid.transform.childCount;
        for (int i = 0; i < boxCount; ++i)
        {
            UIMainGeneralItem item = null;
            if(cachedCount < lastChildCount)
            {
                item = AnserRewardGrid.transform.GetChild(cachedCount++).GetComponent<UIMainGeneralItem>();
                item.gameObject.SetActive(true);
            }
            else
            {
                item = UIBase.Instantiate(AnserRewardItem.gameObject, AnserRewardGrid.transform, "").GetComponent<UIMainGeneralItem>();                
            }
            // The name makes OnClickEvent route a click on this item to boxRewardBtn with this box
            // index.
            item.name = string.Format("boxRewardBtn_{0}", i);
            UIButton btn = item.GetComponent<UIButton>();
            string desText = string.Format("答對{0}題", Singleton<GuessGameManager>.Instance.GetBoxRewardNeedRightCount(i));
            int state = Singleton<GuessGameManager>.Instance.GetBoxRewardState(i);
            // States -1 and 0 both leave the button disabled with the right-count requirement as
            // text, differing only in sprite and disabled colour. Any positive state enables it
            // and shows the claim text and the extra marker object.
            if (state == -1)
            {
                btn.disabledColor = Color.white;
                btn.normalSprite = "fl_65_small";
                btn.isEnabled = false;
                btn.UpdateColor(false);
                item.mDes.text = desText;
            }
            else if (state == 0)
            {
                btn.disabledColor = Color.black;
                btn.normalSprite = "sd_25";
                btn.isEnabled = false;
                btn.UpdateColor(false);
                item.mDes.text = desText;
            }
            else
            {
                btn.defaultColor = Color.white;
                btn.normalSprite = "sd_11";
                btn.isEnabled = true;
                btn.UpdateColor(false);
                item.mDes.text = "可領取";
            }
            item.mExtObj.SetActive(state > 0);            
        }
        while(cachedCount < lastChildCount)
        {
            AnserRewardGrid.transform.GetChild(cachedCount++).gameObject.SetActive(false);
        }
        AnserRewardGrid.Reposition();
    }
    #endregion

    #region func
    /// <summary>
    /// Seconds left in the pause after an answer; 0 or less means no pause is running.
    /// </summary>
    private float mWaitForQuestNextQuestion = 0;
    /// <summary>
    /// Set when a choice is sent and cleared when the next question is drawn.
    /// </summary>
    private bool mQuestionAnswering = false;
    /// <summary>
    /// Real time of the last info request, used by QuestRefreshUI.
    /// </summary>
    private float mLastRequestRefreshTime = 0;
    /// <summary>
    /// Marks the chosen button right or wrong and, on a wrong answer, also marks the right one.
    /// Choosing 1 when 3 is right gives button 1 the wrong sprite and button 3 the right sprite.
    /// rightIndex must be a valid button index whenever it differs from meSelIndex.
    /// </summary>
    void OnAnswerQuestion(int meSelIndex, int rightIndex)
    {
        bool isRight = meSelIndex == rightIndex;
        if (meSelIndex >= 0 && meSelIndex < ChoiceBtns.Length)
        {
            ChoiceBtns[meSelIndex].mExtSpr.spriteName = isRight ? "jz_8" : "jz_9";
            ChoiceBtns[meSelIndex].mExtSpr.MakePixelPerfect();
            ChoiceBtns[meSelIndex].mExtSpr.gameObject.SetActive(true);
        }

        if(!isRight)
        {
            ChoiceBtns[rightIndex].mExtSpr.spriteName = "jz_8";
            ChoiceBtns[rightIndex].mExtSpr.MakePixelPerfect();
            ChoiceBtns[rightIndex].mExtSpr.gameObject.SetActive(true);
        }

        // Updates the counts at once, then starts the 2-second pause that FixedUpdate counts down
        // before moving on.
        RefreshLeft();
        mWaitForQuestNextQuestion = 2.0f;
    }

    bool IsEndAnswer()
    {
        return Singleton<GuessGameManager>.Instance.IsEndAnswer;
    }

    /// <summary>
    /// Uses the stored total once answering has ended, and otherwise the seconds since the start.
    /// 125 seconds shows as 2 minutes 5 seconds.
    /// </summary>
    void UpdateAnswerCostTime()
    {
        int costTime = IsEndAnswer() ? Singleton<GuessGameManager>.Instance.AnswerCostTime : (int)(GameUtils.GetTime() - Singleton<GuessGameManager>.Instance.AnswerStartTime);
        int minCost = costTime / 60;
        int secCost = costTime % 60;
        TotalTimeLabel.text = string.Format("[ac0909]{0}分{1}秒[-]", minCost, secCost);
    }
    #endregion

    #region log
    /// <summary>
    /// The confirm box shows the price, the currency and the exp to regain. Its answer comes back
    /// through the UIGuessGameErrorMsg key registered in OpenWindow.
    /// </summary>
    void GetbackErrorAward()
    {
        string content = string.Format("確認花費{0}{1}以補回{2}點經驗", Singleton<GuessGameManager>.Instance.GetBackErrorNeedMoney, UIHelper.ParseCurrency2LabelName((int)Singleton<GuessGameManager>.Instance.GetBackErrorNeedCurrency), Singleton<GuessGameManager>.Instance.GetBackErrorAwardCount);
        UIManager.Instance.ShowMessageBox(content, "UIGuessGameErrorMsg", eBtnType.Both, "確定", "取消", "提 示", null);
    }

    /// <summary>
    /// On confirmation, a shortfall opens a direct exchange for the missing amount, so a price of
    /// 50 with 30 held asks for 20. It is tagged 0, so OnMoneyExchangeBack returns here and checks
    /// the balance again. With enough held, the button hides before the request is sent.
    /// </summary>
    void OnGetbackErrorAwardCallBack(bool isOk)
    {
        if(isOk)
        {
            int hasNum = Player.me.GetMyECNum(Singleton<GuessGameManager>.Instance.GetBackErrorNeedCurrency);
            if(hasNum < Singleton<GuessGameManager>.Instance.GetBackErrorNeedMoney)
            {
                UIManager.Instance.ShowDirectExchange(Singleton<GuessGameManager>.Instance.GetBackErrorNeedCurrency, Singleton<GuessGameManager>.Instance.GetBackErrorNeedMoney - hasNum,
                    OnMoneyExchangeBack, 0);
                return;
            }
            RetrieveErrorBtn.gameObject.SetActive(false);
            Singleton<GuessGameManager>.Instance.C2SGetErrorAwardBack();
        }
    }

    /// <summary>
    /// A price of 0 or less skips the confirm box and goes straight to the handler.
    /// </summary>
    void GetbackMissAward()
    {
        if (Singleton<GuessGameManager>.Instance.GetBackMissNeedMoney <= 0)
        {
            OnGetbackMissAwardCallBack(true);
            return;
        }

        string content = string.Format("確認花費{0}{1}以補回{2}點經驗", 
            Singleton<GuessGameManager>.Instance.GetBackMissNeedMoney, UIHelper.ParseCurrency2LabelName((int)Singleton<GuessGameManager>.Instance.GetBackMissNeedCurrency), Singleton<GuessGameManager>.Instance.GetBackMissAwardCount);
        UIManager.Instance.ShowMessageBox(content, "UIGuessGameMissMsg", eBtnType.Both, "確定", "取消", "提 示", null);
    }

    /// <summary>
    /// Follows the same flow as the error handler but with tag 1. The button is disabled rather
    /// than hidden before the request.
    /// </summary>
    void OnGetbackMissAwardCallBack(bool isOk)
    {
        if (isOk)
        {
            int hasNum = Player.me.GetMyECNum(Singleton<GuessGameManager>.Instance.GetBackMissNeedCurrency);
            if (hasNum < Singleton<GuessGameManager>.Instance.GetBackMissNeedMoney)
            {
                UIManager.Instance.ShowDirectExchange(Singleton<GuessGameManager>.Instance.GetBackMissNeedCurrency, Singleton<GuessGameManager>.Instance.GetBackMissNeedMoney - hasNum,
                    OnMoneyExchangeBack, 1);
                return;
            }
            RetrieveMissBtn.isEnabled = false;
            Singleton<GuessGameManager>.Instance.C2SGetMissAwardBack();
        }
    }

    /// <summary>
    /// Callback given to ShowDirectExchange. The first argument is the tag passed there: 0 re-runs
    /// the error handler and any other value re-runs the missed one, each of which checks funds
    /// again.
    /// </summary>
    void OnMoneyExchangeBack(params object[] objs)
    {
        int type = (int)objs[0];
        if(type == 0)
        {
            OnGetbackErrorAwardCallBack(true);
        }
        else
        {
            OnGetbackMissAwardCallBack(true);
        }
    }

    #endregion
}
