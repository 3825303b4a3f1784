/*
 * Shows queued message boxes one at a time. RefreshMessagePanel always renders the head of the
 * list and copies its callback name, C# callback string and extra parameter into the fields that
 * Figer reads. A button click or the end of a countdown runs Figer, which dispatches the answer,
 * removes the head and renders the next entry. CloseBox removes the head without dispatching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIMsgBox : UIBase {

    public class MsgBoxInfo
    {
        /// <summary>
        /// Gets the remaining seconds on each countdown tick and may rewrite the content and both
        /// button texts through its ref parameters.
        /// </summary>
        public delegate void CententCallback(float time,ref string content,ref string strOk, ref string strCancel);

        public string content;
        public eBtnType type = eBtnType.Both;
        /// <summary>
        /// Name of the handler passed to UIManager, or the Messenger event name when CSCallBack is
        /// set.
        /// </summary>
        public string callback;
        public string okBtnStr = "確定";
        public string cancelBtnStr = "取消";
        public string titleStr = "提 示";
        public eMessageType msgType;
        public object mExparam = null;
        public CententCallback contentCallback = null;
        /// <summary>
        /// Used only when msgType is CountDown; figerDefault is the answer sent when time runs out.
        /// </summary>
        public float totalCountDownTime = 0;
        public float intervarTime = 0;
        public string CSCallBack = "";
        public bool figerDefault = true;
        public MsgBoxInfo()
        {

        }
        public MsgBoxInfo(string content, eBtnType type = eBtnType.Both, string callback = "", 
            string okBtnStr = "確定", string cancelBtnStr = "取消", 
            string titleStr = "提 示", string CSCallBack = "")
        {
            this.content = content;
            this.type = type;
            this.callback = callback;
            this.okBtnStr = okBtnStr;
            this.cancelBtnStr = cancelBtnStr;
            this.titleStr = titleStr;
            this.CSCallBack = CSCallBack;
        }
    }


    public GameObject mContentBox;
    public GameObject mOkBtn;
    public GameObject mCancelBtn;
    public UILabel mTitle;
    public UILabel mContent;
    public UILabel mOkBtnStr;
    public UILabel mCancelBtnStr;

    /// <summary>
    /// Pending boxes; index 0 is the one on screen.
    /// </summary>
    List<MsgBoxInfo> msgBoxInfoList = new List<MsgBoxInfo>();

    private string mCallBack;
    private object mExparam;
    private bool mCountDowning = false;
    private string mCSCallBack;
    void Awake()
    {
        UIManager.mMsgBox = this;
    }
	public void ClearDate()
	{
		// Empties the queue and the callback names, but leaves the box's visibility and mExparam
		// as they are.
		msgBoxInfoList.Clear();
		mCallBack = "";
		mCSCallBack = "";
	}
    public void CloseBox()
    {
        mCallBack = "";
        mCSCallBack = "";
        mContentBox.SetActive(false);
        mExparam = null;
        // The head is dropped without a callback. The next entry is not shown until
        // RefreshMessagePanel runs again, for example on the next ShowMessage.
        if (msgBoxInfoList.Count > 0)
        {
            msgBoxInfoList[0].contentCallback = null;
            msgBoxInfoList.RemoveAt(0);
        }

        if (mCountDowning)
        {
            StopAllCoroutines();
            mCountDowning = false;
        }

    }
    public override void OnClickEvent(GameObject obj)
    {
        // Only the part before the first underscore is compared, so an object named okBtn_1 counts
        // as the OK button.
        string[] strs = obj.name.Trim().Split('_');
        if (strs[0] == "okBtn")
        {
            Figer(true);
        }
        else if(strs[0]== "cancelBtn")
        {
            Figer(false);
        }
           
    }
    void Figer(bool isOk)
    {
        // An empty CSCallBack routes to UIManager, passing mExparam when one is set. Otherwise the
        // callback name is broadcast as a Messenger event carrying the answer and the CSCallBack
        // string, and nothing is sent if that name is empty.
        if (mCSCallBack == "")
        {
            if (mExparam == null)
            {
                UIManager.Instance.MessageBoxCallBack(mCallBack, isOk);
            }
            else
            {
                UIManager.Instance.MessageBoxExCallBack(mCallBack, isOk, mExparam);
            }
        }
        else if (!string.IsNullOrEmpty(mCallBack))
        {
            Messenger<bool, string>.Broadcast(mCallBack, isOk, mCSCallBack);
        }
        mCallBack = "";
        mCSCallBack = "";
        mExparam = null;
        mContentBox.SetActive(false);
        if (msgBoxInfoList.Count > 0)
        {
            msgBoxInfoList[0].contentCallback = null;
            msgBoxInfoList.RemoveAt(0);
        }
        if (mCountDowning)
        {
            StopAllCoroutines();
            mCountDowning = false;
        }
        RefreshMessagePanel();
    }
    void RefreshMessagePanel()
    {
        if (msgBoxInfoList.Count < 1)
        {
            mContentBox.SetActive(false);
            return;
        }
        // Always the head, so calling ShowMessage while a box is open re-renders the same box and,
        // if the head is a countdown, restarts its timer from the full total.
        MsgBoxInfo roMsg = msgBoxInfoList[0];
        mTitle.text = roMsg.titleStr;
        mContent.text = string.Format("[9b5c25]{0}[-]", roMsg.content);
        mOkBtnStr.text = roMsg.okBtnStr;
        mCancelBtnStr.text = roMsg.cancelBtnStr;
        mCallBack = roMsg.callback;
        mCSCallBack = roMsg.CSCallBack;
        mExparam = roMsg.mExparam;
        if (roMsg.msgType == eMessageType.CountDown)
        {
            if(mCountDowning)
            {
                StopAllCoroutines();
            }
            StartCoroutine(StartCountDown());
        }

        ReCalcSize(roMsg.type);
        
    }
    void ReCalcSize(eBtnType type)
    {
        if (type == eBtnType.Single)
        {
            mOkBtn.SetActive(true);
            mCancelBtn.SetActive(false);
            // Single centres the OK button at x 0; Both places OK at +102 and Cancel at -102,
            // keeping y and z. Any other type leaves the buttons as they were.
            mOkBtn.transform.localPosition = new Vector3(0, mOkBtn.transform.localPosition.y, mOkBtn.transform.localPosition.z);
        }
        else if (type == eBtnType.Both)
        {
            mOkBtn.SetActive(true);
            mCancelBtn.SetActive(true);
            mOkBtn.transform.localPosition = new Vector3(102, mOkBtn.transform.localPosition.y, mOkBtn.transform.localPosition.z);
            mCancelBtn.transform.localPosition = new Vector3(-102, mCancelBtn.transform.localPosition.y, mCancelBtn.transform.localPosition.z);
        }
        mContentBox.SetActive(true);
    }
    IEnumerator StartCountDown()
    {
        mCountDowning = true;
        // Bound to the head entry when the coroutine starts. The callback always receives the
        // stored content, because its edits are not written back, and the label changes only if
        // that content lacks the colour tag.
        MsgBoxInfo rInfo = msgBoxInfoList[0];
        float totalTime = rInfo.totalCountDownTime;
        // A total of 10 with an interval of 1 calls the callback with 10, 9 and so on down to 1;
        // the time falls only when intervarTime is positive.
        while (totalTime > 0)
        {
            if (rInfo.contentCallback != null)
            {
                string callBackStr = rInfo.content;
                string okBtnStr = rInfo.okBtnStr;
                string cancelBtnStr = rInfo.cancelBtnStr;
                rInfo.contentCallback(totalTime, ref callBackStr, ref okBtnStr, ref cancelBtnStr);
                if (rInfo.content != null && !rInfo.content.StartsWith("[9b5c25]"))
                {
                    mContent.text = string.Format("[9b5c25]{0}[-]", callBackStr);
                }
                mOkBtnStr.text = okBtnStr;
                mCancelBtnStr.text = cancelBtnStr;
            }
            yield return new WaitForSeconds(rInfo.intervarTime);
            totalTime -= rInfo.intervarTime;
        }
        // Clearing the flag first keeps Figer from calling StopAllCoroutines here; Figer still
        // removes this entry and shows the next one.
        mCountDowning = false;
        Figer(rInfo.figerDefault);
    }
    #region external interface
    public void ShowMessage(string content, eBtnType type = eBtnType.Both, string callback = "", 
        string okBtnStr = "確定", string cancelBtnStr = "取消", string titleStr = "提 示", object exparam = null)
    {
        MsgBoxInfo info = new MsgBoxInfo(content, type, callback, okBtnStr, cancelBtnStr, titleStr);
        info.mExparam = exparam;
        ShowMessage(info);
    }
    public void ShowMessage(MsgBoxInfo info)
    {
        msgBoxInfoList.Add(info);
        RefreshMessagePanel();
    }
    public void SCShowMessage(string content, eBtnType type = eBtnType.Both, string callback = "",
        string okBtnStr = "確定", string cancelBtnStr = "取消", string titleStr = "提 示", string CSCallBack = "")
    {
        MsgBoxInfo info = new MsgBoxInfo(content, type, callback, okBtnStr, cancelBtnStr, titleStr, CSCallBack);
        ShowMessage(info);
    }
    #endregion

}
