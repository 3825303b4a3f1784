/*
 * A Unity screen for a family activity, driven by Messenger events and by calls into the Lua table
 * "FamilyBoiteLua". Incoming events fill labels and toggle panels: activity data, questions, dice
 * faces, answer verdicts, parameter changes and reminder times. Button clicks pass through OnClick
 * to Lua calls that guess an answer, roll dice or buy a drink. Three TimeListener countdowns drive
 * the labels, one each for the activity, the current question and the pre-start reminder. The
 * answer flow needs btn to be set by a click before the Key_Drink verdict arrives.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
public class UIFamilyParty:UIBase
{
    /// <summary>
    /// These are the keys passed to TimeListener. mTime and mActiveRemind hold the same string, so
    /// ShowTime and ShowActiveRemindTime register under one key.
    /// </summary>
    public static string mTime = "C_STR_TIMEDESC_TWO";
    public static string AnswerTime = "C_STR_TIMEDESC_SECONDS";
    public static string mActiveRemind = "C_STR_TIMEDESC_TWO";

    /// <summary>
    /// Entries are indexed by face value minus one: ShowDice maps face "1" to index 0, and so on up
    /// to "6" at index 5.
    /// </summary>
    private string[] strDice = new string[] { "icon_yidian", "icon_erdian", "icon_sandian", "icon_sidian", "icon_wudian", "icon_liudian" };
    [HeaderAttribute("ActivityPanel")]
    private int mtemp = 60;
    private bool IsDiceBtn = true;
    private bool IsAns=true;
    /// <summary>
    /// This key links the message box opened by ShowDrink to RestPotent, which is registered with
    /// it in RegisterEvents.
    /// </summary>
    private const string MsgCallBack = "RestPotent";
    /// <summary>
    /// ShowAnswerPanel sets this false when the question state is not "0". AnswerNum then shows a
    /// tip after each pick.
    /// </summary>
    private bool IsAnswear = true;

    /// <summary>
    /// OnenableBtn and ShowAnswerPanel index entries 0 to 3, so the array needs at least four
    /// buttons.
    /// </summary>
    public UIButton[] AnsBtn;
    /// <summary>
    /// DiceRotate and ShowDice index entries 0 to 2, and each sprite needs a TweenRotation
    /// component.
    /// </summary>
    public UISprite[] DiceUISprite;
    private int[] intAns;
    public UILabel mFamilyPartyTime;
    public UILabel mFamilyPartyNam;
    public UILabel mFamilyPartyLv;
    public UILabel mFamilyPartyExp;
    public UILabel mFamilyParty;

    public UIButton mAddFirewood;
    public UIButton mAnswerBtn;

    public UILabel mFamilyParamChange;

    public GameObject mFamily;
    public UILabel mDiceLabel;

    private long dwNextTime;
    private int nLeftTime;

    private bool startTime;
    public UIButton mDiceBtn;
    public GameObject mAnswerandDice;
    public GameObject mAnswerPanel;

    public UILabel mQuestion;
    public UILabel mAnswerone;
    public UILabel mAnswertwo;
    public UILabel mAnswerthree;
    public UILabel mAnswerfour;

    public UILabel mAnswerTime;
    public UILabel mQuestionNum;
    public UILabel mNum;
    public UISprite mSprone;
    public UISprite mSproneEror;
    public UISprite mSprtwo;
    public UISprite mSprtwoEror;
    public UISprite mSprthree;
    public UISprite mSprthreeEror;
    public UISprite mSprfour;
    public UISprite mSprfourEror;
    public GameObject mDicePanel;
    public UIButton mDiceBtnadd;
    public UILabel mDiceNum;
    #region MyRegion

    public GameObject mDataPanel;
    public GameObject mRemindPanel;
    public UILabel mShowRemindTxt;

    #endregion

    /// <summary>
    /// mNumber is not read or written anywhere in this class.
    /// </summary>
    private int mNumber;
    /// <summary>
    /// ParamChangeFam sets IsDice once the right-answer count reaches two. Dice opens the dice
    /// panel only when it is true, and nothing in this class sets it back to false.
    /// </summary>
    private bool IsDice;
    /// <summary>
    /// OnClick records which answer was picked, and AnswerShow reads it when the verdict arrives,
    /// so an answer click must come first.
    /// </summary>
    private string btn;

    /// <summary>
    /// Listeners are registered once per object and removed in OnDestroy through releaseEvent.
    /// </summary>
    void Awake()
    {
        Debug.Log(gameObject.name + "  init success");
        RegisterEvents();
    }

    void OnDestroy()
    {

        releaseEvent();
    }

    void releaseEvent()
    {
        Messenger<FamActivityData>.RemoveListener("Key_UIFamilyBoite", ShowFamilyParty);
        Messenger<FamAnswer>.RemoveListener("Key_UIFamilyAnswe", ShowAnswerPanel);
        Messenger<DiceNum>.RemoveListener("Key_OnDicer", ShowDice);
        Messenger<int>.RemoveListener("Key_Drink", AnswerShow);
        Messenger.RemoveListener("Key_UIFamilyDice", Dice);
        Messenger<ParamChangeFam>.RemoveListener("Key_ParamChange",ParamChangeFam);
        // Every listener added in RegisterEvents is removed here so a destroyed screen gets no
        // further callbacks; the answer timer and the shared event and reminder timer are removed too.
        UIManager.Instance.RemoveMessageBoxListener(MsgCallBack, RestPotent);
        Singleton<TimeListener>.Instance.RemoveListener(mTime);
        Singleton<TimeListener>.Instance.RemoveListener(AnswerTime);
        Messenger<int>.RemoveListener("Key_UIFamilyActiveRemind", ShowActiveRemind);
    }
    /// <summary>
    /// Each AddListener here has a matching removal in releaseEvent, so a new subscription needs
    /// its removal added there as well.
    /// </summary>
    void RegisterEvents()
    {
        Messenger<FamActivityData>.AddListener("Key_UIFamilyBoite", ShowFamilyParty);
        Messenger<FamAnswer>.AddListener("Key_UIFamilyAnswe", ShowAnswerPanel);
        Messenger<DiceNum>.AddListener("Key_OnDicer", ShowDice);
        Messenger<int>.AddListener("Key_Drink", AnswerShow);
        Messenger.AddListener("Key_UIFamilyDice", Dice);
        Messenger<ParamChangeFam>.AddListener("Key_ParamChange", ParamChangeFam);
        UIManager.Instance.AddMessageBoxListener(MsgCallBack, RestPotent);
        Messenger<int>.AddListener("Key_UIFamilyActiveRemind", ShowActiveRemind);

    }

    /// <summary>
    /// TimeListener counts down nLeftTime and calls OnUpdateTimer with the value it formats as
    /// seconds left. When the count runs out it calls OnTimerEnd, which hides the screen.
    /// </summary>
    void ShowTime(int nLeftTime)
    {

        Singleton<TimeListener>.Instance.AddTimeListener(mTime, OnTimerEnd, nLeftTime, OnUpdateTimer);
    }

    void OnTimerEnd()
    {

        mFamily.SetActive(false);
        Singleton<TimeListener>.Instance.RemoveListener(mTime);
    }

    void OnUpdateTimer(float f)
    {
        string strLeftTime = string.Format(UIHelper.ChangeTimeSencond((long)f));
        // Tests the ticking value f, so the dice button is enabled once fewer than 300 seconds
        // are left.
        if(f<300)
        {
            mDiceBtn.isEnabled = true; ;
        }

        mFamilyPartyTime.text = strLeftTime;
        // After leaving the family map, each tick hides the screen while the countdown keeps
        // running.
        if(LevelManager.currentMapId!=(int)eDungeonMapType.DMT_FAMILY)
        {
            if (mFamily.activeSelf)
            {
                mFamily.SetActive(false);
            }
            IsAns = true;
        }
    }

    void ShowTimeAnswer(int answerTime)
    {

        // ShowAnswerPanel starts this countdown at 59 for every question, under the fixed key
        // AnswerTime.
        Singleton<TimeListener>.Instance.AddTimeListener(AnswerTime, OnTimeAnswerEnd, answerTime, OnUpdateAnswerTime);
    }

    void OnTimeAnswerEnd()
    {
        Singleton<TimeListener>.Instance.RemoveListener(AnswerTime);
    }

    void OnUpdateAnswerTime(float f)
    {
        string strLeftTime = string.Format(UIHelper.ChangeTimeSencond((long)f));
        // This strips the last occurrence of the marker character from the formatted time and
        // parses the rest, so the text must be digits plus that marker. If the marker is missing,
        // LastIndexOf returns -1 and Remove throws ArgumentOutOfRangeException. Any other leftover
        // character makes int.Parse throw FormatException.
        int answerTime = int.Parse(strLeftTime.Remove(strLeftTime.LastIndexOf("秒"),1));
        mAnswerTime.text = answerTime.ToString();

    }

    private void ShowActiveRemindTime(int nTime)
    {
        Singleton<TimeListener>.Instance.AddTimeListener(mActiveRemind, OnTimeReindEnd, nTime, OnUpdateRemindTime);
    }

    private void OnTimeReindEnd()
    {
        Singleton<TimeListener>.Instance.RemoveListener(mActiveRemind);
    }

    private void OnUpdateRemindTime(float f)
    {
        string strLeftTime = string.Format(UIHelper.ChangeTimeSencond((long)f));
        mShowRemindTxt.text = strLeftTime;

        // Unlike OnUpdateTimer, leaving the map here also removes the reminder countdown, so it
        // stops ticking.
        if (LevelManager.currentMapId != (int)eDungeonMapType.DMT_FAMILY)
        {
            if (mFamily.activeSelf)
            {
                mFamily.SetActive(false);
            }
            Singleton<TimeListener>.Instance.RemoveListener(mActiveRemind);
            IsAns = true;
        }
    }

    /// <summary>
    /// The extra dice button is locked and the tween start angle is set to 359 for 1.5 seconds,
    /// after which StartCountDice sets it back to 0. Starting the coroutine by name is what lets
    /// StopCoroutine take the same name.
    /// </summary>
    void DiceRotate()
    {
        mDiceBtnadd.isEnabled = false;
        DiceUISprite[0].GetComponent<TweenRotation>().from.z = 359;
        DiceUISprite[1].GetComponent<TweenRotation>().from.z = 359;
        DiceUISprite[2].GetComponent<TweenRotation>().from.z = 359;
        StartCoroutine("StartCountDice");
    }

    IEnumerator StartCountDice()
    {
        yield return new WaitForSeconds(1.5f);
        DiceUISprite[0].GetComponent<TweenRotation>().from.z = 0;
        DiceUISprite[1].GetComponent<TweenRotation>().from.z = 0;
        DiceUISprite[2].GetComponent<TweenRotation>().from.z = 0;
        StopCoroutine("StartCountDice");
    }

    /// <summary>
    /// Routing is by the clicked GameObject's name, so these cases must match object names in the
    /// scene.
    /// </summary>
    public void OnClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "Btn1":
                ShowDrink();
                break;
            case "Btn2Answer":
                mAnswerPanel.SetActive(true);
                mAnswerandDice.SetActive(true);
                break;
            case "OpenBtn":
                break;
            case "CloseBtnAnswer":
                mAnswerPanel.SetActive(false);
                mAnswerandDice.SetActive(false);
                break;
            case "BtnDice":
                openDice();
                break;
            case "CloseBtnDice":
                mAnswerandDice.SetActive(false);
                mDicePanel.SetActive(false);
                break;
            case "DiceBtn":
                if (IsDiceBtn)
                {
                    // The spin starts locally, then Lua DoDice is called. The faces come back
                    // through Key_OnDicer to ShowDice.
                    DiceRotate();
                    OnCallBackDice();
                }
                break;
            case "AnsBtn1":
                // The order here is: remember the pick, send the guess, then lock all four answer
                // buttons so a question takes one guess. ShowAnswerPanel unlocks them for the next
                // question.
                btn = "mSprone";
                TransInt(mAnswerone.text);
                OnenableBtn(false);
                AnswerNum();
                break;
            case "AnsBtn2":
                btn = "mSprtwo";
                TransInt(mAnswertwo.text);
                OnenableBtn(false);
                AnswerNum();
                break;
            case "AnsBtn3":
                btn = "mSprthree";
                TransInt(mAnswerthree.text);
                OnenableBtn(false);
                AnswerNum();
                break;
            case "AnsBtn4":
                btn = "mSprfour";
                TransInt(mAnswerfour.text);
                OnenableBtn(false);
                AnswerNum();
                break;
            case "closeBtn":
                break;
        }
    }



    /// <summary>
    /// Numeric text is sent through the int overload and anything else as a string. For example,
    /// "12" goes as 12, while "12a" goes as the string.
    /// </summary>
    void TransInt(string str)
    {
        int number = 0;
        if (int.TryParse(str,out number))
        {
            AnswerCallBack(number);
        }
        else {

            AnswerCallBack(str);
        }
    }
    /// <summary>
    /// This toggles the button components' enabled flag without hiding the GameObjects. Hiding for
    /// questions with fewer answers is done in ShowAnswerPanel.
    /// </summary>
    void OnenableBtn(bool abc)
    {
        if (abc)
        {
            AnsBtn[0].enabled = true;
            AnsBtn[1].enabled = true;
            AnsBtn[2].enabled = true;
            AnsBtn[3].enabled = true;
        }
        else {

            AnsBtn[0].enabled = false;
            AnsBtn[1].enabled = false;
            AnsBtn[2].enabled = false;
            AnsBtn[3].enabled =false;
        }
    }

    /// <summary>
    /// Hides all eight right and wrong markers. ShowAnswerPanel calls it for each question so the
    /// last verdict does not carry over.
    /// </summary>
    void Refrest()
    {

        mSprone.gameObject.SetActive(false);
        mSprtwo.gameObject.SetActive(false);
        mSprthree.gameObject.SetActive(false);
        mSprfour.gameObject.SetActive(false);
        mSproneEror.gameObject.SetActive(false);
        mSprtwoEror.gameObject.SetActive(false);
        mSprthreeEror.gameObject.SetActive(false);
        mSprfourEror.gameObject.SetActive(false);
    }

    void openDice()
    {
        mAnswerandDice.SetActive(true);
        mDicePanel.SetActive(true);

    }
    public int OnCallBack()
    {
        return LuaScriptMgr.Instance.CallTableFunction<int>("FamilyBoiteLua", "GetBaseInfo");
    }

    public int OnCallBackDice()
    {
        return LuaScriptMgr.Instance.CallTableFunction<int>("FamilyBoiteLua", "DoDice");
    }

    void ClosePanel(float f)
    {

        mFamily.SetActive(false);
    }
    public void ShowFamilyParty(FamActivityData info)
    {
        ShowTime(info.nLeftTime);
        if(mRemindPanel.activeSelf)
        {
            mRemindPanel.SetActive(false);
        }
        if(!mDataPanel.activeSelf)
        {
            mDataPanel.SetActive(true);
        }
        mFamily.SetActive(true);
        mAddFirewood.isEnabled = true;
        mAnswerBtn.isEnabled = false;
        nLeftTime = info.nLeftTime;
        mFamilyParamChange.text = string.Format(StringsMgr.GetString("UIFamilyParty_Tipsfive"), info.nDrinkNum);


        mFamilyPartyNam.text = info.nJoinNum.ToString();//人數
        mFamilyPartyLv.text = info.nJiuLouLv.ToString();//夥伴等級
        ShowExpRate(info.nDrinkNum);

        mFamilyParty.text = "等待開啟";
        // Currency type, cost and rate are kept for ShowDrink's message and AddDrink's balance
        // check.
        mlx = info.nlx;
        mMoneyNum = info.nMoney;
        mDFC = info.nExpRate;
        ShowOpenDiceBtn(info.nRightNum);
        mDiceBtnadd.isEnabled = false;
        if (info.nDiceState == 1)
        {
            mDiceBtnadd.isEnabled = true;
        }

    }

    private void ShowExpRate(int nDrNum)
    {
        // The rate is 100% plus 5% per drink, so 3 drinks give 3*5+100 = 115%.
        int nRate = nDrNum*5 + 100;
        mFamilyPartyExp.text = string.Format("{0}%",nRate);
        mFamilyParamChange.text = string.Format(StringsMgr.GetString("UIFamilyParty_Tipsfive"), nDrNum);
    }

    void AnswerNum()
    {
        if (!IsAnswear)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIFamilyParty_Tipsfour"));
        }
    }

    void ShowAnswerPanel(FamAnswer info)
        {
            // Any nState other than "0" marks answering as closed. The buttons are still unlocked,
            // and AnswerNum shows the tip after a pick.
            if (!info.nState.Equals("0"))
            {
                IsAnswear = false;
            }
            else {
                IsAnswear = true;
            }
            mAnswerBtn.isEnabled = true;
            OnenableBtn(true);
            int answerCount = info.AnswerCount;
            // Only counts 3 and 4 call OpenBtnAns. A 2-answer question hides buttons 2 and 3 until
            // a later 3- or 4-answer question shows them again, and any other count leaves the
            // labels and buttons as they were.
            if (answerCount == 4)
            {
                OpenBtnAns();
                mAnswerone.text = info.Answerone;
                mAnswertwo.text = info.Answertwo;
                mAnswerthree.text = info.Answerthree;
                mAnswerfour.text = info.Answerfour;
            }
            else if (answerCount == 3)
            {
                OpenBtnAns();
                mAnswerone.text = info.Answerone;
                mAnswertwo.text = info.Answertwo;
                mAnswerthree.text = info.Answerthree;
                AnsBtn[3].gameObject.SetActive(false);
            }
            else if (answerCount == 2)
            {
                mAnswerone.text = info.Answerone;
                mAnswertwo.text = info.Answertwo;
                AnsBtn[2].gameObject.SetActive(false);
                AnsBtn[3].gameObject.SetActive(false);
            }
            mAnswerandDice.SetActive(true);
            mAnswerPanel.SetActive(true);
            mQuestion.text = info.Question;
            mQuestionNum.text = string.Format(StringsMgr.GetString("UIFamilyParty_Tipssix"), info.nIndex);
            mFamilyParty.text = string.Format("{0}", info.nIndex);
            Refrest();
            ShowTimeAnswer(59);
        }

        /// <summary>
        /// Button 0 is never hidden by ShowAnswerPanel, so only buttons 1 to 3 are shown here.
        /// </summary>
        void OpenBtnAns()
        {

            AnsBtn[1].gameObject.SetActive(true);
            AnsBtn[2].gameObject.SetActive(true);
            AnsBtn[3].gameObject.SetActive(true);
        }

    //    骰子顯示數據
    void ShowDice(DiceNum info)
        {
            // Each die value is compared as text, so a value outside "1" to "6" leaves that sprite
            // as it was.
            switch (info.DataOne.ToString())
            {
                case "1":
                DiceUISprite[0].spriteName = strDice[0];
                break;
            case "5":
                DiceUISprite[0].spriteName = strDice[4];
                break;
            case "2":
                DiceUISprite[0].spriteName = strDice[1];
                break;
            case "3":
                DiceUISprite[0].spriteName = strDice[2];
                break;
            case "4":
                DiceUISprite[0].spriteName = strDice[3];
                break;
            case "6":
                DiceUISprite[0].spriteName = strDice[5];
                break;
            default:
                break;
        }
        switch (info.Datatwo.ToString())
        {
            case "1":
                DiceUISprite[1].spriteName = strDice[0];
                break;
            case "5":
                DiceUISprite[1].spriteName = strDice[4];
                break;
            case "2":
                DiceUISprite[1].spriteName = strDice[1];
                break;
            case "3":
                DiceUISprite[1].spriteName = strDice[2];
                break;
            case "4":
                DiceUISprite[1].spriteName = strDice[3];
                break;
            case "6":
                DiceUISprite[1].spriteName = strDice[5];
                break;
            default:
                break;
        }
        switch (info.Datathree.ToString())
        {
            case "1":
                DiceUISprite[2].spriteName = strDice[0];
                break;
            case "5":
                DiceUISprite[2].spriteName = strDice[4];
                break;
            case "2":
                DiceUISprite[2].spriteName = strDice[1];
                break;
            case "3":
                DiceUISprite[2].spriteName = strDice[2];
                break;
            case "4":
                DiceUISprite[2].spriteName = strDice[3];
                break;
            case "6":
                DiceUISprite[2].spriteName = strDice[5];
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// An index of 1 shows the correct marker on the picked button, and any other value shows its
    /// error marker.
    /// </summary>
    void AnswerShow(int index)
    {
        if (index == 1)
        {
            if (btn.Equals("mSprone"))
            {
                mSprone.gameObject.SetActive(true);
            }
            if (btn.Equals("mSprtwo"))
            {
                mSprtwo.gameObject.SetActive(true);
            }
            if (btn.Equals("mSprthree"))
            {
                mSprthree.gameObject.SetActive(true);
            }
            if (btn.Equals("mSprfour"))
            {
                mSprfour.gameObject.SetActive(true);
            }
        }
        else
        {
            if (btn.Equals("mSprone"))
            {
                mSproneEror.gameObject.SetActive(true);
            }
            if (btn.Equals("mSprtwo"))
            {
                mSprtwoEror.gameObject.SetActive(true);
            }
            if (btn.Equals("mSprthree"))
            {
                mSprthreeEror.gameObject.SetActive(true);
            }
            if (btn.Equals("mSprfour"))
            {
                mSprfourEror.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// With two or more right answers, the dice button is shown but disabled. OnUpdateTimer enables
    /// it below 300 seconds, and Dice enables it when IsDice is true. Below two, a label replaces
    /// the button.
    /// </summary>
    void ShowOpenDiceBtn(int num)
    {
        if (num >= 2)
        {
            mDiceBtn.isEnabled = false;
            mDiceBtn.gameObject.SetActive(true);
            mDiceLabel.gameObject.SetActive(false);
            mDiceBtnadd.isEnabled = true;
        }
        else
        {
            mDiceBtn.gameObject.SetActive(false);
            mDiceLabel.gameObject.SetActive(true);
            mDiceBtn.isEnabled = false;
        }
    }

    /// <summary>
    /// Runs on Key_UIFamilyDice. It always closes the answer UI, opens the dice panel only if
    /// IsDice, and otherwise shows a tip.
    /// </summary>
    void Dice()
    {
        mAnswerPanel.SetActive(false);
        mAnswerBtn.isEnabled = false;
        mAnswerandDice.SetActive(false);
        if (IsDice) {
            mDiceBtn.isEnabled = true;
            openDice();
            return;
        }
        UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIFamilyParty_TipsThree"));
    }
    public int AnswerCallBack(string strAnswer)
    {

        return LuaScriptMgr.Instance.CallTableFunction<int>("FamilyBoiteLua", "GuessQuestion",strAnswer);
    }
    /// <summary>
    /// TransInt chooses this overload when the answer text parses as an integer, and both forward
    /// to Lua GuessQuestion.
    /// </summary>
    public int AnswerCallBack(int strAnswer)
    {

        return LuaScriptMgr.Instance.CallTableFunction<int>("FamilyBoiteLua", "GuessQuestion", strAnswer);
    }

    public int openCallBack()
    {

        return LuaScriptMgr.Instance.CallTableFunction<int>("FamilyBoiteLua", "GetCurQuestion");
    }

    /// <summary>
    /// This is the message box callback registered under MsgCallBack, and only the OK result buys a
    /// drink.
    /// </summary>
    void RestPotent(bool isOk)
    {
        if (isOk)
        {
            AddDrink();
        }
    }
    void ShowDrink()
    {

        // The text is filled with the cost, currency label and rate cached by ShowFamilyParty.
        // Confirming goes back through MsgCallBack to RestPotent.
        UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("UIFamilyParty_TipsTwo"), mMoneyNum, UIHelper.ParseCurrency2LabelName(mlx), mDFC), MsgCallBack, eBtnType.Both, "確定", "取消", "提 示", null);
    }

    public void AddDrink()
    {
        var nMyMoney = Player.me.GetMyECNum((eCurrencyType)mlx);
        // A cost of 0, which the fields hold before ShowFamilyParty has run, takes the not-enough
        // branch as well.
        if(nMyMoney>= mMoneyNum&& mMoneyNum!=0)
        {
            LuaScriptMgr.Instance.CallTableFunction<int>("FamilyBoiteLua", "DoDrink");
        }
        else
        {
            UIManager.Instance.ShowEcNumNotEnough((eCurrencyType)mlx, "");
        }
    }

    private int mlx;
    private int mMoneyNum;
    private int mDFC;

    /// <summary>
    /// 答題、骰子參數改變
    /// </summary>
    /// <param name="info"></param>
    void ParamChangeFam(ParamChangeFam info)
    {
        // Each field is a string and only non-null ones are applied. Any of them that is not an
        // integer makes int.Parse throw FormatException, and the updates that come after it are
        // then skipped.
        if (info.playernum != null)
        {
            int.Parse(info.playernum);
            mFamilyPartyNam.text = info.playernum.ToString();
        }
        if (info.rate !=null)
        {
            int nRate = int.Parse(info.rate);
            ShowExpRate(nRate);
        }
        if (info.rightnum != null)
        {
            mNum.text= string.Format(StringsMgr.GetString("UIFamilyParty_Tipsseven"), info.rightnum);
            int rightNum = int.Parse(info.rightnum);
            ShowOpenDiceBtn(rightNum);
            // At two or more right answers the dice option is unlocked for Dice. A lower count
            // hides the button but leaves IsDice unchanged.
            if(rightNum>=2)
            {
                IsDice = true;

            }
        }
    }
    /// <summary>
    /// Runs before the activity starts. It shows the reminder panel, disables both action buttons
    /// and starts the reminder countdown under the key shared with the activity timer.
    /// </summary>
    public void ShowActiveRemind(int nTime)
    {
        mFamily.SetActive(true);
        mAddFirewood.isEnabled = false;
        mAnswerBtn.isEnabled = false;
        if(mDataPanel.activeSelf)
        {
            mDataPanel.SetActive(false);

        }
        if(!mRemindPanel.activeSelf)
        {
            mRemindPanel.SetActive(true);
        }
        ShowActiveRemindTime(nTime);
    }
}
