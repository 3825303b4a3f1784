/*
 * Holds client-side state for the XuanWuTai activity, filled from Lua tables by the S2C methods.
 * S2CStart and S2CRoundEnd rebuild the lineup, and S2CActEnd rebuilds players and rewards. Each
 * then goes through NoticeInfo, which sets CurXWTState before opening the "UIXuanWuTai" window
 * that reads these lists back. S2CNoticeData replaces CurNoticeInfo and S2CNoticeOneInfo patches
 * it; both broadcast "Key_XuanWuTaiNoticeUpdate" for the notice widget. The lists are exposed
 * directly, so readers see every rebuild.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// 管理玄武
/// </summary>
public class XuanWuTaiMgr : Singleton<XuanWuTaiMgr>
{
	/// <summary>
	/// Start is the pre-fight lineup, Succ and Failure are a round result for the local team, and
	/// End is the final settlement.
	/// </summary>
	public enum eXWTState
	{
		Start,
		Succ,
		Failure,
		End,
	}
	private List<XWTPlayerData> mPlayerData = new List<XWTPlayerData>();
	private List<CommonMaterialData> mRewardData = new List<CommonMaterialData>();

	/// <summary>
	/// 活动大状态
	/// </summary>
	public eXWTState CurXWTState { get; private set; }
	/// <summary>
	/// 当前局数
	/// </summary>
	public int CurRound { get; private set; }
	/// <summary>
	/// 当前层数
	/// </summary>
	public int CurFloor { get; private set; }
	/// <summary>
	/// 开始倒计时
	/// </summary>
	public float StartCountDown { get; private set; }
	/// <summary>
	/// 玩家数据
	/// </summary>
	public List<XWTPlayerData> PlayerData { get { return mPlayerData; } }
	/// <summary>
	/// 奖励数据
	/// </summary>
	public List<CommonMaterialData> RewardData { get { return mRewardData; } }
	/// <summary>
	/// 小助手后勤
	/// </summary>
	public XWTNoticeData CurNoticeInfo { get; private set; }


	/// <summary>
	/// 玩家数据
	/// </summary>
	public class XWTPlayerData
	{
		public int Faction;
		public int Level;
		public int ABTitle;
		public string PlayerName;
		/// <summary>
		/// S2CStart fills only Param1. Round end and activity end fill both Param1 and Param2.
		/// </summary>
		public int Param1;
		public int Param2;
	}
	/// <summary>
	/// 通知数据
	/// </summary>
	public class XWTNoticeData
	{
		/// <summary>
		/// 倒计时是否右边的
		/// </summary>
		public bool TimeRight;
		/// <summary>
		/// 倒计时 <0 表示无
		/// </summary>
		public float TimeLeft;
		/// <summary>
		/// 积分记录
		/// </summary>
		public string Title = string.Empty;
		/// <summary>
		/// 我方
		/// </summary>
		public string LeftDes = string.Empty;
		/// <summary>
		/// 对方
		/// </summary>
		public string RightDes = string.Empty;
	}

	/// <summary>
	/// 开始的时候
	/// </summary>
	public void S2CStart(LuaTable table, int countDown, int floor)
	{
		SetData(table, 1);
		// Converts the relative countdown into a realtime deadline. For example, 10 seconds at
		// realtime 100 gives 110.
		StartCountDown = Time.realtimeSinceStartup + countDown;
		CurFloor = floor;
		NoticeInfo(eXWTState.Start);
	}
	/// <summary>
	/// 玩家数据
	/// </summary>
	public void S2CRoundEnd(LuaTable table, int winId, int lostId)
	{
		SetData(table, 2);
		// Outside a team, the data is still replaced but the state stays as it was and no window
		// opens. Succ means the winner ID equals the local TeamID.
		if (TeamMgr.Instance.IsInTheTeam())
		{
			NoticeInfo(winId == TeamMgr.Instance.TeamID ? eXWTState.Succ : eXWTState.Failure);
		}
	}
	/// <summary>
	/// 活动结束
	/// </summary>
	public void S2CActEnd(int round, LuaTable reward, LuaTable playerList)
	{
		//活动结束~~
		CurFloor = round;

		//玩家数据
		mPlayerData.Clear();
		// playerList is a flat list of player tables with two params each, added without padding.
		foreach (System.Collections.DictionaryEntry entry in playerList)
		{
			LuaTable tb = entry.Value as LuaTable;
			XWTPlayerData pData = ParsePlayerData(tb, 2);
			mPlayerData.Add(pData);
		}

		//奖励
		mRewardData.Clear();

		foreach (System.Collections.DictionaryEntry entry in reward)
		{
			LuaTable tb = entry.Value as LuaTable;
			int index = 1;
			CommonMaterialData sinData = new CommonMaterialData();
			sinData.materialType = eRewardType.REWARD_Type_Item;
			// Each reward table holds count, genre, detail type, particular and level, 1-based.
			// Every reward is typed as an item.
			sinData.materialNum = Convert.ToInt32(tb[index++]);
			sinData.itemIndex.nGenre = Convert.ToInt32(tb[index++]);
			sinData.itemIndex.nDetailType = Convert.ToInt32(tb[index++]);
			sinData.itemIndex.nParticular = Convert.ToInt32(tb[index++]);
			sinData.itemIndex.nLevel = Convert.ToInt32(tb[index++]);
			mRewardData.Add(sinData);
		}

		//打开..
		NoticeInfo(eXWTState.End);
	}
	/// <summary>
	/// 解析玩家数据
	/// </summary>
	private void SetData(LuaTable table, int paramcount = 1)
	{
		mPlayerData.Clear();
		// The table is a list of teams, each a list of members. A team with fewer than three
		// members is padded with nulls, so a team of two adds one null. Teams of three or fewer
		// then take three consecutive slots each.
		foreach (System.Collections.DictionaryEntry entry in table)
		{
			int index = 0;
			LuaTable tb = entry.Value as LuaTable;

			foreach (System.Collections.DictionaryEntry entry2 in tb)
			{
				LuaTable member = entry2.Value as LuaTable;
				XWTPlayerData data = ParsePlayerData(member, paramcount);
				index++;
				mPlayerData.Add(data);
			}

			//不够3个人补充
			while (index++ < 3)
			{
				mPlayerData.Add(null);
			}
		}
	}

	private XWTPlayerData ParsePlayerData(LuaTable member, int paramcount = 1)
	{
		XWTPlayerData data = new XWTPlayerData();
		int index = 1;
		// Member layout, 1-based: name, level, faction, ability title, then paramcount extra
		// integers. Paramcount 1 reads five fields and 2 reads six.
		data.PlayerName = (string)member[index++];
		data.Level = Convert.ToInt32(member[index++]);
		data.Faction = Convert.ToInt32(member[index++]);
		data.ABTitle = Convert.ToInt32(member[index++]);
		if (paramcount > 0)
		{
			data.Param1 = Convert.ToInt32(member[index++]);
		}
		if (paramcount > 1)
		{
			data.Param2 = Convert.ToInt32(member[index++]);
		}
		return data;
	}
	/// <summary>
	/// 小助手信息
	/// </summary>
	public void S2CNoticeData(LuaTable table)
	{
		CurNoticeInfo = new XWTNoticeData();

		int index = 1;
		CurNoticeInfo.Title = (string)table[index++];
		CurNoticeInfo.LeftDes = (string)table[index++];
		CurNoticeInfo.RightDes = (string)table[index++];
		// Layout: title, left text, right text, a flag where 1 puts the timer on the right, then
		// seconds. Only positive seconds become an absolute deadline; zero or negative values are
		// kept as they are.
		CurNoticeInfo.TimeRight = Convert.ToInt32(table[index++]) == 1;
		CurNoticeInfo.TimeLeft = Convert.ToSingle(table[index++]);
		if (CurNoticeInfo.TimeLeft > 0f)
		{
			CurNoticeInfo.TimeLeft += Time.realtimeSinceStartup;
		}

		Messenger.Broadcast("Key_XuanWuTaiNoticeUpdate");
	}
	/// <summary>
	/// 小助手信息
	/// </summary>
	public void S2CNoticeOneInfo(int index, string des)
	{
		// Creates an empty notice if none exists yet. Index 0 sets the title, 1 sets the left text
		// and any other value sets the right text.
		if (CurNoticeInfo == null)
		{
			CurNoticeInfo = new XWTNoticeData();
		}

		if (index == 0)
		{
			CurNoticeInfo.Title = des;
		}
		else if (index == 1)
		{
			CurNoticeInfo.LeftDes = des;
		}
		else
		{
			CurNoticeInfo.RightDes = des;
		}

		Messenger.Broadcast("Key_XuanWuTaiNoticeUpdate");
	}

	/// <summary>
	/// 需要打开界面
	/// </summary>
	private void NoticeInfo(eXWTState state)
	{
		// The state must be set before OpenUI, because the window reads CurXWTState in OpenWindow.
		CurXWTState = state;
		UIManager.Instance.OpenUI("UIXuanWuTai", null, "");
	}
}
