/*
 * Shows the manager's CurNoticeInfo as a title with left and right texts. While enabled, it
 * refreshes on each "Key_XuanWuTaiNoticeUpdate" broadcast. If a timer is set, FixedUpdate ticks it
 * on one side.
 */
using UnityEngine;

/// <summary>
/// 玄武通知
/// </summary>
public class UIXuanWuTaiNotice : MonoBehaviour
{
	public UILabel mTitleLabel;
	public UILabel mLeftLabel;
	public UILabel mRightLabel;

	private XuanWuTaiMgr.XWTNoticeData mNoticeData;

	void OnEnable()
	{
		Messenger.AddListener("Key_XuanWuTaiNoticeUpdate", Refresh);
		Refresh();
	}
	void OnDisable()
	{
		Messenger.RemoveListener("Key_XuanWuTaiNoticeUpdate", Refresh);
	}

	private void Refresh()
	{
		mNoticeData = Singleton<XuanWuTaiMgr>.Instance.CurNoticeInfo;
		if (mNoticeData != null)
		{
			mTitleLabel.text = mNoticeData.Title;
			// A negative TimeLeft means no timer, so both sides show static text. Otherwise
			// TimeLeft is an absolute realtime deadline, the side without the timer gets plain
			// text, and SetTime fills the other side.
			if (mNoticeData.TimeLeft < 0f)
			{
				mLeftLabel.text = mNoticeData.LeftDes;
				mRightLabel.text = mNoticeData.RightDes;
			}
			else
			{
				if (mNoticeData.TimeRight)
				{
					mLeftLabel.text = mNoticeData.LeftDes;
				}
				else
				{
					mRightLabel.text = mNoticeData.RightDes;
				}
				SetTime();
			}
		}
	}

	private void SetTime()
	{
		// Rounds up the remaining seconds, so 3725 becomes 01:02:05. Reaching zero stores TimeLeft
		// as 0, which stops FixedUpdate from ticking.
		int sec = Mathf.CeilToInt(mNoticeData.TimeLeft - Time.realtimeSinceStartup);
		if (sec <= 0)
		{
			mNoticeData.TimeLeft = 0f;
			sec = 0;
		}
		if (mNoticeData.TimeRight)
		{
			mRightLabel.text = string.Format("{0}\n{1:00}:{2:00}:{3:00}", mNoticeData.RightDes, sec / 3600, sec % 3600 / 60, sec % 60);
		}
		else
		{
			mLeftLabel.text = string.Format("{0}\n{1:00}:{2:00}:{3:00}", mNoticeData.LeftDes, sec / 3600, sec % 3600 / 60, sec % 60);;
		}
	}

	void FixedUpdate()
	{
		if (mNoticeData != null && mNoticeData.TimeLeft > 0f)
		{
			SetTime();
		}
	}
}
