/*
 * Drives the tong party HUD, which has a bottom wait panel, a sliding right info panel and a dice
 * panel. OnClickEvent routes clicks by the button's name, and several handlers rename buttons
 * ("btnAnswer"/"NoAnswer", "StartRandom"/"TimeOutRandom") to change what a later click does.
 * Server data flows through Lua into TongPartyMgr events, which this panel subscribes to while the
 * right panel or the dice panel is shown. Countdowns are registered with TimeListener under string
 * keys, and removal must use the same keys.
 */
using UnityEngine;
using LuaInterface;

public class TongRestaurantTips : MonoBehaviour
{
    public GameObject mBottomPanel;
    public GameObject mRightPanel;
    public GameObject mRandomPanel;
    public UIPlayTween mTweener;
    public UILabel mBottomTimeLab;

    public UILabel leftTimeLab;
    public UILabel peopleNumLab;
    public UILabel partyLevelLab;
    public UILabel expTimeNumLab;
    public UILabel answerProgressLab;
    public UILabel randomDescLab;
    public UILabel startRandomTimeCountLab;
    public GameObject mRandomBtn;
    public GameObject btnAnswer;
    public RotateDiceIcon mDiceIco;


    #region EventClick
    public void OnClickEvent(GameObject obj)
    {
        // Only the part before the first underscore counts, so "closeRight_1" matches
        // "closeRight". Renamed objects such as "NoAnswer" or "TimeOutRandom" match no case, so
        // clicking them does nothing.
        string[] nameKey = obj.name.Split('_');
        switch (nameKey[0])
        {
            case "closeRight":
                CloseRightTip();
                break;
            case "CloseBottom":
                ShowBottomTip(false);
                break;
            case "GoTongBtn":
                 ShowBottomTip(false);
                break;
            //右侧
            case "btnAddRes":
                SendLuaCallServer("AddWood");
                break;
            case "btnAnswer":
                UIManager.Instance.OpenUI("UITongPartyAnswerGame");
                break;
            case "CloseRandom":
                showRandomPanel(false);
                break;
            case "StartRandom":
                showRandomPanel(true);
                break;
            case "quickChatActivityBtn":
                ShowBottomTip(true);
                break;
            case "beginDice":
                // The roll animation starts at once, and CallRandom sends DoDice 4 seconds later.
                // The result comes back as a "dodice" reply through OnShowRandomInfo into
                // ShowRandomInfo.
                Invoke("CallRandom", 4);
                mDiceIco.BeginDice(true);
                break;

        }
    }

    void SendLuaCallServer(string keyValue)
    {
        // Calls the Lua table tongPartyMgr function named keyValue, with no data.
        LuaScriptMgr.Instance.CallTableFunction("tongPartyMgr", keyValue);
    }
#endregion

    #region RightTipInfo
    public void ShowRightTip()
    {
        // Subscribes before the request goes out, so the reply's event reaches this panel.
        TongPartyMgr.Instance.OnShowPartyRight += showRightTipInfo;
        //发送给服务器：显示菜单Panel
        SendLuaCallServer("ShowRightInfo");
        mTweener.gameObject.SetActive(true);
        PlayAnim(true);
    }

    /// <summary>
    /// Removes all three countdowns that showRightTipInfo may have started. The panel itself is
    /// hidden by the tween and TweenOver.
    /// </summary>
    public void CloseRightTip()
    {
        TongPartyMgr.Instance.OnShowPartyRight -= showRightTipInfo;
        Singleton<TimeListener>.Instance.RemoveListener("TongPartyRightTip");
        Singleton<TimeListener>.Instance.RemoveListener("RandomTimeCount");
        Singleton<TimeListener>.Instance.RemoveListener("TongQuestion");
        PlayAnim(false);
    }

    /// <summary>
    /// TongPartyMgr is a singleton that outlives this panel, so its events must drop these handlers
    /// before the panel goes away.
    /// </summary>
    private void OnDestroy()
    {
        TongPartyMgr.Instance.OnShowPartyRight -= showRightTipInfo;
        TongPartyMgr.Instance.OnShowRandomInfo -= ShowRandomInfo;
    }

    void showRightTipInfo(PartyRightTipsInfo info)
    {
        // Counts down info.leftTime seconds, and OnUpdateTimer displays the remaining time.
        Singleton<TimeListener>.Instance.AddTimeListener("TongPartyRightTip", OnTimeOverCallBack, info.leftTime, OnUpdateTimer);
        if(peopleNumLab !=null )
        {
            peopleNumLab.text = string.Format(StringsMgr.GetString("UITONGPARTY_PEPLENUM"), info.partyNum);
        }
        if (partyLevelLab != null)
        {
            partyLevelLab.text = string.Format(StringsMgr.GetString("C_STR_LEVELDESC"), info.partyLevel);
        }
        if (expTimeNumLab != null)
        {
            expTimeNumLab.text = string.Format("{0}%", info.expRate);
        }
        // While the answer countdown runs, the button is renamed so its clicks match no case.
        // OnTongQuestionCallBack restores the name when the countdown ends.
        if(info.answerBeginLeftTime>0)
        {//倒计时有效
            Singleton<TimeListener>.Instance.AddTimeListener("TongQuestion", OnTongQuestionCallBack, info.answerBeginLeftTime, OnTongQuestionTimer);
            btnAnswer.name = "NoAnswer";
        }
        else
        {
            btnAnswer.name = "btnAnswer";
            if (answerProgressLab != null)
            {
                // Progress is shown out of a fixed 5; a progress of 3 displays "3/5".
                answerProgressLab.text = string.Format("{0}/5", info.answerProgress);
            }
        }

        // A value of 0 hides the dice button and shows a red notice. Any other value opens a fixed
        // 60-second dice window.
        if(info.showRandom == 0)
        {//不显示
            if (randomDescLab != null)
            {
                randomDescLab.text = StringsMgr.GetString("UITONGPARTY_RandomDesc");
                randomDescLab.color = Color.red;
            }
            if (mRandomBtn != null)
            {
                mRandomBtn.SetActive(false);
            }
        }
        else
        {
            if (mRandomBtn != null)
            {
                mRandomBtn.name = "StartRandom";
                mRandomBtn.SetActive(true);
            }
            if (randomDescLab != null)
            {
                randomDescLab.text = string.Empty;
            }
            // When the 60 seconds run out, OnRandomTimeCountCallBack renames the button so
            // "StartRandom" no longer matches.
            Singleton<TimeListener>.Instance.AddTimeListener("RandomTimeCount", OnRandomTimeCountCallBack, 60,OnUpdateRandomTimer);
        }
        
    }

    void OnTimeOverCallBack()
    {
        Singleton<TimeListener>.Instance.RemoveListener("TongPartyRightTip");
    }

    void OnTongQuestionCallBack()
    {
        // Asks for fresh info, which refreshes the panel now that the answer countdown is over.
        SendLuaCallServer("ShowRightInfo");
        btnAnswer.name = "btnAnswer";
        Singleton<TimeListener>.Instance.RemoveListener("TongQuestion");
    }

    void OnRandomTimeCountCallBack()
    {
        if (startRandomTimeCountLab != null)
        {
            startRandomTimeCountLab.text = StringsMgr.GetString("UITONGPARTY_RandomTimeOut");
            startRandomTimeCountLab.color = Color.red;
        }
        // The new name matches no case in OnClickEvent, so the dice button stops responding.
        mRandomBtn.name = "TimeOutRandom";
        Singleton<TimeListener>.Instance.RemoveListener("RandomTimeCount");
    }

    void OnUpdateTimer(float f)
    {
        if (leftTimeLab != null)
        {
            // The remaining float time is truncated to whole seconds before formatting.
            leftTimeLab.text = UIHelper.ChangeTimeSencond((long)f);
        }
    }

    void OnTongQuestionTimer(float f)
    {
        if (answerProgressLab != null)
        {
            answerProgressLab.text = string.Format(StringsMgr.GetString("UITONGPARTY_BiginQuestionTime"), UIHelper.ChangeTimeSencond((long)f));
        }
    }

    void OnUpdateRandomTimer(float f)
    {
        if (startRandomTimeCountLab != null)
        {
            startRandomTimeCountLab.text = string.Format("({0})", UIHelper.ChangeTimeSencond((long)f));
            startRandomTimeCountLab.color = Color.green;
        }
    }

#endregion

    void PlayAnim(bool show)
    {
        if (show)
        {
            // Group 0 holds the show tweens and group 1 the hide tweens. resetOnPlay restarts the
            // chosen group from its beginning.
            mTweener.tweenGroup = 0;
        }
        else
        {
            mTweener.tweenGroup = 1;
        }
        mTweener.resetOnPlay = true;
        mTweener.Play(true);
    }
    //当tween动画完毕
    public void TweenOver()
    {
        // A local x beyond 230 is treated as the panel having slid out, so the object is
        // deactivated only then and stays active after the show slide.
        if(mTweener.transform.localPosition.x >230)
        {
            mTweener.gameObject.SetActive(false);
        }
    }

    #region randomPanel
    /// <summary>
    /// The dice result subscription lasts only while this panel is visible. Hiding also stops the
    /// roll animation.
    /// </summary>
    public void showRandomPanel(bool show)
    {
        mRandomPanel.SetActive(show);
        if (show)
        {
            TongPartyMgr.Instance.OnShowRandomInfo += ShowRandomInfo;
        }
        else
        {
            mDiceIco.BeginDice(false);
            TongPartyMgr.Instance.OnShowRandomInfo -= ShowRandomInfo;
        }
    }

    void ShowRandomInfo(object tbData)
    {
        //骰子结果
        if (tbData != null)
        {
            LuaTable tab = tbData as LuaTable;
            // tbDiceNum is a Lua array indexed from 1, so keys 1 to 3 are the three dice, each
            // arriving as a double.
            LuaTable dicenums = tab["tbDiceNum"] as LuaTable;
            int num1 = (int)(double)dicenums[1];
            int num2 = (int)(double)dicenums[2];
            int num3 = (int) (double)dicenums[3];
            Debug.Log("num1:" + num1);
            Debug.Log("num2:" + num2);
            Debug.Log("num3:" + num3);
            ShowRandomResult(num1, num2, num3);
        }
    }

    void CallRandom()
    {
        SendLuaCallServer("DoDice");
    }

    public void ShowRandomResult(int num1,int num2,int num3)
    {
        // Stops the rolling animation before the final faces are set.
        mDiceIco.BeginDice(false);
        mDiceIco.ShowRandomResult(num1,num2,num3);
    }
#endregion

#region BottomTip
    /// <summary>
    /// Hiding removes the wait countdown and adds a family-channel quick chat tip. Showing starts a
    /// 600-second countdown that has no finish callback and only updates the label.
    /// </summary>
    public void ShowBottomTip(bool show)
    {
        mBottomPanel.SetActive(show);
        if(!show)
        {//不显示
            Singleton<TimeListener>.Instance.RemoveListener("UITongParty_UIMain_WaitTime");
            
            UIManager.Instance.mUIMain.mChat.AddQuickChatUITip(ChannelType.Family);
        }
        else
        {//显示
            
            Singleton<TimeListener>.Instance.AddTimeListener("UITongParty_UIMain_WaitTime", null, 600, UITongParty_UIMain_WaitTimeUpdate);
        }
        mBottomPanel.SetActive(show);       
    }
    void UITongParty_UIMain_WaitTimeUpdate(float time)
    {
        if(mBottomTimeLab !=null )
        {
            // The remaining time is truncated to whole seconds and inserted into the localized
            // wait text.
            mBottomTimeLab.text =  string.Format(StringsMgr.GetString("UITongParty_UIMain_WaitTime"), UIHelper.ChangeTimeSencond((long)time));
        }
    }
#endregion
}
