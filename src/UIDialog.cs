/*
 * Runs an NPC talk panel that shows either a plain dialog with selectable answers or a task accept
 * or reward view, and slides it in and out with a TweenPosition. While a panel is shown
 * (mCurShowState), ShowDialog queues new requests; CloseDialog slides the panel out, then resets
 * and shows the next queued request. TweenOver, when called after a slide, lays out the answer
 * rows after a show, or clears state and deactivates the object after a hide. Buttons are
 * dispatched by their name prefix, a TimeListener countdown closes the panel when it ends, and
 * FixedUpdate picks an option or claims a reward while AutoTask runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using ManyMgrs;

public class UIDialog : UITalkBase
{
	/// <summary>
	/// Key of the countdown listener; StartTalkTime replaces it, and CloseDialog and CloseWindow
	/// remove it, so at most one countdown runs.
	/// </summary>
	private const string UIDialogTime = "C_STR_DialogTime";

	public GameObject mDialogObj;
    public UIScrollView mDialogView;
    public UIGrid mDialogGrid;
    public UIMainGeneralItem mDialogItem;
    public UILabel mContent;
    public UISprite mDialogBg;
    public GameObject mTaskRewardObj;
    public UIGrid mTaskRewardGrid;
    public UILabel mTaskRewardNonItem;
    public UIButton mTaskRewardBtn;
    public UIScrollView mTaskRewardScrollView;
    public TweenPosition mTweenPosition;
    public UIWidget mBtnWidget;
    /// <summary>
    /// Seconds used both for the countdown and for the delay before an automatic click; at 0 or
    /// below, StartTalkTime starts no countdown.
    /// </summary>
    public float mCountDown = 0;

    public UILabel DialogLable;

    //显示选项数量（超过选项数量，可滚动显示）
    public int mDisplayNum = 4;
    protected int mTaskId;
    protected int mReferId;
    protected string mMsg;
    /// <summary>
    /// Set to the number of answer options, which is the index of the last string in the dialog
    /// data; it stays -1 until a dialog has been shown.
    /// </summary>
    protected int mOverDialogIndex = -1;
    protected eDialogType mCurOpenType = eDialogType.non;

    /// <summary>
    /// Holds ShowDialog calls that arrive while a panel is up; CloseDialog replays them one at a
    /// time in arrival order.
    /// </summary>
    private Queue<DialogQueueData> mDialogQueue = new Queue<DialogQueueData>();
    private bool mCurShowState;
    private bool _mTalkerAudioPlayed;
    /// <summary>
    /// Matches a tag such as &lt;tid=123&gt; inside option text; rInteger then pulls the digits out
    /// of the matched tag.
    /// </summary>
    System.Text.RegularExpressions.Regex rTaskId = new Regex(@"<tid=\d+>", RegexOptions.IgnoreCase);
    System.Text.RegularExpressions.Regex rInteger = new Regex(@"\d+");
    private static UIDialog mInstance;
    public static UIDialog Instance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Starts hidden; PlayAnim(true) activates the object on the first show.
    /// </summary>
    void Awake()
    {
        mInstance = this;
        gameObject.SetActive(false);
        mBtnWidget.enabled = true;
    }

    private bool mInit = false;
    /// <summary>
    /// Events are registered on every enable, while mInit only records that an enable has happened,
    /// which OnDisable needs before it unregisters.
    /// </summary>
    void OnEnable()
    {
        if (!mInit)
        {
            mInit = true;
        }
        RegEvent();
       
        //UITalk界面显现时，隐藏主界面的 Dialog Button
        if (UIManager.Instance.mUIMain)
        {
            UIManager.Instance.mUIMain.SetDialogBtnState(false);
            UIManager.Instance.mUIMain.DialogHide(true);
        }

        PlayAnim(true);
		StartTalkTime ();
    }


    /// <summary>
    /// The main UI's dialog state and the base disable run only when no UITalk instance exists.
    /// </summary>
    protected override void OnDisable()
    {
        if (mInit)
        {
            UnRegEvent();
        }
        if(!UITalk.Instance)
        {
            if(UIManager.Instance.mUIMain)
            {
                UIManager.Instance.mUIMain.DialogHide(false);
            }

            base.OnDisable();
        }   
    }



    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        ClearMeshInfo(false, 0);
        // Stops the countdown so it cannot call CloseDialog after the window is gone.
        Singleton<TimeListener>.Instance.RemoveListener(UIDialogTime);
    }

    protected override void CloseUI()
    {
        CloseDialog();
    }

    public override void OnClickEvent(GameObject objChild)
    {
        // Buttons are told apart by the text before '_'; for example, "item_3" yields datas[1] =
        // "3", the option's position in the dialog data.
        string[] datas = objChild.name.Split('_');

        #region 任务接受按钮
        if (datas[0] == "taskAcceptBtn")
        {
            //接受任务
            if (mCurOpenType == eDialogType.TaskAccept)
            {
                OnAccept();
            }
            CloseDialog();
            return;
        }
        #endregion
        
        #region 忽略任务按钮
        //忽略任务
        if (datas[0] == "closeBtn")
        {
            if (mCurOpenType == eDialogType.TaskAccept)
            {
                OnIgnore();
            }
            else if (mCurOpenType == eDialogType.TaskReWard)
            {
                OnIgnoreReward();
            }
            else if (mCurOpenType == eDialogType.Dialog)
            {
                // Closing a plain dialog also stops the running auto-task.
                AutoTask.StopTask(false);
            }
            CloseDialog();
            return;
        }
        #endregion

        #region 任务报酬按钮
        if (datas[0] == "taskRewardBtn")
        {
            //接受领取任务
            if (mCurOpenType == eDialogType.TaskReWard)
            {
                OnAcceptReward();
            }

            CloseDialog();
            return;
        }
        #endregion

        #region  NPC或服务器端回答对话按钮
        // After the answer is sent and the panel closed, the countdown restarts; it then times
        // whichever dialog CloseDialog brought up from the queue.
        if (datas[0] == "item")
        {
            int index = 0;
            if (int.TryParse(datas[1], out index))
            {
                OnClickOptions(index);
            }
            CloseDialog();
            StartTalkTime();
        }
        #endregion
    }


    /// <summary>
    /// For TaskAccept and TaskReWard, data holds [task id, refer id, NPC template id], or [0,
    /// message string, NPC template id] for a task-less message. For Dialog, data must be a string
    /// array. Any other element types make the casts throw.
    /// </summary>
    public void ShowDialog(eDialogType type, object[] data)
    {
        if (mCurShowState)
        {

            mDialogQueue.Enqueue(new DialogQueueData() 
            {
                type = type,
                data = data
            });

            return;
        }

        // Sets mCurShowState, so any ShowDialog call from here on is queued until CloseDialog
        // runs.
        PlayAnim(true);

        mCurOpenType = type;
        if (mCurOpenType == eDialogType.TaskAccept ||
            mCurOpenType == eDialogType.TaskReWard)
        {
            // With data[0] equal to 0, mReferId is 0, so both update methods below call
            // CloseDialog instead of filling the view.
            if ((int)data[0] == 0) {
                mTaskId = 0;
                mReferId = 0;
                mMsg = (string)data[1];
            } else {
                mTaskId = (int)data[0];
                mReferId = (int)data[1];
            }
            npcTempId = (int)data[2];

             // 更新view上任務介紹和完成條件信息
            if (mCurOpenType == eDialogType.TaskAccept) {
                UpdateTaskAcceptInfo();
            } else {
                UpdateTaskRewardInfo();
            }
        }
        else if (mCurOpenType == eDialogType.Dialog)
        {
            UpdateDialogInfo(data);
        }

        ShowNpc();

        // Voice playback is limited to plain dialogs; reward views play their own task audio in
        // UpdateTaskRewardInfo.
        if (mCurOpenType == eDialogType.Dialog)
            PlayTalkerAudio(mOldNpcTemplateId);

        //加载一次性角标资源的Mesh对象
        LoadSignObj(mOldNpcTemplateId);
    }

    /// <summary>
    /// The same button serves both views; renaming it to taskAcceptBtn makes OnClickEvent treat a
    /// press as accepting the task.
    /// </summary>
    private void UpdateTaskAcceptInfo() {
        if (mReferId != 0) {
            SwitchObj(mTaskRewardObj);
            mContent.text = TaskManager.Instance.GetManSubDesc(mReferId);

            UILabel btnLabel = mTaskRewardBtn.transform.GetChild(0).GetComponent<UILabel>();
            btnLabel.text = "前 往";
   
            mTaskRewardBtn.name = "taskAcceptBtn";
            SetRewardDisplay();
        } else {
            CloseDialog();
        }
    }

    // -- 將界面發生位移
    void PlayAnim(bool show)
    {
        // The tween always starts from the current position, so reversing partway through
        // continues smoothly from there.
        mCurShowState = show;
        if (show)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            mBtnWidget.enabled = true;
            mTweenPosition.from = mTweenPosition.transform.localPosition;
            mTweenPosition.to = Vector3.zero;
        }
        else
        {
            // Hides the option list at once; TweenOver shows it again only after a show tween
            // ends.
            if (mCurOpenType == eDialogType.Dialog){
                mDialogObj.transform.parent.gameObject.SetActive(false);
            }

            mTweenPosition.from = mTweenPosition.transform.localPosition;
            mTweenPosition.to = Vector3.down*350;

            ClearMeshInfo(false, 0);
            if (mBtnWidget.enabled)
            {
                mBtnWidget.enabled = false;
            }
        }

        // Duration scales with distance at 0.5 s per 350 units; for example, sliding from y = -175
        // to 0 takes 0.25 s.
        mTweenPosition.duration = Mathf.Abs(mTweenPosition.to.y - mTweenPosition.from.y) / 350f * 0.5f;
        mTweenPosition.ResetToBeginning();
        mTweenPosition.enabled = true;
    }

    public void TweenOver()
    {
        if (mCurShowState)
        {
            if (mCurOpenType == eDialogType.Dialog)
            {
                mDialogObj.transform.parent.gameObject.SetActive(true);
                if (mDialogObj.activeSelf)
                {
                    mDialogGrid.Reposition();
                    mDialogView.ResetPosition();
                }
            }
        }
        else
        {
            // Runs only after a hide tween, which clears all task and type state before the object
            // is deactivated.
            ResetData();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 更新dialog内容
    /// </summary>
    /// <param name="data">string 数据段</param>
    private void UpdateDialogInfo(object[] data)
    {
        // args[0] is the NPC text and each later entry is an answer option, so four strings give
        // three options.
        string[] args = data as string[];
        if (data != null && args.Length > 0)
        {
            mOverDialogIndex = args.Length - 1;

            // With only the NPC text and no options, both sub-panels are hidden and everything
            // below, including setting mContent, is skipped.
            SwitchObj(mOverDialogIndex > 0 ? mDialogObj : null);
            if (mDialogObj.activeSelf)
            {
                int autoTaskId = AutoTask.GetAutoTaskInfo().taskID;
                nAutoSelectIndex = 0;
                int nTaskId = 0;
                int lastIndex = 0;
                // Existing rows under the grid are reused first and new ones are instantiated only
                // past that count; each row is named item_i so a click maps back to option i.
                int count = mDialogGrid.transform.childCount;

                for (int i = 0 ; i < args.Length; i++) {
                    if (i == 0)
                    {
                        mContent.text = args[i];
                    }
                    else
                    {
                        UIMainGeneralItem item = null;
                        if (lastIndex < count)
                        {
                            item = mDialogGrid.transform.GetChild(lastIndex++).GetComponent<UIMainGeneralItem>();
                            item.gameObject.SetActive(true);
                            item.name = string.Format("item_{0}", i);
                        }
                        else
                        {
                            item = Instantiate(mDialogItem.gameObject, mDialogGrid.transform, string.Format("item_{0}", i)).GetComponent<UIMainGeneralItem>();
                        }

                        string itemStr = args[i];

                        // A <tid=N> tag is removed from the visible text. If N is the current
                        // auto-task and is not a main task, that option is chosen for automatic
                        // clicking after mCountDown seconds; when several options match, the last
                        // one wins.
                        Match taskMatch = rTaskId.Match(args[i]);
                        if (taskMatch.Success == true)
                        {
                            Match index = rInteger.Match(taskMatch.Value);
                            nTaskId = Convert.ToInt32(index.Value);
                            if (TaskManager.Instance.GetTaskType(nTaskId) != TaskManager.TASK_TYPE.emMain && autoTaskId == nTaskId)
                            {
                                nAutoSelectIndex = i;
                                nextAutoClickTime = Time.time + mCountDown;
                            }
                            itemStr = itemStr.Replace(taskMatch.Value, "");
                        }
                        item.mDes.text = itemStr;
                    }
                }

                // Hides rows left over from a previous, longer option list.
                while(lastIndex < count)
                {
                    mDialogGrid.transform.GetChild(lastIndex++).gameObject.SetActive(false);
                }
                // If option rows from an earlier dialog are still there, a running auto-task is
                // stopped, unless one of the options is the auto-task's, which is then picked.
                if (count > 0 && nAutoSelectIndex == 0)
                {
                    AutoTask.StopTask(false);
                }

                // The visible list is capped at mDisplayNum rows, with scrolling for the rest. For
                // example, with 6 options, mDisplayNum 4 and cellHeight 50, the background is
                // 4*50+40 = 240, the grid y is 3*50+66 = 216, and the clip height is
                // 3*50+56+2*softness.
                mDialogBg.height = Mathf.Abs((mOverDialogIndex > mDisplayNum ? mDisplayNum : mOverDialogIndex) * (int)mDialogGrid.cellHeight) + 40;
                Vector3 vec = mDialogGrid.transform.localPosition;
                vec.y = Mathf.Abs(((mOverDialogIndex > mDisplayNum ? mDisplayNum : mOverDialogIndex) - 1) * (int)mDialogGrid.cellHeight) + 66;
                mDialogGrid.transform.localPosition = vec;
                UIPanel panel = mDialogView.GetComponent<UIPanel>();
                int nDisplayNum = (mOverDialogIndex > mDisplayNum ? mDisplayNum : mOverDialogIndex);
                int clipHeight = (nDisplayNum - 1) * (int)mDialogGrid.cellHeight + 56 + (int)panel.clipSoftness.y * 2;

                panel.baseClipRegion = new Vector4(0, 35 + clipHeight / 2, 330, clipHeight);
                // When the list parent is still hidden during the show tween, TweenOver does this
                // layout instead.
                if (mDialogObj.transform.parent.gameObject.activeSelf)
                {
                    mDialogGrid.Reposition();
                    mDialogView.ResetPosition();
                }
            }
        }
        else
        {
            SwitchObj(null);
        }
    }

    private int nAutoSelectIndex = 0;
    float nextAutoClickTime = 0.0f;
    /// <summary>
    /// While AutoTask runs, it acts at most once every 2 seconds, or later when nextAutoClickTime
    /// was pushed forward by mCountDown. In a Dialog, it clicks the chosen option once and clears
    /// the choice first; in a reward view, it claims the reward. An accept view is left alone.
    /// </summary>
    void FixedUpdate()
    {
        if (AutoTask.autoTask)
        {
            if (Time.time < nextAutoClickTime)
            {
                return;
            }

            nextAutoClickTime = Time.time + 2;

            if (mCurOpenType == eDialogType.Dialog)
            {
                if (nAutoSelectIndex > 0)
                {
                    int selectIndex = nAutoSelectIndex;
                    nAutoSelectIndex = 0;
                    OnClickOptions(selectIndex);
                    CloseDialog();
                }
            }
            else if (mCurOpenType == eDialogType.TaskReWard)
            {
                OnAcceptReward();
                CloseDialog();
            }
        }
    }

    /// <summary>
    /// 缓存的Npc配音如果存在，开始播放npc对话配音
    /// </summary>
    /// <param name="npcTempId"></param>
    private void PlayTalkerAudio(int npcTempId)
    {
        // Nothing plays when the template is missing or has no talk audio name; the bundle path is
        // TalkABName followed by "/" and that name.
        var npcTemplate = NpcSetting.LoadNpcTemplateData(npcTempId);
        if (npcTemplate != null && !string.IsNullOrEmpty(npcTemplate.talkAudioResName)) 
        {  
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayDialogAudio(TalkABName + "/" + npcTemplate.talkAudioResName, npcTemplate.talkAudioResName, SoundEffectMgr.eDialogAduioType.NpcDialog);
        }
    }

    /// <summary>
    /// 选择回答 index为下标 
    /// </summary>
    /// <param name="index"></param>
    private void OnClickOptions(int index)
    {
        // The option position from the dialog data is 1-based and the server answer is 0-based, so
        // "item_1" sends 0.
        Debug.Log("OnClickOptions : " + (index - 1));
        Player.me.AnswerQuestion(index - 1);
    }

    //**获取NPC的任务信息**,NPC信息在reward中
    void UpdateTaskRewardInfo()
    {
        // Delays the automatic claim in FixedUpdate by mCountDown seconds.
        if (AutoTask.autoTask)
        {
            nextAutoClickTime = Time.time + mCountDown;
        }

        if (mReferId != 0)
        {
            SwitchObj(mTaskRewardObj);
            // The award text is parsed as plot data to get the spoken line and an optional audio
            // clip; when it is empty, mContent keeps its previous text.
            string content = TaskManager.Instance.GetManSubAwardDesc(mReferId);
            if (!string.IsNullOrEmpty(content))
            {
                TaskPlotData tpData = new TaskPlotData();
                TaskPlotManager.Instance.ParsePlotNative(content, tpData);
                TaskPlotAudio tpAudioInfo = TaskPlotManager.Instance.GetPlotAudio(tpData.audioId);
                
                //需要播放完成任务语音
                if (tpAudioInfo != null)
                    ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayDialogAudio(tpAudioInfo.mAssetBundle, tpAudioInfo.mClipName, SoundEffectMgr.eDialogAduioType.Task);
                mContent.text = tpData.sTalkContent;
            }

            UILabel btnLabel = mTaskRewardBtn.transform.GetChild(0).GetComponent<UILabel>();
            btnLabel.text = "領 取";

            // The renamed button routes a press to OnAcceptReward through OnClickEvent.
            mTaskRewardBtn.name = "taskRewardBtn";
            SetRewardDisplay();
        }
        else
        {
            CloseDialog();
        }
    }

    private void SetRewardDisplay()
    {
        List<TaskAward> list = TaskManager.Instance.GetTaskFixAward(mReferId);
        TaskAwardItemHelper.AttachAwardItem(this, mTaskRewardGrid, null, list, mTaskRewardNonItem);
        mTaskRewardScrollView.ResetPosition();
    }

    void OnAccept()
    {
        // The third argument is 1 here and 0 in OnIgnore; it tells the accept and ignore requests
        // apart.
        TaskManager.SendAccpet(mTaskId, mReferId, 1);
    }

    void OnIgnore()
    {
        TaskManager.SendAccpet(mTaskId, mReferId, 0);
    }

    void OnAcceptReward()
    {
        // 0 领取任务奖励
        if (mTaskId != 0)
        {
            // Claiming sends 0 and ignoring sends -1; a task-less reward claims through
            // SendGeneralAward, and ignoring one sends nothing.
            TaskManager.SendAward(mTaskId, mReferId, 0);
        }
        else
        {
            TaskManager.SendGeneralAward(0);
        }
    }

    void OnIgnoreReward()
    {
        if (mTaskId != 0)
        {
            TaskManager.SendAward(mTaskId, mReferId, -1);
        }
    }

    /// <summary>
    /// 当界面显示为obj时显示。当界面隐藏时obj为null。
    /// </summary>
    /// <param name="obj"></param>
    void SwitchObj(GameObject obj)
    {
        // At most one of the two sub-panels stays active; null or any other object hides both.
        mDialogObj.SetActive(obj == mDialogObj);
        mTaskRewardObj.SetActive(obj == mTaskRewardObj);
    }

    /// <summary>
    /// 关闭任务对话界面
    /// </summary>
    void CloseDialog()
    {
        // The order matters: the countdown is stopped and the slide-out started before the next
        // queued dialog is shown, so ShowDialog finds mCurShowState false and slides the panel
        // back in instead of queueing again.
        Singleton<TimeListener>.Instance.RemoveListener(UIDialogTime);
        PlayAnim(false);

        // -- 队列是否有下一个
        if (mDialogQueue.Count > 0)
        {
            // -- 重置数据
            ResetData();
            // -- 取出对列首个数据
            DialogQueueData nextDialog = mDialogQueue.Dequeue();
            // -- 显示下一个对话框
            ShowDialog(nextDialog.type, nextDialog.data);
        }

        if (Player.me != null)
        {
            if (Player.me.lastDialogNpc != null)
            {
                // -- Npc整个方向的反向一定角度
                Player.me.lastDialogNpc.FaceBack();
                // Clearing the reference means a later close does not turn the same NPC again.
                Player.me.lastDialogNpc = null;
            }

        }
    }

    void ResetData()
    {
        mDialogObj.transform.parent.gameObject.SetActive(false);
        // Resets the ids to -1 and the type to non, so FixedUpdate and the click handlers have no
        // task to act on.
        mTaskId = -1;
        mReferId = -1;
        mMsg = string.Empty;
        npcTempId = 0;
        mCurOpenType = eDialogType.non;

        SwitchObj(null);

        _mTalkerAudioPlayed = false;
    }

	#region 处理对话时间
	/// <summary>
	/// Removes any running countdown first, so repeated calls never stack countdowns.
	/// </summary>
	public void StartTalkTime(){
		Singleton<TimeListener>.Instance.RemoveListener (UIDialogTime);
		
		if (mCountDown > 0) {
			ShowDialgoTime (mCountDown);
		}
	}
	
	private void ShowDialgoTime (float nTime)
	{
		Singleton<TimeListener>.Instance.AddTimeListener(
			UIDialogTime,
			OnTalkTimeEnd,
			nTime,
			OnUpdateTalkTime);
	}
	
	void OnTalkTimeEnd(){
		CloseDialog ();
	}
	
	
	void OnUpdateTalkTime(float f)
	{
		// The cast truncates, so a value of 4.7 is shown as 4.
		DialogLable.text = string.Format(StringsMgr.GetString("C_STR_UIDialogTime"), (int)f);
	}
	#endregion
}

/// <summary>
/// Stores one deferred ShowDialog call with its arguments.
/// </summary>
class DialogQueueData
{
    public eDialogType type;
    public object[] data;
}
