/*
 * Drives one red-packet popup that switches between an opened-packet view, a password view, a send
 * form and a send review. The switch happens in OpenUI, which activates exactly one panel.
 * Incoming packets come from RedPacketMgr's receive list: NextOpt skips entries older than the
 * display limit, and OpenRedPacket, OnOpenRedPacket and OnGet walk the front entry toward claiming
 * or sending it. The send path runs RefreshSendUI to set up the form, OnSendPacket to validate
 * into the review view and OnSend to submit. Two coroutines, a send cooldown and a ten-second
 * expiry check, each use a flag so only one copy runs. Close resets the state and the inputs.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class UIRedPacketTips : MonoBehaviour {

    /// <summary>
    /// Each value other than None matches one child panel in OpenUI. None hides them all.
    /// </summary>
    private enum eUIOpenType
    {
        None,
        Open,
        Password,
        Send,
        Review,
    }

    public GameObject mRedPacketObj;

    public GameObject mPasswordInputObj;


    public GameObject mRedPacketSendObj;
    public GameObject mSendReviewObj;

    public GameObject mMaskObj;
    public UILabel mSendTitleLabel;
    public UIButton[] mCustomTypeBtns;

    public UIKeyboardInput mSendCount;
    public UIKeyboardInput mSendTotalMoney;
    public UISprite mSendCurrency;
    public UIInput mSendContent;
    public UILabel mSendBtnLabel;

    public UILabel mReviewTitleLabel;
    public UILabel mReviewTotalLabel;
    public UISprite mReviewCurrency;
    public UILabel mReviewCountLabel;
    public UILabel mReviewContentLabel;
    

    public UIInput mGetContent;


    RedPacketMgr.eRedPacketType mCurInputType;
    RedPacketMgr.eCustomRedPacketType mCurCustomType;

    eUIOpenType mCurUIState;

    bool mTimerStart = false;
    bool mCoolDownTimerStart = false;

    void Awake()
    {
        // Listeners are added in Awake and removed in OnDestroy, so they stay active while the
        // popup is hidden.
        Messenger<RedPacketMgr.eRedPacketType>.AddListener("Key_OpenRedPacketSendUI", OpenSendUI);
        Messenger.AddListener("Key_NewRedPacketArrived", OpenRedPacket);

        Close();

        // Both inputs refuse spaces and line breaks through OnInputValidate.
        mSendContent.onValidate = OnInputValidate;
        mGetContent.onValidate = OnInputValidate;
        BoxCollider b = mGetContent.GetComponent<BoxCollider>();
        if(b)
        {
            // Without its collider the password field cannot be clicked. Its text is filled only
            // in OnOpenRedPacket.
            b.enabled = false;
        }

    }

    void OnDestroy()
    {
        Messenger<RedPacketMgr.eRedPacketType>.RemoveListener("Key_OpenRedPacketSendUI", OpenSendUI);
        Messenger.RemoveListener("Key_NewRedPacketArrived", OpenRedPacket);
    }

    public void Close()
    {
        OpenUI(eUIOpenType.None);
        mSendContent.value = string.Empty;
        mGetContent.value = string.Empty;
        // The cached strings are the last accepted text for the length checks. Clearing them keeps
        // an over-long first edit from restoring old text.
        mSendInputStr = string.Empty;
        mGetInputStr = string.Empty;
        mCurCustomType = RedPacketMgr.eCustomRedPacketType.World;
    }

    public void OnCustomTypeClickEvent(UIButton btn)
    {
        for (int i = 0; i < mCustomTypeBtns.Length; i++)
        {
            // A button's index in mCustomTypeBtns is cast straight to the custom type, so the
            // array order must follow that enum's values. Clicking the selected type returns
            // without a refresh.
            if (mCustomTypeBtns[i] == btn)
            {
                if (i == (int)mCurCustomType)
                {
                    return;
                }

                mCurCustomType = (RedPacketMgr.eCustomRedPacketType)i;
                RefreshSendUI();
                break;
            }
        }
    }

    void OpenUI(eUIOpenType ui)
    {
        mCurUIState = ui;

        mPasswordInputObj.SetActive(mCurUIState == eUIOpenType.Password);
        mRedPacketSendObj.SetActive(mCurUIState == eUIOpenType.Send);
        mSendReviewObj.SetActive(mCurUIState == eUIOpenType.Review);
        mRedPacketObj.SetActive(mCurUIState == eUIOpenType.Open);

        // The mask is shown for the password, send and review panels, but not for the
        // opened-packet view or None.
        mMaskObj.SetActive(ui != eUIOpenType.None && mCurUIState != eUIOpenType.Open);    
    }

    void OpenSendUI(RedPacketMgr.eRedPacketType type)
    {
        // Reopening the same send type while its panel is visible is skipped, so typed values are
        // not reset by RefreshSendUI.
        if (mCurInputType == type && mRedPacketSendObj.activeSelf)
        {
            return;
        }

        // The state must be Send before the cooldown starts, because the coroutine loops only
        // while the state is Send.
        OpenUI(eUIOpenType.Send);
        mCurInputType = type;

        RefreshSendUI();

        StartCoolDownTimer();
    }

    void StartCoolDownTimer()
    {
        if (!mCoolDownTimerStart)
        {
            StartCoroutine(CoolDownTimer());
        }
    }

    IEnumerator CoolDownTimer()
    {
        mCoolDownTimerStart = true;
        while (mCurUIState == eUIOpenType.Send)
        {
            // Remaining wait is rounded up: 2.3 seconds left shows 3. The loop ends when the wait
            // is over or the send panel has closed, and the flag then lets a later open start it
            // again.
            float time = Singleton<RedPacketMgr>.Instance.NextCanSendPacketTime - Time.realtimeSinceStartup;

            if (time <= 0)
            {
                mSendBtnLabel.text = "發紅包";
                break;
            }

            mSendBtnLabel.text = string.Format("{0}秒", Mathf.CeilToInt(time));
            yield return new WaitForSeconds(1f);
        }
        mCoolDownTimerStart = false;
    }

    void RefreshSendUI()
    {
        // A null setting for this custom and input pair leaves the form unchanged.
        RedPacketMgr.RedPacketInputInfo info = Singleton<RedPacketMgr>.Instance.GetRedPacketInputSetInfo(mCurCustomType, mCurInputType);

        if (info != null)
        {
            if (mCurInputType == RedPacketMgr.eRedPacketType.Normal)
            {
                mSendTitleLabel.text = "普通紅包";
                mSendContent.defaultText = "請輸入寄語（20字以內）";
            }
            else
            {
                mSendTitleLabel.text = "口令紅包";
                mSendContent.defaultText = "請輸入口令（20字以內）";
            }

            mSendCurrency.spriteName = UIHelper.GetEC_IconName(info.currencyType);

            // Each input gets its range minimum in the first two arguments, then the maximum and
            // the step size.
            mSendCount.SetVal(info.sendCountRange.nMin, info.sendCountRange.nMin, info.sendCountRange.nMax, info.numEveChange);
            mSendTotalMoney.SetVal(info.sendTotalRange.nMin, info.sendTotalRange.nMin, info.sendTotalRange.nMax, info.currencyEveChange);

            SetFromBtn();
        }

    }

    void SetFromBtn()
    {
        // Highlights the button whose index equals the selected custom type, with the selected
        // sprite and a white outlined label. Every other button gets the plain sprite and a brown
        // label.
        for (int i = 0; i < mCustomTypeBtns.Length; i++)
        {
            var t = mCustomTypeBtns[i];
            if (i == (int)mCurCustomType)
            {
                t.normalSprite = "c_174";
                UILabel lbl = t.GetComponentInChildren<UILabel>(true);
                lbl.color = Color.white;
                lbl.effectStyle = UILabel.Effect.Outline;
            }
            else
            {
                t.normalSprite = "c_174s";
                UILabel lbl = t.GetComponentInChildren<UILabel>(true);
                lbl.color = new Color32(155, 92, 37, 255);
                lbl.effectStyle = UILabel.Effect.None;
            }
        }
    }

    public void CloseUI()
    {
        RedPacketMgr.RedPacketData data = Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(false);
        // An entry that was not shown in the big view is taken off here. One that was shown is
        // left for NextOpt to check.
        if (data != null && !data.mShowRedPacketUI)
        {
            Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(true);
        }
        NextOpt();
    }

    /// <summary>
    /// Walks the receive list: an expired front entry is taken off and NextOpt calls itself again,
    /// so each consecutive expired entry adds one recursion level. A valid entry resets the state
    /// to None first because OpenRedPacket acts only from None. An empty list closes everything.
    /// </summary>
    void NextOpt()
    {
        RedPacketMgr.RedPacketData data = Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(false);
        if (data != null)
        {
            if (CheckLimit(data))
            {
                OpenUI(eUIOpenType.None);
                OpenRedPacket();
            }
            else
            {
                Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(true);
                NextOpt();
            }
            return;
        }

        Close();
    }

    void StartTimer()
    {
        if (!mTimerStart)
        {
            StartCoroutine(CheckLimit());
        }
    }

    IEnumerator CheckLimit()
    {
        mTimerStart = true;
        // Every 10 seconds while the opened-packet view is up, an expired front entry is taken off
        // and the flow moves on. The flag clears when the view changes.
        while (mCurUIState == eUIOpenType.Open)
        {
            RedPacketMgr.RedPacketData data = Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(false);
            if(data != null)
            {
                if (!CheckLimit(data))
                {
                    Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(true);
                    NextOpt();
                }
            }

            yield return new WaitForSeconds(10f);
        }
        mTimerStart = false;
    }

    bool CheckLimit(RedPacketMgr.RedPacketData data)
    {
        // An entry is valid until its receive time plus the display limit. Example: received at
        // 100 with a limit of 30, it is valid while Time.time is below 130. The comparison uses
        // Time.time, so mReceiveTime has to be on that clock.
        if (data != null && data.mReceiveTime + ConstDefineMgr.Instance.mRedPacketTipsDisplayTime > Time.time)
        {
            return true;
        }

        return false;
    }


    void OpenRedPacket()
    {
        // Only acts when no panel is open, so a new arrival never replaces the form or the review
        // the player is using.
        if (mCurUIState == eUIOpenType.None)
        {
            RedPacketMgr.RedPacketData data = Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(false);
            if (data.mShowRedPacketUI)
            {
                OpenUI(eUIOpenType.Open);
                StartTimer();
            }
            else
            {
                OnOpenRedPacket();
            }          
        }
    }

    public void OnOpenRedPacket()
    {
        RedPacketMgr.RedPacketData data = Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(false);
        if (data != null)
        {

            // A password packet with text shows the password view prefilled with that text. A
            // password packet without text, and every normal packet, is claimed directly.
            if (data.redPacketType == RedPacketMgr.eRedPacketType.Password)
            {
                if (!string.IsNullOrEmpty(data.redPacketContent))
                {
                    mGetContent.value = data.redPacketContent;
                    OpenUI(eUIOpenType.Password);
                }
                else
                {
                    OnGet();
                }
            }
            else
            {
                OnGet();
            }
        }
        else
        {
            NextOpt();
        }

    }

    public void OnGet()
    {
        // The entry is taken with true before its state is checked. A claimable one sends the open
        // request, shows the effect window and plays a sound. An unsent system one sends the send
        // request. Any other state is only dropped.
        RedPacketMgr.RedPacketData data = Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(true);
        if (data != null)
        {
            if(data.redPacketState == RedPacketMgr.eRedPacketState.UnGet)
            {
                Singleton<RedPacketMgr>.Instance.C2SOpenRedPacket(data.key);
                UIManager.Instance.OpenUI("UIRedPacketEffect");
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4028);
            }
            else if (data.redPacketState == RedPacketMgr.eRedPacketState.UnSend)
            {
                Singleton<RedPacketMgr>.Instance.C2SSendSystemPacket(data.key);
            }
        }
       
        NextOpt();
    }

    public void OnCancel()
    {
        Singleton<RedPacketMgr>.Instance.GetNextReceiveRedPacket(true);
        NextOpt();
    }

    public void OnGetInputChange()
    {
        int maxContentBytes = 60;
        int maxContentLength = 30;
        // Limits text to 30 characters and 60 UTF-8 bytes. Twenty CJK characters at three bytes
        // each make 60 and pass, while a twenty-first makes 63 and is reverted to the last
        // accepted text.
        if (Encoding.UTF8.GetBytes(mGetContent.value).Length > maxContentBytes || mGetContent.value.Length > maxContentLength)
        {
            mGetContent.value = mGetInputStr;
        }
        else
        {
            mGetInputStr = mGetContent.value;
        }
    }

    public void OnSendPacket()
    {

        RedPacketMgr.RedPacketInputInfo info = Singleton<RedPacketMgr>.Instance.GetRedPacketInputSetInfo(mCurCustomType, mCurInputType);
        if(info != null)
        {
            // Checks run in order and the first failure only shows a tip: cooldown, minimum level,
            // enough currency, family membership for family packets, a password for password
            // packets, the chat filter, and the total against the count.
            if (Singleton<RedPacketMgr>.Instance.NextCanSendPacketTime > Time.realtimeSinceStartup)
            {
                UIManager.Instance.PushScreenTip("請稍後再試");

            }
            else if(info.sendMinLvl > Player.me.GetLevel())
            {
                UIManager.Instance.PushScreenTip(string.Format("需要等級達到{0}才可以發紅包", info.sendMinLvl));
            }
            else
            {
                int nMyCurrency = Player.me.GetMyECNum(info.currencyType);

                if (nMyCurrency < mSendTotalMoney.CurValue)
                {
                    UIManager.Instance.PushScreenTip(string.Format("您的{0}不足", UIHelper.ParseCurrency2LabelName((int)info.currencyType)));
                    // A shortfall also opens direct exchange for the missing amount. Example:
                    // holding 300 against a total of 500 asks for 200.
                    UIManager.Instance.ShowDirectExchange(info.currencyType, mSendTotalMoney.CurValue - nMyCurrency);
                }
                else if (mCurCustomType == RedPacketMgr.eCustomRedPacketType.Family && FendeDex.FamilyManager.Instance.FamilyMemberId == 0)
                {
                    UIManager.Instance.PushScreenTip("您還沒有加入家族！");
                }
                else if (mCurInputType == RedPacketMgr.eRedPacketType.Password && string.IsNullOrEmpty(mSendContent.value))
                {
                    UIManager.Instance.PushScreenTip("請輸入口令");
                }
                else if (ChatManager.stringIsInFilter(mSendContent.value))
                {
                    if (mCurInputType == RedPacketMgr.eRedPacketType.Normal)
                    {
                        UIManager.Instance.PushScreenTip("內容包含敏感資訊，請重新輸入");
                    }
                    else
                    {
                        UIManager.Instance.PushScreenTip("輸入口令敏感資訊，請重新輸入");
                    }
                }
                else if (mSendTotalMoney.CurValue < mSendCount.CurValue)
                {
                    UIManager.Instance.PushScreenTip(string.Format("{0}數量不能低於紅包數量，請重新輸入", UIHelper.ParseCurrency2LabelName((int)info.currencyType)));
                }
                else
                {
                    OpenUI(eUIOpenType.Review);
                    // Titles are set only for the world and family types. Any other custom type
                    // keeps the title text from the last review.
                    if(mCurInputType == RedPacketMgr.eRedPacketType.Normal)
                    {
                        if(mCurCustomType == RedPacketMgr.eCustomRedPacketType.World)
                        {
                            mReviewTitleLabel.text = "世界手氣紅包";
                        }
                        else if (mCurCustomType == RedPacketMgr.eCustomRedPacketType.Family)
                        {
                            mReviewTitleLabel.text = "家族手氣紅包";
                        }
                    }
                    else
                    {
                        if (mCurCustomType == RedPacketMgr.eCustomRedPacketType.World)
                        {
                            mReviewTitleLabel.text = "世界口令紅包";
                        }
                        else if (mCurCustomType == RedPacketMgr.eCustomRedPacketType.Family)
                        {
                            mReviewTitleLabel.text = "家族口令紅包";
                        }
                    }

                    mReviewTotalLabel.text = mSendTotalMoney.CurValue.ToString();
                    mReviewCurrency.spriteName = mSendCurrency.spriteName;
                    mReviewCountLabel.text = mSendCount.CurValue.ToString();
                    mReviewContentLabel.text = string.IsNullOrEmpty(mSendContent.value) ? StringsMgr.GetString("RedPacketDefaultContent") : mSendContent.value;

                    // The caption is a sibling object named label under the content label's
                    // parent. When it is missing, the caption is skipped.
                    Transform label = mReviewContentLabel.transform.parent.Find("label");
                    if(label)
                    {
                        label.GetComponent<UILabel>().text = mCurInputType == RedPacketMgr.eRedPacketType.Normal ? "紅包寄語：" : "紅包口令：";
                    }

                }

            }
        }
    }

    public void OnModify()
    {
        // Returns to the form without RefreshSendUI, so the entered count, total and text stay as
        // they were.
        OpenUI(eUIOpenType.Send);
    }

    public void OnSend()
    {      
        // Encodes both choices in one number, custom value times two plus input value plus one.
        // Example: custom 1 with input 0 gives 3. Each pair gets its own code as long as the input
        // value is 0 or 1.
        Singleton<RedPacketMgr>.Instance.C2SSendRedPacket((int)mCurCustomType * 2 + (int)mCurInputType + 1, mSendContent.value, mSendCount.CurValue, mSendTotalMoney.CurValue);
        UIManager.Instance.PushScreenTip("紅包已發送");
        NextOpt();
    }
    string mSendInputStr = string.Empty;
    string mGetInputStr = string.Empty;
    public void OnSendInputChange()
    {
        int maxContentBytes = 60;
        int maxContentLength = 30;
        // Same 30-character and 60-byte limit as the password input, with its own cache of the
        // last accepted text.
        if (Encoding.UTF8.GetBytes(mSendContent.value).Length > maxContentBytes || mSendContent.value.Length > maxContentLength)
        {
            mSendContent.value = mSendInputStr;
        }
        else
        {
            mSendInputStr = mSendContent.value;
        }
    }

    char OnInputValidate(string text, int charIndex, char addedChar)
    {
        switch (addedChar)
        {
            case '\n':
            case '\r':
            case ' ':
                // Returning '\0' drops the typed character, so newlines, carriage returns and
                // spaces never enter either input.
                return '\0';
        }
        return addedChar;
    }



}
