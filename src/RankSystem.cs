/*
 * Fetches leaderboard data over HTTP per rank type and caches each result for 30 time units from
 * the request. ReqRank looks up the type in RankSetting, serves a fresh cache by rebroadcasting
 * it, or resets the cache entry and sends a GET whose callback fills it. Results go out both as a
 * GameMessage with the cache entry and through every callback registered with AddMsgCallBack.
 * GetRankData and GetMyRank read the same cache, and GetMyRank finds the local player by name in
 * the cached list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;

public class RankDataCache
{
    public JSONObject jData;

    public JSONObject jMyRank;

    public JSONObject jRankList;

    /// <summary>
    /// Compared against GameUtils.GetTime; set before the request is sent.
    /// </summary>
    public long timeout = 0;

    public RankTypeTemplate template;
}

// 排行榜数据系统
public class RankSystem
{
    //////////////////////////////////////////////////////////////////////////消息回调
    public delegate void RankMsgCallBack();

    private static RankSystem Instance_;
    public static RankSystem Instance { get { if (Instance_ == null) Instance_ = new RankSystem(); return Instance_; } }

    public void ReqRank(int id)
    {
        var type = RankSetting.Instance.GetRankType(id);
        if (type == null)
        {
            Debug.LogError("沒有這個排行榜類型：" + id);
            return;
        }
        RankDataCache rankdata;
        // While the entry is unexpired, a pending or failed request has jData null, so repeated
        // calls neither resend nor broadcast until the timeout passes.
        if (ranktype2data.TryGetValue(id, out rankdata) && GameUtils.GetTime() < rankdata.timeout)
        {
            if (rankdata.jData != null)
            {
                MSG_RANK.DATA_RESP resp;
                resp.rankdata = rankdata;
                GameMessage<MSG_RANK.DATA_RESP>.Call(resp);
                MsgCallBack();
            }
            return;
        }

        // An expired entry is reused, so references held to it elsewhere see the fields reset to
        // null below.
        if (rankdata == null) rankdata = new RankDataCache();

        rankdata.template = type;
        rankdata.timeout = GameUtils.GetTime() + 30;
        rankdata.jData = null;
        rankdata.jMyRank = null;
        rankdata.jRankList = null;
        ranktype2data[id] = rankdata;

        string url = string.Format("http://{0}/rank/lists/", ServerLstMgr.Instance.mPermissionPath.Split('/')[0]);
        HttpGet req = new HttpGet(url);
        //svrid
        if (type.globalServerValid)
        {
            req.AddParam("svrid", Player.me.GetGlobalServerGroup().ToString());
        }
        else
        {
            req.AddParam("svrid", Player.me.GetServerId().ToString());
        }
        // gid
        req.AddParam("gid", string.Format("{0}", 3));
        // t 
        req.AddParam("t", type.rankType.ToString());
        // k
        req.AddParam("k", Player.me.GetGuidString() + "_" + type.rankType);

        req.Send(result =>
        {
            string jsonresult = result as string;
            // On failure the cache entry keeps a null jData, so callers receive nothing until it
            // expires.
            if (jsonresult == null)
            {
                Debug.Log("下載排行榜出錯，類型：" + id);
                return;
            }
            JSONObject json = JSONObject.Create(jsonresult,-2, false, false);
            if (json == null)
            {
                Debug.Log("解析排行榜出錯，類型：" + id + " json: " + jsonresult);
                return;
            }

            rankdata.jData = json;
            rankdata.jMyRank = json["selfRank"];
            rankdata.jRankList = json["data"];

            MSG_RANK.DATA_RESP data;
            data.rankdata = rankdata;
            // Writes the entry back, so a response that arrives after Clear adds it to the cache
            // again.
            ranktype2data[id] = rankdata;
            GameMessage<MSG_RANK.DATA_RESP>.Call(data);
            MsgCallBack();
        });
    }

	// 清空
	public void Clear()
	{
		// Drops all cached entries, including those with requests still in flight.
		ranktype2data.Clear();
	}
	
	//通过序号获取相应信息
	public RankDataCache GetRankData(int _id)
	{
		if (ranktype2data.ContainsKey(_id))
		{
			return ranktype2data[_id];
		}
		
		return null;
	}

    public void AddMsgCallBack(string _msg,RankMsgCallBack _callBack)
    {
        // Only the first callback registered under a key is kept; later registrations with the
        // same key are ignored until it is removed.
        if (!m_msgCallBackDic.ContainsKey(_msg))
        {
            m_msgCallBackDic.Add(_msg, _callBack);
        }
    }

    public void RemoveMsgCallBack(string _msgName)
    {
        if (m_msgCallBackDic.ContainsKey(_msgName))
        {
            m_msgCallBackDic.Remove(_msgName);
        }
    }

    public void MsgCallBack()
    {
        foreach (var pairValue in m_msgCallBackDic)
        {
            if (pairValue.Value != null)
            {
                pairValue.Value();
            }
        }
    }

    public int GetMyRank(int _id)
    {
        RankDataCache value = null;
        if (ranktype2data.ContainsKey(_id))
            value = ranktype2data[_id];
        if (value == null)
            return 0;
        JSONObject jsonObject;
        int rank = 0;
        string name = Player.me.GetNpc().name;
        JSONObject json = value.jRankList;
        if (json != null)
        {
            // Walks the cached list in order; each entry's fourth element is an escaped JSON
            // string whose "n" field is compared with the player's name, and a match at index 2
            // returns rank 3.
            for (; rank < json.Count; rank++)
            {
                jsonObject = new JSONObject(
                   Regex.Unescape(json[rank].list[3].str), -2, false, false);
                if ((jsonObject != null) && (jsonObject["n"] != null) &&
                    (Regex.Unescape(jsonObject["n"].str) == name))
                {
                    return (rank + 1);
                }
            }
        }
        // Returns 0 when the type is not cached, the list has not arrived or the name is not
        // found.
        return 0;
    }

    private Dictionary<int, RankDataCache> ranktype2data = new Dictionary<int, RankDataCache>();

    //////////////////////////////////////////////////////////////////////////消息回调
    private Dictionary<string, RankMsgCallBack> m_msgCallBackDic = new Dictionary<string, RankMsgCallBack>();
}
