/*
 * Keeps the client-side state of a question-answering activity: the C2S methods send requests to
 * the server script "GuessGameCmd", and the S2C methods rebuild the fields from the LuaTable
 * replies. Configuration numbers such as task ids, the maximum answer count and the box thresholds
 * come from the "GuessGame" Lua table loaded in the constructor, while rewards already taken are
 * read back from the player's task values. SetQuestionData is the shared step that turns a reply
 * into the question id list and answer counters; it only appends, so callers clear the list first
 * where a fresh list is needed. After a state change a Messenger broadcast tells listeners to
 * redraw.
 */
using LuaInterface;
using System.Collections.Generic;

public class GuessGameManager : Singleton<GuessGameManager>
{
    /// <summary>
    /// One row of the rank list built by S2CGetRankList; Rank is the 1-based position in the order
    /// the rows were enumerated, not a value read from the reply.
    /// </summary>
    public class RankData
    {
        public int Rank;
        public string PlayerName;
        public int RightAnswerCount;
        public int CostTime;
    }

    /// <summary>
    /// UnOpen and CanOpen are set when a reply carries no round data, Opened and Closed when it
    /// does; GuessGameState also reports Closed once every question has been answered.
    /// </summary>
    public enum eGuessGameState
    {
        None,
        UnOpen,
        CanOpen,
        Opened,
        Closed
    }

    /// <summary>
    /// Config table for the activity; every getter that reads it checks for null and then falls
    /// back to 0 or -1.
    /// </summary>
    private LuaTable mDataTable;
    private int mActBeginTime;
    private int mActEndTime;
    private eGuessGameState mActState;
    /// <summary>
    /// Question ids of the current round in the order the server listed them; mAnswerCount indexes
    /// into it to find the question on screen.
    /// </summary>
    private List<int> mQuestionIdList = new List<int>();
    private int mRightAnswerCount;
    private int mAnswerStartTime;
    private int mTotalCostTime;
    /// <summary>
    /// Questions answered so far; it is also the 0-based index of the current question, and one
    /// more than it is the question number sent with a guess.
    /// </summary>
    private int mAnswerCount;
    private List<RankData> mRankDatas = new List<RankData>();
    private int mMyRank;

    /// <summary>
    /// Greater than zero once the wrong-answer reward has been recovered; set only from the
    /// optional nRecoverWrong field.
    /// </summary>
    private int mGetbackErrorAwardTime;
    private int mGetbackMissAwardTime;
    /// <summary>
    /// Recoverable amount reported by the info reply, used only until recovery has been taken.
    /// </summary>
    private int mGetbackErrorAwardCount;

    public GuessGameManager()
    {
        mDataTable = LuaScriptMgr.Instance.GetLuaTable("GuessGame");
    }

    public int TaskGroupId
    {
        get
        {
            if (mDataTable != null)
            {
                // Lua numbers arrive boxed as double, so each value is unboxed as double and then
                // truncated; a direct int cast of the boxed object would throw.
                return (int)(double)mDataTable["TASK_GROUP_ID"];
            }
            return 0;
        }
    }

    public int MoneyTaskId
    {
        get
        {
            if (mDataTable != null)
            {
                return (int)(double)mDataTable["TaskId_CurrencyAward"];
            }
            return 0;
        }
    }

    public int ExpTaskId
    {
        get
        {
            if (mDataTable != null)
            {
                return (int)(double)mDataTable["TaskId_ExpAward"];
            }
            return 0;
        }
    }

    public int ErrorAnswerGetBackCountTaskId
    {
        get
        {
            if (mDataTable != null)
            {
                return (int)(double)mDataTable["TaskId_ExpRecover"];
            }
            return 0;
        }
    }

    public int CurQuestionId
    {
        get
        {
            // Example: with 10 ids and mAnswerCount 10 the round is finished and 0 is returned as
            // "no question".
            if (mQuestionIdList.Count > mAnswerCount)
            {
                return mQuestionIdList[mAnswerCount];
            }
            return 0;
        }
    }

    public int AnswerTotalCount
    {
        get
        {
            return mAnswerCount;
        }
    }

    public int AnswerRightCount
    {
        get
        {
            return mRightAnswerCount;
        }
    }

    public int ExpGot
    {
        get
        {
            return Player.me.GetTaskValue(TaskGroupId, ExpTaskId);
        }
    }

    public int MoneyGot
    {
        get
        {
            return Player.me.GetTaskValue(TaskGroupId, MoneyTaskId);
        }
    }

    public int MaxAnswerCount
    {
        get
        {
            if (mDataTable != null)
            {
                return (int)(double)mDataTable["GUESS_ALLCOUNT_MAX"];
            }
            return 0;
        }
    }

    public int TaskBoxAwardStartId
    {
        get
        {
            if (mDataTable != null)
            {
                return (int)(double)mDataTable["TaskId_Box1OpenFlag"];
            }
            return 0;
        }
    }

    public eGuessGameState GuessGameState
    {
        get
        {
            // Example: the server still says Opened, but with mAnswerCount 10 and MaxAnswerCount
            // 10 this reports Closed, which is what IsEndAnswer tests.
            if (mActState == eGuessGameState.Opened)
            {
                if (mAnswerCount >= MaxAnswerCount)
                {
                    return eGuessGameState.Closed;
                }
            }
            return mActState;
        }
    }

    public int ActBeginTime
    {
        get
        {
            return mActBeginTime;
        }
    }

    public int ActEndTime
    {
        get
        {
            return mActEndTime;
        }
    }

    public int AnswerCostTime
    {
        get
        {
            return mTotalCostTime;
        }
    }

    public int AnswerStartTime
    {
        get
        {
            return mAnswerStartTime;
        }
    }

    public int MyRank
    {
        get { return mMyRank; }
    }

    public List<RankData> RankList
    {
        get
        {
            return mRankDatas;
        }
    }

    public bool IsEndAnswer
    {
        get
        {
            return GuessGameState == eGuessGameState.Closed;
        }
    }

    public bool CanGetErrorAwardBack
    {
        get
        {
            // True when at least one answered question was wrong, e.g. 7 right out of 10 answered.
            return mRightAnswerCount < mAnswerCount;
        }
    }

    public bool CanGetMissAwardBack
    {
        get
        {
            // True while unanswered questions remain, e.g. 8 answered of a maximum of 10.
            return mAnswerCount < MaxAnswerCount;
        }
    }

    public bool HasGotErrorAwardBack
    {
        get
        {
            return mGetbackErrorAwardTime > 0;
        }
    }

    public int GetBackErrorAwardCount
    {
        get
        {
            // Before recovery the count comes from the last info reply; after it, from the
            // player's task value.
            if (HasGotErrorAwardBack)
            {
                return Player.me.GetTaskValue(TaskGroupId, ErrorAnswerGetBackCountTaskId);
            }
            return mGetbackErrorAwardCount;
        }
    }

    public eCurrencyType GetBackErrorNeedCurrency
    {
        get;
        private set;
    }

    public int GetBackErrorNeedMoney
    {
        get;
        private set;
    }

    public bool HasGotMissAwardBack
    {
        get
        {
            return mGetbackMissAwardTime > 0;
        }
    }

    public int GetBackMissAwardCount
    {
        get
        {
            return 0;
        }
    }

    public eCurrencyType GetBackMissNeedCurrency
    {
        get
        {
            return eCurrencyType.EC_TYPE_LINGYU;
        }
    }

    public int GetBackMissNeedMoney
    {
        get
        {
            return 0;
        }
    }

    public string GetQuestionTitle(int questionId = -1)
    {
        // The default -1 means the question currently shown.
        if (questionId == -1)
        {
            questionId = CurQuestionId;
        }

        var questionSetting = GuessGameSetting.Get(questionId);
        if (questionSetting != null)
            return questionSetting.question;
        // An id with no setting yields an empty title; the options getter below yields null in the
        // same case.
        return "";
    }

    public string[] GetChoiceItemString(int questionId = -1)
    {
        if (questionId == -1)
        {
            questionId = CurQuestionId;
        }

        var questionSetting = GuessGameSetting.Get(questionId);
        if (questionSetting != null)
            return questionSetting.options;
        return null;
    }

    public int GetBoxRewardNeedRightCount(int index)
    {
        if (mDataTable != null)
        {
            var awardBoxes = mDataTable["AWARD_BOX"] as LuaTable;
            // Lua arrays start at 1, so box index 0 reads entry 1 of AWARD_BOX.
            var itemTable = awardBoxes[index + 1] as LuaTable;
            if (itemTable != null)
            {
                return (int)(double)itemTable["nRight"];
            }
            return -1;
        }
        return -1;
    }

    public int GetBoxRewardCount()
    {
        if (mDataTable != null)
        {
            var awardBoxes = mDataTable["AWARD_BOX"] as LuaTable;
            return awardBoxes.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns -1 when the box's task value shows it already opened, 0 when right answers fall
    /// short of its threshold, 1 when it can be opened; e.g. a threshold of 5 with 3 right answers
    /// gives 0.
    /// </summary>
    public int GetBoxRewardState(int index)
    {
        var myTaskValue = Player.me.GetTaskValue(TaskGroupId, TaskBoxAwardStartId + index);
        var isOpenBox = myTaskValue > 0;
        if (isOpenBox)
        {
            return -1;
        }
        int needCount = GetBoxRewardNeedRightCount(index);
        int myCount = AnswerRightCount;
        if (myCount < needCount)
        {
            return 0;
        }
        return 1;
    }

    public void C2SGetGameGuessInfo()
    {
        Networking.RemoteProcedureCall.CallServerScript("GuessGameCmd", "ShowGameInfo");
    }

    public void C2SBeginGuessGame()
    {
        // The begin request is sent only while the last info reply put the activity in CanOpen,
        // meaning it runs and no round exists yet.
        if (mActState != eGuessGameState.CanOpen)
        {
            return;
        }
        Networking.RemoteProcedureCall.CallServerScript("GuessGameCmd", "BeginGuess");
    }

    public void C2SChoiceItem(int index)
    {
        // Both values are sent 1-based: after 3 answers, picking the first option sends question 4
        // and option 1.
        Networking.RemoteProcedureCall.CallServerScript("GuessGameCmd", "Guess", mAnswerCount + 1, index + 1);
    }

    public void C2SGetBoxAward(int index)
    {
        Networking.RemoteProcedureCall.CallServerScript("GuessGameCmd", "OpenBox", index + 1);
    }

    public void C2SGetRankList()
    {
        Networking.RemoteProcedureCall.CallServerScript("GuessGameCmd", "ShowRankList");
    }

    public void C2SGetErrorAwardBack()
    {
        Networking.RemoteProcedureCall.CallServerScript("GuessGameCmd", "RecoverWrong");
    }

    public void C2SGetMissAwardBack()
    {
        Networking.RemoteProcedureCall.CallServerScript("GuessGameCmd", "RecoverMiss");
    }

    public void S2CGameGuessInfo(LuaTable dataList)
    {
        // A state of 2 maps to Opened or CanOpen below; any other value maps to Closed or UnOpen.
        int state = (int)(double)dataList["nState"];
        mActBeginTime = (int)(double)dataList["nBeginTime"];
        mActEndTime = (int)(double)dataList["nEndTime"];
        mMyRank = (int)(double)dataList["nRank"];
        mQuestionIdList.Clear();

        // Whether tbPlayerRoundData is present decides if the player has a round under way or
        // finished.
        var roundData = dataList["tbPlayerRoundData"] as LuaTable;
        if (roundData != null)
        {
            SetQuestionData(roundData);

            if (state == 2)
            {
                mActState = eGuessGameState.Opened;
            }
            else
            {
                mActState = eGuessGameState.Closed;
            }

            // The recovery amount and price are refreshed only when the round is over, some answer
            // was wrong and recovery was not yet taken; otherwise the earlier values stay.
            if (IsEndAnswer && CanGetErrorAwardBack && !HasGotErrorAwardBack)
            {
                mGetbackErrorAwardCount = (int)(double)dataList["nExpCanRecover"];
                GetBackErrorNeedCurrency = (eCurrencyType)(int)(double)dataList["nExpRecoverCurrencyType"];
                GetBackErrorNeedMoney = (int)(double)dataList["nExpRecoverCurrency"];
            }
        }
        else
        {
            if (state == 2)
            {
                mActState = eGuessGameState.CanOpen;
            }
            else
            {
                mActState = eGuessGameState.UnOpen;
            }
            // With no round the counters go back to zero so the getters report a fresh start.
            mRightAnswerCount = 0;
            mAnswerCount = 0;
        }
        Messenger.Broadcast("Key_GameGuessInfo");
    }

    public void S2CBeginGuess(int result, LuaTable dataList)
    {
        if (result == 0)
        {
            // result 0 carries the new round; -1 shows a tip and asks for the info again to
            // refresh the state; other values only show a tip.
            SetQuestionData(dataList);
            mActState = eGuessGameState.Opened;
            Messenger.Broadcast("Key_GameGuessInfo");
        }
        else if (result == -1)
        {
            UIManager.Instance.PushScreenTip("活動還未開始");
            C2SGetGameGuessInfo();
        }
        else
        {
            UIManager.Instance.PushScreenTip("活動已經開始,請勿重複點擊");
        }
    }

    public void S2CAnswer(int questionIndex, int selIndex, int rightIndex, int state, int nRank, LuaTable guessdata)
    {
        // The server's question index replaces the counter; SetQuestionData may replace it again
        // if the table carries nIndex.
        mAnswerCount = questionIndex;
        mMyRank = nRank;
        // A state of 0 ends the round; anything else keeps it open.
        mActState = (state == 0) ? eGuessGameState.Closed : eGuessGameState.Opened;
        mQuestionIdList.Clear();
        SetQuestionData(guessdata);
        // Listeners get the chosen and correct options 0-based, converted from the server's
        // 1-based values.
        Messenger<int, int>.Broadcast("Key_GameGuessAnswer", selIndex - 1, rightIndex - 1);
    }

    public void S2CGetRankList(LuaTable dataList)
    {
        mRankDatas.Clear();
        int index = 1;
        // Each entry's value is a row table read by 1-based position as name, right count and cost
        // time.
        var itor = dataList.GetEnumerator();
        while (itor.MoveNext())
        {
            var rankRow = ((System.Collections.DictionaryEntry)itor.Current).Value as LuaTable;
            RankData rank = new RankData();
            rank.Rank = index++;
            int i = 1;
            rank.PlayerName = (string)rankRow[i++];
            rank.RightAnswerCount = (int)(double)rankRow[i++];
            rank.CostTime = (int)(double)rankRow[i++];
            mRankDatas.Add(rank);
        }
        Messenger.Broadcast("Key_GameGuessRankInfo");
    }

    /// <summary>
    /// Success shows a tip and returns; every other outcome shows a tip or logs, then asks for the
    /// info again so the recovery state matches the server.
    /// </summary>
    public void S2CGetBackErrorAward(int result)
    {
        if (result == 0)
        {
            UIManager.Instance.PushScreenTip("找回獎勵成功");
            return;
        }
        else if (result == -2)
        {
            UIManager.Instance.PushScreenTip("您已經找回過獎勵了");
        }
        else if (result == -5)
        {
            UIManager.Instance.PushScreenTip("您的貨幣不足");
        }
        else
        {
            UnityEngine.Debug.LogError("guess game data error");
        }
        C2SGetGameGuessInfo();
    }

    public void S2CGetBackMissErrorAward(int result)
    {
        if (result == 0)
        {
            UIManager.Instance.PushScreenTip("找回獎勵成功");
            return;
        }
        else if (result == -2)
        {
            UIManager.Instance.PushScreenTip("您已經找回過獎勵了");
        }
        else
        {
            UnityEngine.Debug.LogError("guess game data error+" + result);
        }
        C2SGetGameGuessInfo();
    }

    /// <summary>
    /// Unlike the recovery replies, no info refresh follows here; success only broadcasts so the
    /// box view can redraw.
    /// </summary>
    public void S2CGetBoxAward(int box, int result)
    {
        if (result == 0)
        {
            Messenger.Broadcast("Key_GameGuessBoxAward");
        }
        else if (result == -1)
        {
            UIManager.Instance.PushScreenTip("寶箱已經開過了");
        }
        else if (result == -4)
        {
            UIManager.Instance.PushScreenTip("背包空間不足");
        }
        else
        {
            UnityEngine.Debug.LogErrorFormat("guess game open box({0}) error : {1}", box, result);
        }
    }

    private void OnAnswer(LuaTable dataList)
    {
        int right = (int)(double)dataList["nOptionRight"];
        int self = (int)(double)dataList["nOptionMe"];
        // Same 1-based to 0-based conversion as in S2CAnswer.
        Messenger<int, int>.Broadcast("Key_GameGuessAnswer", self - 1, right - 1);
    }

    /// <summary>
    /// Appends every value of tbQuestions in enumeration order and copies the counters; nIndex,
    /// nRecoverWrong and nRecoverMiss are optional, and when absent the earlier field values are
    /// kept.
    /// </summary>
    private void SetQuestionData(LuaTable guessData)
    {
        var questionList = guessData["tbQuestions"] as LuaTable;
        var itor = questionList.GetEnumerator();
        while (itor.MoveNext())
        {
            var questionId = (int)(double)((System.Collections.DictionaryEntry)itor.Current).Value;
            mQuestionIdList.Add(questionId);
        }

        mRightAnswerCount = (int)(double)guessData["nCorrectCount"];
        mAnswerStartTime = (int)(double)guessData["nBeginTime"];
        mTotalCostTime = (int)(double)guessData["nTimeTaken"];

        var temanswer = guessData["nIndex"];
        if (temanswer != null)
        {
            mAnswerCount = (int)(double)guessData["nIndex"];
        }

        object temErrorAward = guessData["nRecoverWrong"];
        if (temErrorAward != null)
        {
            mGetbackErrorAwardTime = (int)(double)temErrorAward;
        }

        object temMissAward = guessData["nRecoverMiss"];
        if (temMissAward != null)
        {
            mGetbackMissAwardTime = (int)(double)temMissAward;
        }
    }
}
