/*
 * Drives three prompt channels on one window: a scrolling broadcast label fed from the shared
 * UIPromptData queue, floating center texts shown through a fixed pool of label slots, and a queue
 * of message boxes whose first entry is the box on screen. OpenWindow links the data object back
 * to this component, hides the channels and starts a ten-second poll of the data's loop messages.
 * AddMsgBox queues boxes, OnClickEvent answers them, and CloseUipropt pops the answered box and
 * shows the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPrompt : UIBase
{

    /// <summary>
    /// Shared with the data object, which gets a back reference in OpenWindow and holds the roll
    /// and center-text queues.
    /// </summary>
    private UIPromptData mUIData;
    byte mRollMsgTimes;
    public UILabel mLabelRollMsg;                     //跑馬燈
    public TweenPosition mRollMsgTween;
    public GameObject mRollMsgGObj;
    public UILabel[] mLabGetItemInfo;
    public CenterFontInfo[] mLstCenterFont;
    /// <summary>
    /// True while the ShowCenterFont loop runs, so AddCenterFont starts at most one loop at a time.
    /// </summary>
    private bool mShowCenterFont;
    public TweenAlpha mMsgRoot;
    public GameObject mMsgNext;
    public UILabel mMsgTitle;
    public UISprite mMsgTitleBg;
    public UILabel mMsgContent;
    public UIGrid mMsgBtns;
    public GameObject mMsgBtnTep;

    /// <summary>
    /// Pending boxes; index 0 is the one displayed and the one OnClickEvent answers.
    /// </summary>
    private List<MsgBoxInfo> mUIMsgBoxInfoLst;
    /// <summary>
    /// Pool of answer buttons reused by position across boxes; ClearMsgInfo only hides them.
    /// </summary>
    private List<GameObject> mUIMsgBoxBtnLst;
    /// <summary>
    /// Clones of btn1 and itemIconList made by the latest AddMsgBox call, destroyed at the start of
    /// the next one.
    /// </summary>
    private List<GameObject> mUIMsgBoxCloneLst;
    /// <summary>
    /// Home position of the icon container, captured once so the offset applied in AddMsgBox does
    /// not add up over calls.
    /// </summary>
    private Vector3 mItemIconPos;

    public GameObject itemIconRoot;
    public GameObject itemIconList;
    public GameObject btn1;
    //重複之按紐
    public GameObject btn;

    public class MsgBoxInfo
    {
        public string mTitle;
        public string mMessageContext;
        public List<string> mBtnInfo;
        public MessageBoxCallback mCallback;
        public string mOutParam;

        public MsgBoxInfo(string title, string messageContext, List<string> buttonList, MessageBoxCallback Callback, string outParam)
        {
            mTitle = title;
            mMessageContext = messageContext;
            mBtnInfo = buttonList;
            mCallback = Callback;
            mOutParam = outParam;
        }

    }
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        // The cast needs the window info to carry UIPromptData; the back reference lets the data
        // call into this window.
        mUIData = info.mUIData as UIPromptData;
        mUIData.mSelf = this;
        EndRollMsg();
        foreach (CenterFontInfo ci in mLstCenterFont)
        {
            ci.lab.gameObject.SetActive(false);
        }
        InitMsgBox();
        // Polls every ten seconds for as long as this component's coroutines keep running.
        StartCoroutine(checkLoopMsg());
    }

    public override void CloseWindow()
    {
        
        base.CloseWindow();
    }

    #region MsgBox

    /// <summary>
    /// Runs on every open, so reopening drops any queued boxes and clone references.
    /// </summary>
    void InitMsgBox()
    {
        mUIMsgBoxInfoLst = new List<MsgBoxInfo>();
        mUIMsgBoxBtnLst = new List<GameObject>();
        mUIMsgBoxCloneLst = new List<GameObject>();
        mItemIconPos = itemIconList.transform.parent.localPosition;
        mMsgNext.SetActive(false);
        mMsgRoot.gameObject.SetActive(false);
    }


    IEnumerator checkLoopMsg()
    {
        while (true)
        {
            if(mUIData != null)
            {
                mUIData.CheckLoopMsg();
            }
            yield return new WaitForSeconds(10f);
        }
    }
    #endregion

    #region 广播

    public void StartRollMsg()
    {
        mRollMsgGObj.SetActive(true);
        NextRollMsg();
    }
    void EndRollMsg()
    {
        mRollMsgGObj.SetActive(false);
    }
    /// <summary>
    /// Moves the oldest queued broadcast into the label and removes it from the queue; the queue
    /// must hold at least one entry.
    /// </summary>
    void NextRollMsg()
    {
        mLabelRollMsg.text = mUIData.mLstRollMsg[0];
        mUIData.mLstRollMsg.RemoveAt(0);
        mRollMsgTimes = 1;
    }
    void ShowRollMsgFinish()
    {

    }
    #endregion

    #region 中间飘字

    /// <summary>
    /// Claims the first free slot and queues the text; slot states are 0 free, 1 claimed and
    /// waiting, 2 showing. With no free slot the text is dropped. Only a call that finds no loop
    /// running and an active object starts ShowCenterFont.
    /// </summary>
    public void AddCenterFont(string txt)
    {
        foreach (CenterFontInfo ci in mLstCenterFont)
        {
            if(ci.state == 0)
            {
                ci.state = 1;
                mUIData.mLstCenterFont.Add(txt);
                if(mShowCenterFont)
                {
                    break;
                }
                // Coroutines cannot start on an inactive object; the flag is left clear so a
                // later call starts the loop, which then shows this claimed slot.
                if (!gameObject.activeInHierarchy)
                {
                    break;
                }
                mShowCenterFont = true;
                StartCoroutine(ShowCenterFont());
                return;
            }
        }
    }
    /// <summary>
    /// Every 0.25 s puts the next queued text into the first claimed slot and replays its tweens.
    /// Example: three texts added together claim slots 0, 1 and 2 and appear at 0, 0.25 and 0.5 s;
    /// the following pass finds the queue empty and ends the loop.
    /// </summary>
    IEnumerator ShowCenterFont()
    {
        while(true)
        {
            CenterFontInfo ci = null;
            foreach (CenterFontInfo it in mLstCenterFont)
            {
                if (it.state == 1)
                {
                    ci = it;
                    it.state = 2;
                    it.lab.text = mUIData.mLstCenterFont[0];
                    mUIData.mLstCenterFont.RemoveAt(0);
                    it.lab.gameObject.SetActive(true);
                    it.tweenpos.ResetToBeginning();
                    it.tweenpos.Play(true);
                    it.tweencolor.ResetToBeginning();
                    it.tweencolor.Play(true);
                    break;
                }
            }
            yield return new WaitForSeconds(0.25f);
            // Loops again only when this pass showed something and texts remain; otherwise the
            // flag is cleared so the next AddCenterFont can restart the loop.
            if (ci != null && mUIData.mLstCenterFont.Count > 0)
            {
                continue;
            }
            mShowCenterFont = false;
            break;
        }
    }
    //中間飄移結束
    public void CenterFontEnd(UITweener tween)
    {
        // Tween-finished callback: the tween object's name must carry the slot index after an
        // underscore, so a name like x_2 frees slot 2 for reuse.
        string[] lst = tween.name.Split('_');
        int index = int.Parse(lst[1]);
        mLstCenterFont[index].state = 0;
        tween.gameObject.SetActive(false);
    }

    #endregion

    #region 對話框

    /// <summary>
    ///訊息視窗增加 
    /// </summary>
    /// <param name="messageContext">內文</param>
    /// <param name="buttonList">按鈕字</param>
    /// <param name="Callback">按下按鈕CallBack</param>
    public void AddMsgBox(string title, string messageContext, List<string> buttonList, MessageBoxCallback Callback, string outparam, Dictionary<int,int> itemMsgList,bool btnNum)
    {
        int btnMsgNum = 0;
        int iconMsgNum = 0;
        // The buttons and icons cloned for the box added before are dropped, so only this box's stay.
        foreach (GameObject clone in mUIMsgBoxCloneLst)
        {
            Destroy(clone);
        }
        mUIMsgBoxCloneLst.Clear();

        // With zero or one button no clones are made; the label above btn1 shows the value stored
        // under key 0 of itemMsgList.
        if (buttonList.Count <= 1)
        {
            UILabel popText = btn1.GetComponentInParent<UILabel>();
            popText.text = itemMsgList[0].ToString();
        }
        else {
            // btn1 serves as the first button, so one clone is made per extra entry: three button
            // labels give two clones.
            for (int z = 1; z < buttonList.Count; z++)
            {
                GameObject child = Instantiate(btn1);
                mUIMsgBoxCloneLst.Add(child);
                child.transform.parent = btn1.transform.parent;
                child.transform.localPosition = child.transform.localPosition + new Vector3(0, 0, 0);

                child.transform.localScale = new Vector3(1f, 1f, 1f);
                MsgBoxBtnUpdate iconbottom = child.GetComponent<MsgBoxBtnUpdate>();
                iconbottom.btn.text = buttonList[z];
            }
           
        } //塞按鈕

        mMsgBtns.gameObject.SetActive(true);

        //更新icon
        if (itemMsgList != null)
        {
            foreach (KeyValuePair<int, int> itemMsgKvp in itemMsgList)
            {
                // One icon clone per dictionary entry, each placed at the same local position and
                // scale.
                GameObject child = Instantiate(itemIconList);
                mUIMsgBoxCloneLst.Add(child);
                // The template is hidden after the first box, and a clone keeps its state.
                child.SetActive(true);
                child.transform.parent = itemIconList.transform.parent;
                child.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                child.transform.localPosition = new Vector3(0f, 0f, -6f);

                MsgItemIcomData iconbottom = child.GetComponent<MsgItemIcomData>();
            }
            (itemIconList.transform.parent).transform.localPosition = mItemIconPos + new Vector3(-85, 0, 0);
            // The container was just set 85 units left of its saved home position, so repeated
            // calls land on the same spot.
            itemIconList.SetActive(false);

            itemIconRoot.SetActive(true);
            // The caller's dictionary is emptied once its entries have become icons.
            itemMsgList.Clear();
        } //塞icon

        // Turns literal backslash-n sequences from text data into real line breaks.
        messageContext = messageContext.Replace("\\n", "\n");

        MsgBoxInfo info = new MsgBoxInfo(title, messageContext, buttonList, Callback, outparam);
        // A box is drawn at once only when none is queued and the root is hidden; either way it
        // joins the queue, so the first entry stays the box on screen.
        if (mUIMsgBoxInfoLst.Count <= 0 && !mMsgRoot.gameObject.activeSelf)
        {
            NextMsgBox(info);
        }
        mUIMsgBoxInfoLst.Add(info);
    }

    public void ClearMsgBox()
    {
        mUIMsgBoxInfoLst.Clear();
        ClearMsgInfo(true);
    }

    /// <summary>
    /// Fills the window from one box; the fade-in replays only when the root was hidden, so chained
    /// boxes switch without fading again.
    /// </summary>
    void NextMsgBox(MsgBoxInfo info)
    {
        if (!mMsgRoot.gameObject.activeSelf)
        {
            mMsgRoot.gameObject.SetActive(true);
            mMsgRoot.ResetToBeginning();
            mMsgRoot.Play(true);
        }
        // An empty title leaves the previous title text in place.
        if (!string.IsNullOrEmpty(info.mTitle))
        {
            mMsgTitle.text = info.mTitle;
        }
        mMsgContent.text = info.mMessageContext;

        if(info.mTitle != string.Empty){
            mMsgTitleBg.gameObject.SetActive(true);
            // The title background is stretched 100 units per title character: a four-character
            // title gives 400 by 30.
            mMsgTitleBg.transform.localScale = new Vector3(100*info.mTitle.Length,30,0);
        }
        

        // Boxes with no or one answer show the next marker instead of buttons and are dismissed by
        // clicking bg.
        if (info.mBtnInfo == null || info.mBtnInfo.Count <= 1)
        {

            mMsgNext.SetActive(true);
            return;
        }
        // Reuses pooled buttons by position and clones the template only for new positions; names
        // like 0_Btn let OnClickEvent recover the index.
        for (int i = 0; i < info.mBtnInfo.Count; i++)
        {
            GameObject btn = null;
            if (i >= mUIMsgBoxBtnLst.Count)
            {
                btn = Instantiate(mMsgBtnTep);
                btn.transform.parent = mMsgBtns.transform;
                btn.transform.localPosition = Vector3.zero;
                btn.transform.localScale = mMsgBtnTep.transform.localScale;

                mUIMsgBoxBtnLst.Add(btn);
  
            }
            else
            {
                btn = mUIMsgBoxBtnLst[i];
            }
            btn.name = string.Format("{0}_Btn", i);
            btn.SetActive(true);
            btn.GetComponentInChildren<UILabel>().text = info.mBtnInfo[i];
        }
        mMsgBtns.repositionNow = true;
        mMsgNext.SetActive(false);
    }
    /// <summary>
    /// Hides every pooled button; with over set it also hides the whole window.
    /// </summary>
    void ClearMsgInfo(bool over)
    {
        foreach (GameObject i in mUIMsgBoxBtnLst)
        {
            i.SetActive(false);
        }
        if (over)
        {
            mMsgRoot.gameObject.SetActive(false);
        }
       
    }

    /// <summary>
    /// Routes clicks: btnClose dismisses the current box without its callback, icon_ clicks stop
    /// here, and any other name answers the current box.
    /// </summary>
    public override void OnClickEvent(GameObject objChild)
    {
        string[] lst = objChild.name.Split('_');
        if(objChild.name == "btnClose")
        {
           CloseUipropt();
            return;
        }
        else if (lst[0] == "icon")
        {
            int picId = int.Parse(lst[1]);
            return;
        }

        MsgBoxInfo msgInfo = mUIMsgBoxInfoLst[0];
        string param = string.Empty;
        int num = -1;
        // Clicking bg answers only boxes with at most one button, passing that button's text or an
        // empty string; boxes with several buttons ignore it, and num stays -1.
        if (objChild.name == "bg")
        {
            if (msgInfo.mBtnInfo == null || msgInfo.mBtnInfo.Count == 0)
            {
                param = string.Empty;
            }
            else if(msgInfo.mBtnInfo.Count == 1)
            {
                param = msgInfo.mBtnInfo[0];
            }
            else
            {
                return;
            }
        }
        else
        {
            // Button names begin with their index, so 1_Btn passes button text 1 and num 1 to the
            // callback.
            string[] arr = objChild.name.Split('_');
            num = int.Parse(arr[0]);
            param = msgInfo.mBtnInfo[num];
        }
        if (msgInfo.mCallback != null)
        {
            msgInfo.mCallback(param, msgInfo.mOutParam,num);
        }
        CloseUipropt();
    }

    /// <summary>
    /// Pops the answered box; if more remain the window stays open and the next one is drawn,
    /// otherwise the window is hidden.
    /// </summary>
    private void CloseUipropt()
    {
        mUIMsgBoxInfoLst.RemoveAt(0);
        if (mUIMsgBoxInfoLst.Count > 0)
        {
            ClearMsgInfo(false);
            NextMsgBox(mUIMsgBoxInfoLst[0]);
        }
        else
        {
            ClearMsgInfo(true);
        }
    }
    #endregion
}
