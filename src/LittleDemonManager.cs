/*
 * Loads a tab-separated table of demon records into an id-keyed dictionary plus an item-key-to-id
 * lookup, then answers lookups from them. The constructor publishes itself through the static
 * Instance. LoadConfig must run before GetData or GetIdByItem, because both dictionaries stay null
 * until it does. The IManager lifecycle and protocol hooks do nothing, and Init always reports
 * success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class LittleDemonManager : IManager
{
	public class LittleDemonData
	{
		public int id;

		public string name;

		public string desc;

		public int timeOut;

		public int renewTime;

		public eCurrencyType reNewCostType;

		public int cost;

		public string modelName;

		public Vector3 cameraPos;

		public Vector3 cameraRot;

		public Vector3 cameraPosGot;

		public Vector3 cameraRotGot;
	}

	private Dictionary<int, LittleDemonManager.LittleDemonData> mDicLittleDemonDatas;

	private Dictionary<string, int> mDicItem2DemonId;

	public static LittleDemonManager Instance
	{
		get;
		private set;
	}

	public LittleDemonManager()
	{
		LittleDemonManager.Instance = this;
	}

	public string GetName()
	{
		return "LittleDemonManager";
	}

	public bool Init()
	{
		return true;
	}

	public void UnInit()
	{
	}

	public void Update()
	{
	}

	public void OnLoginOver()
	{
	}

	public void OnLogout()
	{
	}

	public void OnSwitchServer()
	{
	}

	public void OnSwitchServerOver()
	{
	}

	public void ProtocolProcess(byte[] packet, int startIndex)
	{
	}

	public void LoadConfig(byte[] bytes)
	{
		// Each call builds fresh dictionaries, so reloading discards every row from an earlier
		// load.
		this.mDicLittleDemonDatas = new Dictionary<int, LittleDemonManager.LittleDemonData>();
		this.mDicItem2DemonId = new Dictionary<string, int>();
		TabFileEx tabFileEx = new TabFileEx(bytes);
		int height = tabFileEx.GetHeight();
		// Data rows are read from index 3 through GetHeight() inclusive; lower rows are never read
		// as records.
		for (int i = 3; i <= height; i++)
		{
			LittleDemonManager.LittleDemonData littleDemonData = new LittleDemonManager.LittleDemonData();
			int demonId = tabFileEx.GetInteger(i, "ID", 0);
			littleDemonData.id = demonId;
			littleDemonData.name = tabFileEx.GetString(i, "Name", "");
			littleDemonData.desc = tabFileEx.GetString(i, "Desc", "");
			littleDemonData.timeOut = tabFileEx.GetInteger(i, "TimeOut", 0);
			littleDemonData.renewTime = tabFileEx.GetInteger(i, "RenewTime", 0);
			string renewCost = tabFileEx.GetString(i, "RenewCost", null);
			// An empty or missing RenewCost leaves reNewCostType and cost at their defaults of 0.
			if (!string.IsNullOrEmpty(renewCost))
			{
				// Only leading and trailing ';' are trimmed, then the rest splits on ','. For
				// example "2,50;" gives currency type 2 and cost 50. Fewer than two parts throws,
				// and a non-numeric part makes Convert throw.
				renewCost = renewCost.Trim(new char[]
				{
					';'
				});
				string[] renewCostParts = renewCost.Split(new char[]
				{
					','
				});
				littleDemonData.reNewCostType = (eCurrencyType)Convert.ToInt32(renewCostParts[0]);
				littleDemonData.cost = Convert.ToInt32(renewCostParts[1]);
			}
			string itemKey = tabFileEx.GetString(i, "Item", null);
			if (!string.IsNullOrEmpty(itemKey))
			{
				itemKey = itemKey.Trim(new char[]
				{
					';'
				});
				// Indexer assignment means a later row with the same item key overwrites the
				// earlier mapping instead of throwing.
				this.mDicItem2DemonId[itemKey] = demonId;
			}
			littleDemonData.modelName = tabFileEx.GetString(i, "ModelName", "");
			// Required on every row as two ';'-separated triples, e.g. "0,1.5,-3;10,180,0". A
			// missing or short value throws. The decimal point is always '.'.
			string cameraParams = tabFileEx.GetString(i, "CameraParams", null);
			string[] cameraParamParts = cameraParams.Split(new char[]
			{
				';'
			});
			littleDemonData.cameraPos = ConstDefineMgr.Instance.ParseVector3(cameraParamParts[0]);
			littleDemonData.cameraRot = ConstDefineMgr.Instance.ParseVector3(cameraParamParts[1]);
			// Same required two-triple format as CameraParams; a missing or short value throws
			// here too.
			string cameraParamsGot = tabFileEx.GetString(i, "CameraParamsGot", null);
			string[] cameraParamGotParts = cameraParamsGot.Split(new char[]
			{
				';'
			});
			littleDemonData.cameraPosGot = ConstDefineMgr.Instance.ParseVector3(cameraParamGotParts[0]);
			littleDemonData.cameraRotGot = ConstDefineMgr.Instance.ParseVector3(cameraParamGotParts[1]);
			// Add throws on a repeated ID, so IDs must be unique; a row with no ID is stored under
			// 0.
			this.mDicLittleDemonDatas.Add(demonId, littleDemonData);
		}
	}

	/// <summary>
	/// Returns null for an unknown id, so callers must check before use.
	/// </summary>
	public LittleDemonManager.LittleDemonData GetData(int nId)
	{
		if (this.mDicLittleDemonDatas.ContainsKey(nId))
		{
			return this.mDicLittleDemonDatas[nId];
		}
		return null;
	}

	/// <summary>
	/// Returns 0 when no row listed that item key.
	/// </summary>
	public int GetIdByItem(string szItem)
	{
		if (this.mDicItem2DemonId.ContainsKey(szItem))
		{
			return this.mDicItem2DemonId[szItem];
		}
		return 0;
	}
}
