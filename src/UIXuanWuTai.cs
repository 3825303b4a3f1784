/*
 * Panel for the XuanWuTai activity, driven entirely by the XuanWuTaiMgr singleton. OpenWindow
 * picks a layout from CurXWTState: the pre-fight lineup, a round win, a round loss or the final
 * settlement with rewards. For states other than End, the Start coroutine waits about five seconds
 * and then closes the panel. The exception is when the state is still Start: it then hides the
 * backgrounds and counts down to the manager's StartCountDown before closing. The manager sets the
 * state before opening this window, so OpenWindow always sees the current state.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 玄武台结算面板
/// </summary>
public class UIXuanWuTai : UIBase
{
	public GameObject mSettlementObj;
	/// <summary>
	/// 结算的队员
	/// </summary>
	public UIGrid mSettlementMemberGrid;
	/// <summary>
	/// 结算的队员的Item
	/// </summary>
	public UIXuanWuTaiSettlementItem mSettlementItem;
	public UILabel mDescribLable;
	/// <summary>
	/// 结算的奖励
	/// </summary>
	public UIGrid mSettlementRewardGrid;

	/// <summary>
	/// 展示
	/// </summary>
	public GameObject mExhibitObj;
	public GameObject mMemberObj;
	public GameObject mSuccObj;
	public GameObject mFailureObj;
	public GameObject mPKObj;
	/// <summary>
	/// PK that the member
	/// </summary>
	public UIXuanWuTaiPlayerItem[] mExhibitItem;
	public GameObject[] mBgs;
	/// <summary>
	/// Count down as the battle time
	/// </summary>
	public UILabel mCountDownLabel;
	/// <summary>
	/// Tips lable
	/// </summary>
	public UILabel mCommonTipsLabel;

	public override void OpenWindow(UIFont font, UIInfo info)
	{
		// 临时处理一下,使用本地化字体取消掉.
		mCountDownLabel.mUseSelfFont = true;

		base.OpenWindow(font, info);
		switch (Singleton<XuanWuTaiMgr>.Instance.CurXWTState)
		{
			case XuanWuTaiMgr.eXWTState.Start:
				ActStart();
				break;
			case XuanWuTaiMgr.eXWTState.Succ:
				ActSucc();
				break;
			case XuanWuTaiMgr.eXWTState.Failure:
				ActFailure();
				break;
			case XuanWuTaiMgr.eXWTState.End:
				ActEnd();
				break;
		}
	}
	private IEnumerator Start()
	{
		if (Singleton<XuanWuTaiMgr>.Instance.CurXWTState != XuanWuTaiMgr.eXWTState.End)
		{
			// Sums game-time deltas, so the wait is about five seconds of scaled time.
			for (float startTime = 0f; startTime < 5; startTime += Time.deltaTime)
			{
				yield return null;
			}

			// The state can change during the wait, for example when a round result arrives, and
			// then the panel just closes.
			if (Singleton<XuanWuTaiMgr>.Instance.CurXWTState != XuanWuTaiMgr.eXWTState.Start)
			{
				Close();
			}
			else
			{
				foreach (GameObject obj in mBgs)
				{
					obj.SetActive(false);
				}
				mCountDownLabel.gameObject.SetActive(true);
				float EndTime = Singleton<XuanWuTaiMgr>.Instance.StartCountDown;
				// Starting at -1 guarantees that the first pass writes the label.
				int Temp = -1;

				while (EndTime > Time.realtimeSinceStartup)
				{
					// The cast truncates, so 3.4 seconds left shows 3. The last second before the
					// deadline yields 0, which switches to a larger red glyph in another bitmap
					// font.
					int shengyu = (int)(EndTime - Time.realtimeSinceStartup);
					if (Temp != shengyu)
					{
						Temp = shengyu;

						if (Temp > 0)
						{
							// The digit font is loaded only when none is set, so later seconds
							// reuse it.
							if (mCountDownLabel.bitmapFont == null)
							{
								mCountDownLabel.bitmapFont = Resources.Load<UIFont>("Font/font_1");
								mCountDownLabel.fontSize = 30;
							}
							mCountDownLabel.text = Temp.ToString();
						}
						else if (Temp == 0)
						{
							mCountDownLabel.bitmapFont = Resources.Load<UIFont>("Font/font_x_0/font_x_0");
							mCountDownLabel.fontSize = 50;
							mCountDownLabel.color = Color.red;
							mCountDownLabel.text = "B";
						}

						// Restarts the fade tween each time the shown second changes.
						TweenAlpha tA = mCountDownLabel.GetComponent<TweenAlpha>();
						if (tA)
						{
							tA.ResetToBeginning();
							tA.enabled = true;
						}
					}

					yield return null;
				}

				// Holds the final glyph briefly before the panel closes.
				yield return new WaitForSeconds(.75f);
				Close();
			}
		}
	}

	private void ActStart()
	{
		mExhibitObj.SetActive(true);
		mMemberObj.transform.localPosition = Vector3.up * 45f;
		mPKObj.SetActive(true);
		DisplayPKMember();
		mCommonTipsLabel.transform.parent.gameObject.SetActive(true);
		mCommonTipsLabel.text = string.Format("目前是第{0}層，准備開戰！", Singleton<XuanWuTaiMgr>.Instance.CurFloor);

		UIPlayTween pWhyInvisible = mExhibitObj.GetComponent<UIPlayTween>();
		if (pWhyInvisible)
		{
			pWhyInvisible.tweenGroup = 0;
			pWhyInvisible.Play(true);    
		}
	}
	private void ActSucc()
	{
		mExhibitObj.SetActive(true);
		mSuccObj.SetActive(true);
		DisplayPKMember();
	}
	private void ActFailure()
	{
		mExhibitObj.SetActive(true);
		mFailureObj.SetActive(true);
		DisplayPKMember();
	}
	private void ActEnd()
	{
		mSettlementObj.SetActive(true);
		DisplayBattleInfo();

		System.Collections.Generic.List<CommonMaterialData> list = Singleton<XuanWuTaiMgr>.Instance.RewardData;
		for (int i = 0; i < list.Count; ++i)
		{
			// Creates one prop item per reward under the reward grid. Reposition then lays them
			// out.
			UIPropItem item = UIPropItemMgr.Instance.GetPropItem(this, mSettlementRewardGrid.transform, Vector3.zero, "", "NGUI", false);
			item.Init(list[i], 0u, 0, true);
		}
		mSettlementRewardGrid.Reposition();

		mDescribLable.text = string.Format("[9b5c25]獎勵：\n達到[ac0909]{0}[-]層\n請在[ac0909]郵件[-]查看活動獎勵[-]", Singleton<XuanWuTaiMgr>.Instance.CurFloor);
	}

	private void DisplayPKMember()
	{
		System.Collections.Generic.List<XuanWuTaiMgr.XWTPlayerData> IData = Singleton<XuanWuTaiMgr>.Instance.PlayerData;
		bool start = Singleton<XuanWuTaiMgr>.Instance.CurXWTState == XuanWuTaiMgr.eXWTState.Start;
		// Slots past the end of the player list get null, which shows their empty placeholder.
		// Null entries padded in by the manager do the same. The start flag selects which stats
		// each slot shows.
		for (int i = 0; i < mExhibitItem.Length; i++)
		{
			if (i >= IData.Count)
			{
				mExhibitItem[i].SetItem(null, start);
			}
			else
			{
				mExhibitItem[i].SetItem(IData[i], start);
			}
		}
	}

	private void DisplayBattleInfo()
	{
		// InitItem is given the player count and calls OnCallBack with each index, so items map
		// one-to-one onto PlayerData.
		UIHelper.InitItem(mSettlementMemberGrid.transform, mSettlementItem, Singleton<XuanWuTaiMgr>.Instance.PlayerData.Count, OnCallBack);
		mSettlementMemberGrid.Reposition();
	}

	private void OnCallBack(UIXuanWuTaiSettlementItem item, int index)
	{
		item.SetItem(Singleton<XuanWuTaiMgr>.Instance.PlayerData[index]);
	}
}
