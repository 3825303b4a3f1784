/*
 * Shows the player's live score for the WuHuiGu activity map. OnEnable asks the server script for
 * "GetScore". WuHuiGuProxy.GetScoreResponse turns the Lua reply into an MSG_ActivityWuHuiGu and
 * broadcasts it. OnMsgScoreData, subscribed from Awake to OnDestroy, caches the score and the
 * fixed stats text. FixedUpdate then rebuilds the label from that text plus a boss countdown.
 */
using UnityEngine;
using System;
using System.Text;


public class UIWuHuiGu : UIBase
{
	public UILabel label;
	string normalDesc = "";
	WuHuiGuProxy.RealTimeScore score;

	/// <summary>
	/// Stays false until the first score message, so FixedUpdate never reads the default score.
	/// </summary>
	bool bGotedData = false;
	void OnEnable()
	{
		Networking.RemoteProcedureCall.CallServerScript("WuiHuiGuCMD", new object[]
		{
			"GetScore",
		});
	}

	void Awake()
	{
		GameMessage<MSG_ActivityWuHuiGu>.msgHandlers += OnMsgScoreData;
	}

	void OnDestroy()
	{
		GameMessage<MSG_ActivityWuHuiGu>.msgHandlers -= OnMsgScoreData;
	}
	
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
	}
	public override void OnClickEvent(GameObject obj)
	{
		switch (obj.name)
		{
			case "closeBtn":
				Close();
				break;
			case "leaveBtn":
				Networking.RemoteProcedureCall.CallServerScript("WuiHuiGuCMD", new object[]
				{
					"LeaveMap",
				});
                Close();
				break;
		}
	}
	public void FixedUpdate()
	{
		if(!bGotedData)
			return;

		// The label rebuild is gated by OperateCD on this key, so it does not run on every physics
		// step.
		if(!OperateCD.Operate("UIWuHuiGuCountDown",1 * 1000))
		{
			return;
		}
		string str ="";
		// The countdown line appears only while the boss time is still ahead. For example, 3725
		// seconds left formats as 01:02:05.
		if(score.dwNextBossUtc > GameUtils.GetTime())
		{
			System.TimeSpan t = System.TimeSpan.FromSeconds(score.dwNextBossUtc - GameUtils.GetTime());
			str = string.Format("領主刷新時間：   {0:D2}:{1:D2}:{2:D2}\n\n",
				t.Hours, t.Minutes, t.Seconds);
		}
		label.text = normalDesc + str ;
	}
	public void OnMsgScoreData(MSG_ActivityWuHuiGu msg)
	{
		bGotedData = true;
		score  = msg.score;

		// A rank of zero or less shows the not-ranked text instead of a number.
		string killRank = msg.score.nKillRank > 0 ? msg.score.nKillRank.ToString() : "未上榜";
		string teamRank = msg.score.nTeamRank > 0 ? msg.score.nTeamRank.ToString() : "未上榜";
		StringBuilder builder = new StringBuilder();
		
		builder.Append("擊敗敵人：").Append(msg.score.nKillPlayer).Append("\n\n");
		builder.Append("擊殺小兵：").Append(msg.score.nKillNpc).Append("\n\n");
		builder.Append("殺敵排名：").Append(killRank).Append("\n\n");
		builder.Append("隊伍排名：").Append(teamRank).Append("\n\n");
		builder.Append("對領主造成傷害：").Append(msg.score.nBossDamage).Append("\n\n");
		
		normalDesc = builder.ToString();
	}
}
public class WuHuiGuProxy
{
	public struct RealTimeScore
	{
		public int nKillPlayer;
		public int nKillNpc;
		public int nKillRank;
		public int nTeamRank;
		public int nBossDamage;
		public uint dwNextBossUtc;
	};

	/// <summary>
	/// Expects a 1-based Lua table holding kills of players, kills of NPCs, kill rank, team rank,
	/// boss damage and next boss time, in that order. A result that is not a LuaTable is dropped
	/// without a message.
	/// </summary>
	public static void GetScoreResponse(object tbResult)
	{
        LuaInterface.LuaTable tbData = tbResult as LuaInterface.LuaTable;
        if (tbData == null)
        {
            return;
        }

        MSG_ActivityWuHuiGu msg = new MSG_ActivityWuHuiGu();

        msg.score.nKillPlayer = Convert.ToInt32(tbData[1]);
        msg.score.nKillNpc = Convert.ToInt32(tbData[2]);
        msg.score.nKillRank = Convert.ToInt32(tbData[3]);
        msg.score.nTeamRank = Convert.ToInt32(tbData[4]);
        msg.score.nBossDamage = Convert.ToInt32(tbData[5]);
		msg.score.dwNextBossUtc = Convert.ToUInt32(tbData[6]);
		GameMessage<MSG_ActivityWuHuiGu>.Call(msg);

	}
};
