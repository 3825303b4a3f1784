/*
 * Downloads the server list over HTTP and chooses the current server. It also saves and restores
 * each account's recently used servers in a local file. GetServerLstUrl builds the URL and sets
 * the step. FixedUpdate must then be called every frame to run the download, which falls back to a
 * backup host once and then waits before retrying. ReadLastLoginInfo can restore a saved server
 * and skip the download step, while SetServerLst picks a default server from the fetched list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ServerLstMgr
{
	private static ServerLstMgr m_self;

	/// <summary>
	/// Rebuilt by GetServerLstUrl. After a first failure, FixedUpdate rewrites its host to the
	/// backup host.
	/// </summary>
	private string mServerLstUrl;

	/// <summary>
	/// Null until a download is parsed. While it is set, GetServerLstUrl ends without downloading.
	/// </summary>
	public Dictionary<int, ServerInfo> mServerInfoLst;

	public Dictionary<string, CPlayerLastLoginInfo> mLastLoginDic;

	public CPlayerLastLoginInfo mLastLoginInfo;

	private bool bUseBakAddress;

	public ServerInfo mCurServerInfo;

	/// <summary>
	/// Holds a server id, not a position. It is set to 0 when no listed server matches.
	/// </summary>
	public int mServerLstIdx;

	public WWW mWwwServerLst;

	public string mServerLstHost;

	public string mhttpUrl;

	public string mServerListPath;

	public string mhttpUrlBak;

	public string mPermissionPath;

	public string mSaveFilePath;

	public eServerLstStep mStep;

	public bool mBeginGetServerLst;

	/// <summary>
	/// Seconds left before a retry while in the s_error step.
	/// </summary>
	private float mNextGetTime;

	public static ServerLstMgr Instance
	{
		get
		{
			if (ServerLstMgr.m_self == null)
			{
				ServerLstMgr.m_self = new ServerLstMgr();
			}
			return ServerLstMgr.m_self;
		}
	}

	public ServerLstMgr()
	{
		this.mSaveFilePath = Utils.GetDocumentPath() + "logininfo.data";
	}

	public string CurentServerUrl
	{
		get
		{
			return this.mServerLstUrl;
		}
	}

	/// <summary>
	/// Checks the saved records of every stored account, not only the current one.
	/// </summary>
	public bool IsCurSelServerLogined()
	{
		if (this.mCurServerInfo != null && this.mLastLoginDic != null)
		{
			foreach (CPlayerLastLoginInfo cPlayerLastLoginInfo in this.mLastLoginDic.Values)
			{
				List<CRecordServerItem> mLocalSvrLst = cPlayerLastLoginInfo.mLocalSvrLst;
				for (int i = 0; i < mLocalSvrLst.Count; i++)
				{
					if (mLocalSvrLst[i].mSvrId == this.mCurServerInfo.nSvrId)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true only when the file exists, holds a record for the current account, and the
	/// stored password matches. In that case the most recent server is applied and the step is set
	/// to s_over. Every other path clears mLastLoginInfo.
	/// </summary>
	public bool ReadLastLoginInfo()
	{
		if (File.Exists(this.mSaveFilePath))
		{
			byte[] bytes = Utils.ReadFile(this.mSaveFilePath);
			string lastLoginText = Encoding.UTF8.GetString(bytes);
			this.mLastLoginDic = CRecordDataParser.Parse(lastLoginText);
			if (this.mLastLoginDic == null)
			{
				MyDebug.LogWarning("config file error~!");
				this.mLastLoginDic = null;
				return false;
			}
			string mAccount = GameClient.Instance.gameLogin.MyAccount;
			if (this.mLastLoginDic.ContainsKey(mAccount))
			{
				this.mLastLoginInfo = this.mLastLoginDic[mAccount];
				if (this.mLastLoginInfo.mStrPsw.Equals(GameClient.Instance.gameLogin.MyPassword))
				{
					this.SetCurSvrInfo();
					this.mStep = eServerLstStep.s_over;
					return true;
				}
			}
		}
		this.mLastLoginInfo = null;
		return false;
	}

	public bool enableDisplayServer(ServerInfo info)
	{
		// A server is shown only when the client version is at least the server's verInfo.
		return ServerLstMgr.CompareVersion(GameData.Instance.mVersion, info.verInfo) >= 0;
	}

	/// <summary>
	/// Compares dot-separated segments numerically, treating missing segments as 0. For example,
	/// "1.10" against "1.2" compares 10 with 2 and is positive, and "1.2" against "1.2.0" is 0. A
	/// segment that is not an integer is compared as a string.
	/// </summary>
	private static int CompareVersion(string a, string b)
	{
		if (a == null || b == null)
		{
			return string.Compare(a, b);
		}
		string[] pa = a.Split('.');
		string[] pb = b.Split('.');
		for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
		{
			string sa = (i < pa.Length) ? pa[i] : "0";
			string sb = (i < pb.Length) ? pb[i] : "0";
			int na;
			int nb;
			int c = (int.TryParse(sa, out na) && int.TryParse(sb, out nb)) ? na.CompareTo(nb) : string.Compare(sa, sb);
			if (c != 0)
			{
				return c;
			}
		}
		return 0;
	}

	/// <summary>
	/// Moves the current server to the front of the account's record, stores it under the account
	/// name, and rewrites the whole file. mCurServerInfo must already be set.
	/// </summary>
	public void WriteLastLoginInfo()
	{
		if (this.mLastLoginDic == null)
		{
			this.mLastLoginDic = new Dictionary<string, CPlayerLastLoginInfo>();
		}
		if (this.mLastLoginInfo == null)
		{
			this.mLastLoginInfo = new CPlayerLastLoginInfo();
		}
		CRecordDataParser.RecordLocalSvrInfo(this.mLastLoginInfo, this.mCurServerInfo, GameClient.Instance.gameLogin.MyAccount, GameClient.Instance.gameLogin.MyPassword);
		this.mLastLoginDic[this.mLastLoginInfo.mStrAccount] = this.mLastLoginInfo;
		string str = CRecordDataParser.FormatRecordInfo(this.mLastLoginDic);
		Utils.WriteFile(this.mSaveFilePath, Encoding.UTF8.GetBytes(str));
	}

	/// <summary>
	/// Builds the current server from the most recent record, entry 0, so that record's list must
	/// not be empty. If the fetched list also has this id, its address, state and index win.
	/// Otherwise the server is marked closed.
	/// </summary>
	private void SetCurSvrInfo()
	{
		GameClient.Instance.gameLogin.MyAccount = this.mLastLoginInfo.mStrAccount;
		GameClient.Instance.gameLogin.MyPassword = this.mLastLoginInfo.mStrPsw;
		this.mCurServerInfo = new ServerInfo();
		this.mCurServerInfo.nSvrId = this.mLastLoginInfo.mLocalSvrLst[0].mSvrId;
		this.mCurServerInfo.sName = this.mLastLoginInfo.mLocalSvrLst[0].mSvrName;
		this.mCurServerInfo.sServerIp = this.mLastLoginInfo.mLocalSvrLst[0].mSvrIp;
		this.mCurServerInfo.nServerPort = this.mLastLoginInfo.mLocalSvrLst[0].mSvrPort;
		this.mCurServerInfo.sAccServer = this.mLastLoginInfo.mLocalSvrLst[0].mAccessSvr;
		if (this.mServerInfoLst != null && this.mServerInfoLst.ContainsKey(this.mCurServerInfo.nSvrId))
		{
			ServerInfo serverInfo = this.mServerInfoLst[this.mCurServerInfo.nSvrId];
			this.mCurServerInfo.nNewSvrId = serverInfo.nNewSvrId;
			this.mCurServerInfo.eState = serverInfo.eState;
			this.mCurServerInfo.sServerIp = serverInfo.sServerIp;
			this.mCurServerInfo.nServerPort = serverInfo.nServerPort;
			this.mCurServerInfo.nSvrIdx = serverInfo.nSvrIdx;
		}
		else
		{
			this.mCurServerInfo.eState = eServerState.Server_State_Close;
			this.mCurServerInfo.nNewSvrId = this.mLastLoginInfo.mLocalSvrLst[0].mSvrId;
		}
		this.mServerLstIdx = this.mCurServerInfo.nSvrId;
		this.SetResUrl();
	}

	public void GetServerLstUrl()
	{
		if (this.mServerInfoLst != null)
		{
			this.mStep = eServerLstStep.s_over;
			return;
		}
		this.bUseBakAddress = false;
		this.mStep = eServerLstStep.s_none;
		// A URL that already starts with "http" is used as given. Otherwise the scheme is added
		// and game id and channel code are appended.
		if (this.mhttpUrl.StartsWith("http"))
		{
			this.mServerLstUrl = this.mhttpUrl + this.mServerListPath;
		}
		else
		{
			this.mServerLstUrl = "http://" + this.mhttpUrl + this.mServerListPath;
			this.mServerLstUrl += string.Format("{0}/{1}", Global.GameId, GameData.Instance.channelCode);
		}
		Debug.Log(this.mServerLstUrl);
		this.ResetGetServerState();
	}

	public void ResetGetServerState()
	{
		this.mStep = eServerLstStep.s_get_url;
		this.mWwwServerLst = null;
	}

	private string RandomUrl(string url)
	{
		// Appends a random query value so each request URL differs.
		return string.Format("{0}?rand={1}", url, UnityEngine.Random.value);
	}

	public void FixedUpdate()
	{
		if (this.mStep == eServerLstStep.s_get_url)
		{
			if (this.mWwwServerLst == null)
			{
				this.mWwwServerLst = new WWW(this.RandomUrl(this.mServerLstUrl));
			}
			// On the first error the same path is retried on the backup host. On a second error
			// the step moves to s_error.
			if (this.mWwwServerLst != null && this.mWwwServerLst.error != null)
			{
				if (this.bUseBakAddress)
				{
					this.mWwwServerLst = null;
					// After these 6 seconds, GetServerLstUrl starts again from the primary host.
					this.mNextGetTime = 6f;
					this.mStep = eServerLstStep.s_error;
					this.bUseBakAddress = false;
					return;
				}
				this.bUseBakAddress = true;
				this.mServerLstUrl = this.mServerLstUrl.Replace(this.mhttpUrl, this.mhttpUrlBak);
				this.mWwwServerLst = new WWW(this.RandomUrl(this.mServerLstUrl));
			}
			else if (this.mWwwServerLst.isDone)
			{
				// A parse failure is treated like a failed download, and the backup host is not
				// tried for it.
				try
				{
					this.SetServerLst(this.mWwwServerLst.text);
					this.mStep = eServerLstStep.s_over;
				}
				catch (Exception ex)
				{
					this.mWwwServerLst = null;
					this.mNextGetTime = 6f;
					this.mStep = eServerLstStep.s_error;
					this.bUseBakAddress = false;
					if (ex.InnerException != null)
					{
						Debug.LogError(ex.InnerException.Message);
					}
					else
					{
						Debug.LogError(ex.Message);
					}
				}
			}
		}
		else if (this.mStep == eServerLstStep.s_error)
		{
			this.mNextGetTime -= Time.deltaTime;
			if (this.mNextGetTime <= 0f)
			{
				this.GetServerLstUrl();
			}
		}
	}

	public void SetServerLst(string txt)
	{
		// A fresh dictionary replaces any earlier list. Row 0 of the table is dropped as a header.
		// Servers whose version is too new are left out, and a repeated id keeps the later row.
		this.mServerInfoLst = new Dictionary<int, ServerInfo>();
		TableFile tableFile = new TableFile("serverlst");
		List<string[]> rows = tableFile.AnalyzeString(txt);
		rows.RemoveAt(0);
		List<int> recommendedIds = new List<int>();
		for (int i = 0; i < rows.Count; i++)
		{
			string[] row = rows[i];
			ServerInfo serverInfo = new ServerInfo(row);
			if (this.enableDisplayServer(serverInfo))
			{
				this.mServerInfoLst[serverInfo.nSvrId] = serverInfo;
				if (serverInfo.bRecommend)
				{
					recommendedIds.Add(serverInfo.nSvrId);
				}
			}
		}
		// The remembered server is kept if it is still listed. Otherwise a random recommended
		// server is chosen. If none is recommended, SetRecommendServer clears the selection.
		if (!this.mServerInfoLst.ContainsKey(this.mServerLstIdx) && recommendedIds.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, recommendedIds.Count);
			this.mServerLstIdx = recommendedIds[index];
		}
		this.SetRecommendServer();
	}

	public ServerInfo getServerInfo(int svrId)
	{
		// Returns null for an unknown id. The list must already be loaded.
		if (this.mServerInfoLst.ContainsKey(svrId))
		{
			return this.mServerInfoLst[svrId];
		}
		return null;
	}

	public void SetResUrl()
	{
		// The resource root depends only on whether the app runs in the editor, not on the chosen
		// server.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			LocalResMgr.m_strResUrl = "file://" + Application.dataPath + "/StreamingAssets/";
		}
		else
		{
			LocalResMgr.m_strResUrl = "jar:file://" + Application.dataPath + "!/assets/";
		}
	}

	public void SetRecommendServer()
	{
		if (this.mServerInfoLst == null)
		{
			return;
		}
		// On a miss the current server becomes null and the id is set to 0.
		if (!this.mServerInfoLst.TryGetValue(this.mServerLstIdx, out this.mCurServerInfo))
		{
			this.mCurServerInfo = null;
			this.mServerLstIdx = 0;
		}
		this.SetResUrl();
	}
}
