/*
 * Shows a task accept dialog for an NPC and sends the player's answer. OpenWindow reads the task
 * and refer ids from the window data, hides the main UI dialog and increments
 * Player.me.communication; CloseWindow undoes both, so the two must stay paired. The accept and
 * ignore buttons each send the ids with a 1 or 0 flag and then close the window.
 */
using System;

using UnityEngine;

public class UITaskAccpetData : UITalkBaseData
{
	public  object[]	arrParams = null;
}

/// <summary>
/// 任务接受对话框
/// </summary>
[Obsolete]
public class UITaskAccept : UITalkBase 
{

	[SerializeField]
	public UILabel mTaskTitleLabel;

	[SerializeField]
	public UILabel mTaskDescLabel;

	protected int mTaskId = 0;
	protected int mReferId = 0;
	protected string mMsg;

	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		UITaskAccpetData data = info.mUIData as UITaskAccpetData;

		// arrParams[0] must be a boxed int. A value of 0 means a single line whose text is in
		// arrParams[1]; otherwise arrParams[0] and arrParams[1] are the task and refer ids.
		if( (int)data.arrParams[0] == 0 )//单句对话
		{
			mTaskId = 0;
			mReferId = 0;
			mMsg = (string)data.arrParams[1];
		}
		else
		{
			mTaskId = (int)data.arrParams[0];
			mReferId = (int)data.arrParams[1];
			
		}
		// 根据传进来的npcTempId加载头像，并计算位置
		npcTempId = data.npcTempId;

		if (UIManager.Instance.mUIMain != null)
		{
			UIManager.Instance.mUIMain.DialogHide(true);
		}

		UpdateInfo();
		ShowNpc();
		LoadSignObj(mOldNpcTemplateId);
		Player.me.communication++;	
	}

	public override void CloseWindow()
	{
		if (UIManager.Instance.mUIMain != null)
		{
			UIManager.Instance.mUIMain.DialogHide(false);
		}

		base.CloseWindow();

		Player.me.communication--;
	}

	public override void OnClickEvent(GameObject objChild)
	{
		switch(objChild.name)
		{
			case "btnAccept":
				OnAccept();
				break;
			case "btnIgnore":
				OnIgnore();
				break;
			default : break;
		}
	}

	private void UpdateInfo()
	{
		// With a refer id of 0, as in single-line mode, the labels keep their previous text.
		if (mReferId != 0)
		{
			string manName = TaskManager.Instance.GetManSubName(mReferId);
			string manDesc = TaskManager.Instance.GetManSubDesc(mReferId);
			mTaskTitleLabel.text = manName;
			mTaskDescLabel.text = manDesc;
		}
	}

	private void OnAccept()
	{
		TaskManager.SendAccpet(mTaskId, mReferId, 1);
		UIManager.Instance.CloseUI("UITaskAccept");
	}

	private void OnIgnore()
	{
		TaskManager.SendAccpet(mTaskId, mReferId, 0);//对拒绝进行发包，告知服务器已经被拒绝，确保任务状态从等待变成未接受
		UIManager.Instance.CloseUI("UITaskAccept");
	}
}
