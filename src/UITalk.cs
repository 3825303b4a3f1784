/*
 * Plays the queued plot lines of a task dialog one at a time with a typewriter effect, advancing
 * on a tap, or on a timer while auto-task runs. When the queue is empty, the close tween plays.
 * TweenOver then closes the UI and ends the dialog and the player's talk, but only once the panel
 * sits below y -300. An optional countdown also ends the dialog when it runs out.
 */
using UnityEngine;
using Engine;

#region ui base

public class UITalk : UITalkBase
{
	const string TalkTime = "C_STR_TIMEDESC_TWO";

	public UILabel label_Content;
	public GameObject click_Panel;
	public GameObject tween_Target;
	public UIPlayTween tweener;
	public UIWidget btnWidget;
	public float mCountDown = 0;
    public UILabel mTalkLab;
	
	EventDelegate mFinishEvent;
	public static UITalk Instance { get { return mInstance; } }
	static UITalk mInstance;

	/// <summary>
	/// Time.time at or after which auto-task may advance again.
	/// </summary>
	float nextAutoClickTime;

	#region

	void Awake()
	{
		mInstance = this;
		mFinishEvent = new EventDelegate(this, "CloseDialogWnd");
		IsPlayBg = false;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		mInstance = null;
		Singleton<TimeListener>.Instance.RemoveListener(TalkTime);
		
	}
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		RegEvent();
	}
	public override void CloseWindow()
	{
		base.CloseWindow();
		this.ClearMeshInfo(false, 0);
		UnRegEvent();
		this.onReNewMusicVolume();
	}
	bool IsPlayBg;
	void onReNewMusicVolume()
	{
		if (ResourceManager<AudioClip, SoundEffectMgr>.GetInstance() != null && IsPlayBg)
			ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().CutDownAudioAndMusic(false, SoundEffectMgr.eDialogAduioType.Task, 0.2f);
	}

	protected override void CloseUI()
	{
		Close();
	}
	#endregion

	void Start()
	{
		UIEventListener.Get(tween_Target).onClick += OnClickNextContent;
		//隐藏主界面菜单
		if (UIManager.Instance.mUIMain != null)
			UIManager.Instance.mUIMain.DialogHide(true);
		// Shows the first queued line. If the queue is already empty, this starts the close
		// animation at once, and the open animation is not played over it.
		NextContent();

		//第一个参数表示打开还是关闭
		if (mCanClick)
			PlayAnim(true);
	}

	protected override void OnDisable()
	{
		UIEventListener.Get(tween_Target).onClick -= OnClickNextContent;
		StopAllCoroutines();
		//显示主界面菜单
		if (UIManager.Instance.mUIMain != null)
			UIManager.Instance.mUIMain.DialogHide(false);
		if (UIDialog.Instance && !UIDialog.Instance.gameObject.activeSelf)
			base.OnDisable();
	}

	void FixedUpdate()
	{
		if (AutoTask.autoTask)
		{
			if (Time.time < nextAutoClickTime) return;
			// The next try is scheduled before the check, so an unfinished line is checked again
			// after another mCountDown seconds; with mCountDown 0 the check runs every fixed step.
			nextAutoClickTime = Time.time + this.mCountDown;

			TypeWriterEffectEx talker = this.label_Content.GetComponent<TypeWriterEffectEx>();
			if (!talker) //如果上一句对白，已经打完了，才点击下一句对白
				OnClickNextContent(null);
		}
	}

	/// <summary>
	/// A tap first finishes the line being typed; only a tap when no TypeWriterEffectEx is attached
	/// moves on to the next line.
	/// </summary>
	public void OnClickNextContent(GameObject target)
	{
		TypeWriterEffectEx talker = this.label_Content.GetComponent<TypeWriterEffectEx>();
		if (talker != null)
		{
			talker.FinishTypewriter();
		}
		else
		{
			NextContent();
		}
	}

	/// <summary>
	/// A fresh TypeWriterEffectEx is added for each line, and each line leaves the queue once it is
	/// shown. The countdown restarts after every call, even when the dialog is closing.
	/// </summary>
	void NextContent()
	{
		label_Content.text = string.Empty;
		label_Content.gameObject.AddComponent<TypeWriterEffectEx>();
		if (TaskPlotManager.Instance.mCurPlotdatas.Count == 0)
		{
			CloseDialogWnd();
		}
		else
		{
			ShowDialogContent(TaskPlotManager.Instance.mCurPlotdatas[0]);
			TaskPlotManager.Instance.RemoveOneElement();
		}
		StartTalkTime();
	}
	
    void ShowDialogContent( TaskPlotData data )
    {
        // <playername> is replaced with the player's name inside a green color tag.
        label_Content.GetComponent<TypeWriterEffectEx>().text = data.sTalkContent.Replace("<playername>", string.Format("[00ff00]{0}[-]", Player.me.GetNpc().name));
        ShowNpcIcon(true, data.npcTemplateId);
        LoadSignObj(data.npcTemplateId);
		if(data.audioId > 0)//表示是npc自己说话
			this.PlayNpcPlotAudio(data.audioId);
    }
	void PlayNpcPlotAudio(int audioId)
	{
		if (audioId <= 0) return;

		TaskPlotAudio a = TaskPlotManager.Instance.GetPlotAudio(audioId);
		if (a == null)
		{
			IsPlayBg = false;
			Debug.Log("not found plot audio "+audioId);
			return;
		}
		// IsPlayBg records that dialog audio played, so the call in onReNewMusicVolume on close
		// happens only in that case.
		IsPlayBg = true;
		ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayDialogAudio(a.mAssetBundle, a.mClipName, SoundEffectMgr.eDialogAduioType.Task);
	}

    /// <summary>
    /// Tween group 0 opens the dialog and group 1 closes it. Closing also clears the mesh and
    /// disables the button widget.
    /// </summary>
    void PlayAnim(bool show)
	{
		if (show)
		{
			tweener.tweenGroup = 0;
		}
		else
		{
            tweener.tweenGroup = 1;
			ClearMeshInfo(false, 0);
			if (btnWidget.enabled) btnWidget.enabled = false;
		}
		tweener.resetOnPlay = true;
		tweener.Play(true);
	}

	public void TweenOver()
	{
		if (tweener.transform.localPosition.y < -300f)
		{
			ResetData();
		}
	}

	bool mCanClick = true;

	/// <summary>
	/// mCanClick keeps the close tween from starting twice, and ResetData sets it back.
	/// </summary>
	public void CloseDialogWnd()
	{
		if (mCanClick)
		{
			PlayAnim(false);
			mCanClick = false;
		}
	}

	void ResetData()
	{
		UIManager.Instance.CloseUI("UITalk", true);
		TaskPlotManager.Instance.EndDialog();
		Player.me.EndTalk();
		ShowNpcIcon(false, 0);
		mCanClick = true;

        Singleton<TimeListener>.Instance.RemoveListener(TalkTime);
	}

    public void StartTalkTime()
    {
        // Any running countdown is cancelled first. With mCountDown at 0 or below, no new
        // countdown starts and the dialog waits for input.
        Singleton<TimeListener>.Instance.RemoveListener(TalkTime);
        if (mCountDown > 0)
        {
            ShowTalkTime(mCountDown);
        }
    }

    void ShowTalkTime(float nTime)
    {
        Singleton<TimeListener>.Instance.AddTimeListener(TalkTime, OnTalkTimeEnd, nTime, OnUpdateTalkTime);
    }

    void OnTalkTimeEnd()
    {
        ResetData();
    }

    void OnUpdateTalkTime(float f)
    {
        mTalkLab.text = string.Format(StringsMgr.GetString("C_STR_TalkTime"), (int)f);
    }
}

#endregion
