/*
 * Holds client-side configuration and server-fed state for several welfare activity panels:
 * ranking activities, investment funds, daily and single recharge rewards, free VIP rewards and
 * the Wulin activities. The Load methods parse config tables read through TabFileEx into
 * dictionaries keyed by client index, function type, day, faction or id. The Get methods then
 * filter those records against the player's faction or task values, which are read live from
 * Player.me. Requests go out through RemoteProcedureCall.CallServerScript, and the matching _C2
 * and Parse methods take the replies or Lua tables, update cached state and report changes through
 * screen tips or Messenger broadcasts. LoadRankTypeData must run before LoadRankConfigers, and
 * LoadWulinTypeData before Wulin rank parsing, because both read records those loaders fill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Networking;
using LuaInterface;

public class GrandceremonySettings : Singleton<GrandceremonySettings>
{
	/// <summary>
	/// Weal type passed to the Lua tip check and to activeSubAct for every ranking sub-activity
	/// handled here.
	/// </summary>
	private const int RankWealType = 4;

	/// <summary>
	/// One ranking activity's display config, keyed by its ActIndex column. ImproveDatas stays null
	/// until LoadRankImproveData adds a row for the same index.
	/// </summary>
	public class RankTypeData
	{
		public int ClientIndex;
		public string WealName;
		public string ConfigerName;
		public int RankId;
		public string ModelAbName;
		public string ModelResName;
		public string EffectAbName;
		public string EffectResName;
		public Vector3 EffectOffset;
		public int ETempRedType;
		public List<RankImproveData> ImproveDatas;
	}
	/// <summary>
	/// Keyed by ClientIndex. LoadRankTypeData and LoadRankImproveData both create missing entries
	/// and reuse existing ones, so either loader may run first without losing the other's fields.
	/// </summary>
	private Dictionary<int, RankTypeData> mRankTypeData = new Dictionary<int, RankTypeData>();

	/// <summary>
	/// One reward tier parsed from a rank config table, with separate reward arrays per faction.
	/// </summary>
	public class RankData
	{
		public int Index;
		public bool IsParticipationAward;
		public string Description;
		/// <summary>
		/// After LoadRankConfigers this holds keys 1 to 5, one per faction column group, and each
		/// value may be empty.
		/// </summary>
		public Dictionary<int, CommonMaterialData[]> FactionRewards;

		/// <summary>
		/// Picks the array for the current player's faction. A faction id outside the configured
		/// keys yields a new empty array instead of null.
		/// </summary>
		public CommonMaterialData[] Rewards
		{
			get
			{
				CommonMaterialData[] rewards = null;
				if (!FactionRewards.TryGetValue(Player.me.GetFactionId(), out rewards))
					rewards = new CommonMaterialData[0];
				return rewards;
			}
		}
	}
	/// <summary>
	/// Tier lists keyed by the same client index as mRankTypeData, in the row order of each config
	/// file.
	/// </summary>
	private Dictionary<int, List<RankData>> mRankData = new Dictionary<int, List<RankData>>();

	/// <summary>
	/// Returns a copy of the keys, so callers may keep or change it without touching the
	/// dictionary.
	/// </summary>
	public List<int> GetRankTypeClientIndexs()
	{
		return new List<int>(mRankTypeData.Keys);
	}

	/// <summary>
	/// Returns null for an unknown index instead of throwing.
	/// </summary>
	public RankTypeData GetRankTypeData(int index)
	{
		RankTypeData data = null;
		mRankTypeData.TryGetValue(index, out data);
		return data;
	}

	/// <summary>
	/// Returns null when no config was loaded for the index, either because it was never listed or
	/// because its asset was missing.
	/// </summary>
	public List<RankData> GetRankData(int index)
	{
		List<RankData> datas = null;
		mRankData.TryGetValue(index, out datas);
		return datas;
	}

	/// <summary>
	/// Data starts at row 3; rows 1 and 2 are not read. A repeated ActIndex overwrites the earlier
	/// row's fields on the same object.
	/// </summary>
	public void LoadRankTypeData(byte[] data)
	{
		var file = new TabFileEx(data);
		for (int i = 3; i <= file.rows; i++)
		{
			RankTypeData typeData = null;
			int clientIndex = file.GetInteger(i, "ActIndex");
			// Reusing an entry keeps any ImproveDatas that LoadRankImproveData added earlier.
			if (!mRankTypeData.TryGetValue(clientIndex, out typeData))
			{
				typeData = new RankTypeData();
				mRankTypeData[clientIndex] = typeData;
			}
			typeData.ClientIndex = clientIndex;
			typeData.WealName = file.GetString(i, "WealName");
			typeData.ConfigerName = file.GetString(i, "ConfigerName");
			typeData.RankId = file.GetInteger(i, "RankId");
			typeData.ModelAbName = file.GetString(i, "ModelAbName");
			typeData.ModelResName = file.GetString(i, "ModelResName");
			typeData.EffectAbName = file.GetString(i, "EffectAbName");
			typeData.EffectResName = file.GetString(i, "EffectResName");
			// EffectOffset is stored as text and turned into a Vector3 by UIHelper.
			typeData.EffectOffset = UIHelper.String2Vector3(file.GetString(i, "EffectOffset"));
			typeData.ETempRedType = file.GetInteger(i, "TempRedTipIndex");
			mRankTypeData[typeData.ClientIndex] = typeData;
		}
	}

	/// <summary>
	/// Each row appends one improve entry to its activity, so several rows with the same ActIndex
	/// build a list in file order. Calling this twice doubles the lists.
	/// </summary>
	public void LoadRankImproveData(byte[] data)
	{
		var file = new TabFileEx(data);
		for(int i = 3; i <= file.rows; i++)
		{
			RankTypeData typeData = null;
			int clientIndex = file.GetInteger(i, "ActIndex");
			if(!mRankTypeData.TryGetValue(clientIndex, out typeData))
			{
				typeData = new RankTypeData();
				mRankTypeData[clientIndex] = typeData;
			}

			RankImproveData improveData = new RankImproveData();
			improveData.IconName = file.GetString(i, "Icon");
			improveData.SystemName = file.GetString(i, "SystemName");
			string funcname = file.GetString(i, "FuncName");
			// An empty FuncName maps to eFunctionType.None. A non-empty name goes through
			// Enum.Parse, which throws if it matches no eFunctionType member.
			improveData.FuncType =  string.IsNullOrEmpty(funcname) ? eFunctionType.None : (eFunctionType)System.Enum.Parse(typeof(eFunctionType), funcname);
			improveData.Args = file.GetString(i, "Args");
			if (typeData.ImproveDatas == null)
				typeData.ImproveDatas = new List<RankImproveData>();
			typeData.ImproveDatas.Add(improveData);
		}
	}

	/// <summary>
	/// A value type, so the copies kept in ImproveDatas are independent of the local built in the
	/// loop.
	/// </summary>
	public struct RankImproveData
	{
		public string SystemName;
		public eFunctionType FuncType;
		public string IconName;
		public string Args;
	}

	/// <summary>
	/// Walks every loaded rank type and parses the asset named by its ConfigerName. It therefore
	/// needs LoadRankTypeData to have run first. A missing asset logs an error and leaves that
	/// index without rank data.
	/// </summary>
	public void LoadRankConfigers(Dictionary<string, TextAsset> assets)
	{
		foreach (var kv in mRankTypeData)
		{
			TextAsset asset = null;
			string name = kv.Value.ConfigerName;
			if (assets.TryGetValue(name, out asset))
			{
				List<RankData> datas = new List<RankData>();
				var file = new TabFileEx(asset.bytes);
				int index = 0;
				// Tier rows start at row 2. Index counts parsed rows from 0, so the first data row
				// gets Index 0.
				for (int i = 2; i <= file.rows; i++)
				{
					RankData data = new RankData();
					data.Index = index++;
					int id1, id2;
					id1 = file.GetInteger(i, "Task1");
					id2 = file.GetInteger(i, "Task2");
					// A tier with both Task1 and Task2 equal to 0 is marked as the participation
					// award.
					data.IsParticipationAward = id1 == 0 && id2 == 0;
					data.Description = file.GetString(i, "Taskdescribe");
					// Five factions with four reward columns each. For example, f = 2 and j = 3
					// read the column Faction2Reward3.
					for (int f = 1; f <= 5; f++)
					{
						List<CommonMaterialData> rewards = new List<CommonMaterialData>();
						for (int j = 1; j <= 4; j++)
						{
							string rstr = file.GetString(i, string.Format("Faction{0}Reward{1}", f, j));
							if (!string.IsNullOrEmpty(rstr))
							{
								// A cell holds ';'-separated rewards, each a ','-separated field
								// list for ItemSetting. Empty pieces, such as the one after a
								// trailing ';', are skipped.
								string[] rewardstr = rstr.Split(';');
								for (int w = 0; w < rewardstr.Length; w++)
								{
									if (!string.IsNullOrEmpty(rewardstr[w]))
									{
										string[] strs = rewardstr[w].Split(',');
										rewards.Add(ItemSetting.ParseCommonItemData(strs));
									}
								}
							}
						}
						if (data.FactionRewards == null)
							data.FactionRewards = new Dictionary<int, CommonMaterialData[]>();
						// Every faction 1 to 5 gets an entry, even when all four of its cells are
						// empty.
						data.FactionRewards[f] = rewards.ToArray();
					}
					datas.Add(data);
				}
				// Replaces any earlier list for this index, so reloading does not append.
				mRankData[kv.Key] = datas;
			}
			else
			{
				Debug.LogError(string.Format("LoadTabFile {0} failed!!!", name));
			}
		}
	}

	/// <summary>
	/// Uses Unity's SendMessage to call InitSubPage on the object's components. DontRequireReceiver
	/// keeps it silent when none exists, and the bool check skips null or destroyed objects.
	/// </summary>
	public void SendMessage(GameObject obj, int index)
	{
		if (obj)
			obj.SendMessage("InitSubPage", index, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// True when the Lua WealManager already reports tips for the rank weal type. Otherwise, with
	/// the main UI present, it looks for any rank type whose temporary red tip is set while its
	/// sub-activity is active.
	/// </summary>
	public bool HasRankTips()
	{
		bool has = LuaScriptMgr.Instance.CallTableFunction<bool>("WealManager", "TypeHasTips", RankWealType);
		var main = UIManager.Instance.mUIMain;
		if (!has && main)
		{
			var indexs = Singleton<GrandceremonySettings>.Instance.GetRankTypeClientIndexs();
			for (int i = 0; i < indexs.Count; i++)
			{
				var data = Singleton<GrandceremonySettings>.Instance.GetRankTypeData(indexs[i]);
				// A TempRedTipIndex of 0 or less means the type has no temporary tip to check.
				if (data.ETempRedType > 0)
				{
					if (UIManager.Instance.HasTempRedTip(data.ETempRedType)
						&& main.activeSubAct(RankWealType, data.ClientIndex))
					{
						has = true;
						break;
					}
				}
			}
		}
		return has;
	}

	/// <summary>
	/// Per-activity variant. It starts from the main UI's own red-tip state and only falls back to
	/// the temporary tip check when that is false. It returns false for an unknown index or when
	/// the main UI is absent.
	/// </summary>
	public bool HasRankTips(int clientIndex)
	{
		bool has = false;
		var main = UIManager.Instance.mUIMain;
		var data = Singleton<GrandceremonySettings>.Instance.GetRankTypeData(clientIndex);
		
		if (data != null && main)
		{
			// The temporary tip counts only when its index is positive, the tip is set and the
			// sub-activity is active; each && stops at the first false.
			has = main.showSubActRedTip(RankWealType, clientIndex);
			if (!has)
			{
				has = data.ETempRedType > 0;
				has = has && UIManager.Instance.HasTempRedTip(data.ETempRedType);
				has = has && main.activeSubAct(RankWealType, data.ClientIndex);
			}
		}
		return has;
	}

	//基金
	public class FundData
	{
		/// <summary>
		/// One purchasable fund row. nAwardId is matched against the player's task value to choose
		/// which rows apply.
		/// </summary>
		public int nId;
		public int nAwardId;
		public eCurrencyType mMoneyType;
		public int nMoney;
		public int minVipLv;
		public int maxVipLv;
	}

	/// <summary>
	/// One profit (payout) row. It is linked to a fund through nFundId and to a round through
	/// nAwardId.
	/// </summary>
	public class ProfitData
	{
		public string mDesc;
		public int nId;
		public int nAwardId;
		public int nFundId;
		public int nDay;
		public List<CommonMaterialData> mRewardList;
		public string mTabName;
	}

	/// <summary>
	/// One list per fund type, each filled by a single load call. Dictionary.Add throws if the same
	/// type is loaded twice.
	/// </summary>
	private Dictionary<eFunctionType, List<FundData>> dicFundData = new Dictionary<eFunctionType, List<FundData>>();
	private Dictionary<eFunctionType, List<ProfitData>> dicProfitData = new Dictionary<eFunctionType, List<ProfitData>>();
	/// <summary>
	/// Maps a fund type to the task group whose value 5 is compared with AwardId. Other types
	/// return -1.
	/// </summary>
	public static int GetFundTaskGroupId(eFunctionType mType)
	{
		switch (mType)
		{
			case eFunctionType.GodEquipFund:
				return 4444;
			case eFunctionType.GodWeaponFund:
				return 4442;
			case eFunctionType.MountFund:
				return 4440;
			default:
				return -1;
		}
	}

	/// <summary>
	/// Companion mapping for the profit side. Other types return -1.
	/// </summary>
	public static int GetProfitTaskGroupId(eFunctionType mType)
	{
		switch (mType)
		{
			case eFunctionType.GodEquipFund:
				return 4445;
			case eFunctionType.GodWeaponFund:
				return 4443;
			case eFunctionType.MountFund:
				return 4441;
			default:
				return -1;
		}
	}

	/// <summary>
	/// Returns the row with this id whose AwardId equals the player's value 5 in the fund's task
	/// group, or null if none matches.
	/// </summary>
	public FundData GetFundData(eFunctionType mType, int nId)
	{
		int index = GetClientIndex(mType);
		int tskgrpid = GetFundTaskGroupId(mType);
		int lv = Player.me.GetTaskValue(tskgrpid, 5);

		// Indexing throws KeyNotFoundException when this fund type was never loaded, unlike
		// GetFundList, which returns null.
		List<FundData> tempList = dicFundData[mType];
		for (int i = 0; i < tempList.Count; i++)
		{
			if (tempList[i].nId == nId && tempList[i].nAwardId == lv)
			{
				return tempList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null if the type was never loaded. Otherwise it returns a new list, possibly empty,
	/// of rows whose AwardId equals the player's current value.
	/// </summary>
	public List<FundData> GetFundList(eFunctionType mType)
	{
		if (dicFundData.ContainsKey(mType))
		{
			int index = GetClientIndex(mType);
			int tskgrpid = GetFundTaskGroupId(mType);
			int lv = Player.me.GetTaskValue(tskgrpid, 5);

			List<FundData> tempList = dicFundData[mType];
			List<FundData> result = new List<FundData>();
			for (int i = 0; i < tempList.Count; i++)
			{
				if (tempList[i].nAwardId == lv)
				{
					result.Add(tempList[i]);
				}
			}
			return result;
		}

		return null;
	}

	/// <summary>
	/// Returns 8, 9 or 10 for the three fund types and 8 for any other type.
	/// </summary>
	private int GetClientIndex(eFunctionType mType)
	{
		if (mType == eFunctionType.MountFund)
		{
			return 8;
		}
		else if (mType == eFunctionType.GodWeaponFund)
		{
			return 9;
		}
		else if(mType == eFunctionType.GodEquipFund)
		{
			return 10;
		}
		return 8;
	}

	/// <summary>
	/// Filters the profit rows of one fund by the player's value 5 in the group from
	/// GetFundTaskGroupId. It returns null when the type was never loaded.
	/// </summary>
	public List<ProfitData> GetProfitList(eFunctionType mType, int nId)
	{
		if (dicProfitData.ContainsKey(mType))
		{
			int tskgrpid = GetFundTaskGroupId(mType);
			int lv = Player.me.GetTaskValue(tskgrpid, 5);

			List<ProfitData> result = new List<ProfitData>();
			List<ProfitData> tempList = dicProfitData[mType];
			for (int i = 0; i < tempList.Count; i++)
			{
				if (tempList[i].nFundId == nId && tempList[i].nAwardId == lv)
				{
					result.Add(tempList[i]);
				}
			}
			return result;
		}

		return null;
	}

	/// <summary>
	/// Fund rows start at row 2. The function type is derived from the file name, so each file must
	/// carry a distinct type segment.
	/// </summary>
	public void LoadIvestFundData(string strName, byte[] bytes)
	{
		var file = new TabFileEx(bytes);
		List<FundData> tempList = new List<FundData>();
		for (int i = 2; i <= file.rows; i++)
		{
			FundData temp = new FundData();
			temp.nId = file.GetInteger(i, "nId");
			temp.nAwardId = file.GetInteger(i, "AwardId");
			temp.mMoneyType = (eCurrencyType)file.GetInteger(i, "nCurrencyType");
			temp.nMoney = file.GetInteger(i, "nCost");
			temp.minVipLv = file.GetInteger(i, "VipLevel1");
			temp.maxVipLv = file.GetInteger(i, "VipLevel2");
			tempList.Add(temp);
		}

		// For example, a name of the form "x_ride" gives MountFund.
		eFunctionType type = GetWardrobeType(strName);

		dicFundData.Add(type, tempList);
	}

	/// <summary>
	/// Same layout as LoadIvestFundData, plus a ';'-separated reward list per row parsed into
	/// mRewardList.
	/// </summary>
	public void LoadIvestProfitData(string strName, byte[] bytes)
	{
		var file = new TabFileEx(bytes);

		List<ProfitData> tempList = new List<ProfitData>();
		for (int i = 2; i <= file.rows; i++)
		{
			ProfitData temp = new ProfitData();
			temp.nId = file.GetInteger(i, "nId");
			temp.nAwardId = file.GetInteger(i, "AwardId");
			temp.nFundId = file.GetInteger(i, "nFundId");
			temp.nDay = file.GetInteger(i, "nDay");
			temp.mDesc = file.GetString(i, "mDesc");
			temp.mTabName = file.GetString(i, "label");
			temp.mRewardList = new List<CommonMaterialData>();
                // Empty pieces are skipped, so an empty szItems cell leaves the reward list empty.
                string[] itemstrs = file.GetString(i, "szItems").Split(';');
			for (int j = 0; j < itemstrs.Length; j++)
			{
				if (!string.IsNullOrEmpty(itemstrs[j]))
				{
					string[] strs = itemstrs[j].Split(',');
					CommonMaterialData item = ItemSetting.ParseCommonItemData(strs);
					temp.mRewardList.Add(item);
				}
			}
			tempList.Add(temp);
		}

		eFunctionType type = GetWardrobeType(strName);
		dicProfitData.Add(type, tempList);
	}

	/// <summary>
	/// Reads the second '_'-separated part of the name. A name with no '_' throws
	/// IndexOutOfRangeException, and an unlisted part falls back to GodEquipFund.
	/// </summary>
	private eFunctionType GetWardrobeType(string strName)
	{
		string[] strs = strName.Split('_');
		switch (strs[1])
		{
			case "godequip":
				return eFunctionType.GodEquipFund;
			case "godweapon":
				return eFunctionType.GodWeaponFund;
			case "ride":
				return eFunctionType.MountFund;
			default:
				return eFunctionType.GodEquipFund;
		}
	}

	/// <summary>
	/// Sends the invest request; the server's reply arrives through Invest_C2.
	/// </summary>
	public void BuyFund(int wealId, int fundId)
	{
		RemoteProcedureCall.CallServerScript("WealCmd", "Invest", wealId, fundId);
	}

	/// <summary>
	/// Sends the claim request; the reply arrives through GetProfit_C2.
	/// </summary>
	public void GetProfit(int wealId, int nId)
	{
		RemoteProcedureCall.CallServerScript("WealCmd", "GetProfit", wealId, nId);
	}

	/// <summary>
	/// Result 0 shows a success tip and broadcasts Key_DoFundCallback so open panels can refresh.
	/// Any other value only shows a failure tip.
	/// </summary>
	public void Invest_C2(int nResult)
	{
		if (nResult == 0)
		{
			UIManager.Instance.PushScreenTip("投資成功");
			Messenger.Broadcast("Key_DoFundCallback");
		}
		else
		{
			UIManager.Instance.PushScreenTip("投資失敗");
		}
	}

	/// <summary>
	/// Result 0 shows a success tip and broadcasts Key_GetProfitCallback. Any other value shows a
	/// failure tip.
	/// </summary>
	public void GetProfit_C2(int nResult)
	{
		if (nResult == 0)
		{
			UIManager.Instance.PushScreenTip("領取成功");
			Messenger.Broadcast("Key_GetProfitCallback");
		}
		else
		{
			UIManager.Instance.PushScreenTip("領取失敗");
		}
	}

	//每日充值
	public class DayRechargeData
	{
		/// <summary>
		/// Position of this entry within its day's list, assigned at load time.
		/// </summary>
		public int index;
		public int money;
		public List<CommonMaterialData> rewards;
	}

	/// <summary>
	/// Stays null until LoadDayRechargeData runs. GetDayRechargeList dereferences it, so calling
	/// that first throws NullReferenceException.
	/// </summary>
	private Dictionary<int, List<DayRechargeData>> mDicDayRechargeDatas;

	/// <summary>
	/// Rebuilds the whole dictionary on each call. Rows start at row 2 and are grouped by their Day
	/// column, with 0 used when the cell is missing.
	/// </summary>
	public void LoadDayRechargeData(byte[] bytes)
	{
		mDicDayRechargeDatas = new Dictionary<int, List<DayRechargeData>>();
		TabFileEx file = new TabFileEx(bytes);
		int nHeight = file.GetHeight();
		for (int i = 2; i <= nHeight; i++)
		{
			int nDay = file.GetInteger(i, "Day", 0);
			if (!mDicDayRechargeDatas.ContainsKey(nDay))
			{
				mDicDayRechargeDatas[nDay] = new List<DayRechargeData>();
			}

			DayRechargeData data = new DayRechargeData();
			data.money = file.GetInteger(i, "Money", 0);
			data.rewards = new List<CommonMaterialData>();

			string strRewards = file.GetString(i, "Items", "");
			string[] itemsStrs = strRewards.Split(';');
			for (int t = 0; t < itemsStrs.Length; t++)
			{
				if (!string.IsNullOrEmpty(itemsStrs[t]))
				{
					data.rewards.Add(ItemSetting.ParseCommonMaterialData(itemsStrs[t].Split(',')));
				}
			}

			// index is the count before adding. For example, the first and second rows for day 3
			// get index 0 and 1.
			data.index = mDicDayRechargeDatas[nDay].Count;
			mDicDayRechargeDatas[nDay].Add(data);
		}
	}

	/// <summary>
	/// Returns the shared list for the day, or null if no row used that day.
	/// </summary>
	public List<DayRechargeData> GetDayRechargeList(int nDay)
	{
		if (!mDicDayRechargeDatas.ContainsKey(nDay))
		{
			return null;
		}

		return mDicDayRechargeDatas[nDay];
	}

	//同一充值
	public class SingleRechargeData
	{
		/// <summary>
		/// Id sent back to the server by GetSingleReward and used as the key in the receive-count
		/// and button-state maps.
		/// </summary>
		public int RechargeId;
		public int NeedMoney;
		public int TotalReceiveCount;
		public string ProcductId;
		public List<CommonMaterialData> Rewards;
	}

	/// <summary>
	/// Rows grouped first by the Job column and then by AwardId. Loading appends, so loading a file
	/// twice duplicates every entry.
	/// </summary>
	private Dictionary<int/*feactionid*/, Dictionary<int/*time*/, List<SingleRechargeData>>> mDicSingleRechargeData
		= new Dictionary<int, Dictionary<int, List<SingleRechargeData>>>();
	/// <summary>
	/// Filled only from server data in ParseSingleRechargeData; an id not yet seen reads as 0.
	/// </summary>
	private Dictionary<int/*single recharge id*/, int/*receive count*/> mRechargeReceiveCount
		= new Dictionary<int, int>();
	/// <summary>
	/// Filled only from server data; an id not yet seen reads as false.
	/// </summary>
	private Dictionary<int/*single recharge id*/, bool/*button state*/> mRechargeBtnState
		= new Dictionary<int, bool>();

	public void LoadSingleRechargeData(byte[] data)
	{
		var file = new TabFileEx(data);
		for (int i = 3; i <= file.rows; i++)
		{
			// The Job column is the first key, matched later against Player.me.GetFactionId().
			int feactionId = file.GetInteger(i, "Job");
			Dictionary<int/*time*/, List<SingleRechargeData> > dicData = null;
			if (!mDicSingleRechargeData.TryGetValue(feactionId, out dicData))
			{
				dicData = new Dictionary<int, List<SingleRechargeData>>();
				mDicSingleRechargeData[feactionId] = dicData;
			}

			SingleRechargeData rechargeData = new SingleRechargeData();
			int day = file.GetInteger(i, "AwardId");
			if (!dicData.ContainsKey(day))
			{
				dicData[day] = new List<SingleRechargeData>();
			}

			rechargeData.RechargeId = file.GetInteger(i, "ID");
			rechargeData.ProcductId = file.GetString(i, "ProductID");
			rechargeData.NeedMoney = file.GetInteger(i, "Money");
			rechargeData.TotalReceiveCount = file.GetInteger(i, "Number");

			rechargeData.Rewards = new List<CommonMaterialData>();
			for (int j = 1; j <= 4; j++)
			{
				var rewardStr = file.GetString(i, string.Format("Reward{0}", j));
				var fields = rewardStr.Split(',');
				// Only a cell that splits into exactly five ','-separated fields becomes a reward.
				// An empty cell splits into one field and is skipped.
				if (fields.Length == 5)
				{
					rechargeData.Rewards.Add(ItemSetting.ParseCommonItemData(fields));
				}
			}

			dicData[day].Add(rechargeData);
		}
	}

	/// <summary>
	/// Returns null when the player's faction or the award id has no rows; otherwise it returns the
	/// stored list itself.
	/// </summary>
	public List<SingleRechargeData> GetSingleRechargeSettingData(int awardId)
	{
		var factionId = Player.me.GetFactionId();
		if (!mDicSingleRechargeData.ContainsKey(factionId))
		{
			return null;
		}

		if (!mDicSingleRechargeData[factionId].ContainsKey(awardId))
		{
			return null;
		}

		return mDicSingleRechargeData[factionId][awardId];
	}

	/// <summary>
	/// Unknown ids give false, the default of bool from TryGetValue.
	/// </summary>
	public bool CanSingleRechargeBtnClick(int id)
	{
		bool result = false;
		mRechargeBtnState.TryGetValue(id, out result);
		return result;
	}

	public int GetSingleRechargeReceiveCount(int id)
	{
		int count = 0;
		mRechargeReceiveCount.TryGetValue(id, out count);
		return count;
	}

	/// <summary>
	/// Asks the server for the current award state; the data is handled by ParseSingleRechargeData.
	/// </summary>
	public void GetSingleRechargeData()
	{
		RemoteProcedureCall.CallServerScript("SingleRechargeCmd", "ShowAward");
	}

	public void GetSingleReward(int id)
	{
		RemoteProcedureCall.CallServerScript("SingleRechargeCmd", "GetAward",id);
	}

	/// <summary>
	/// Each key is a recharge id, and each value is a two-element Lua table. LuaInterface numbers
	/// come back as double, so they are cast through double before int.
	/// </summary>
	public void ParseSingleRechargeData(LuaInterface.LuaTable table)
	{
		var enumerator = table.GetEnumerator();
		while (enumerator.MoveNext())
		{
			int id = (int)((double)enumerator.Key);
			LuaTable team = (LuaTable)enumerator.Value;
			int buhuoCount = (int)((double)team[1]);
			int totalReceiveCount = (int)((double)team[2]);
			// The button is enabled while the first value is greater than the second. For example,
			// {3, 1} enables it and {2, 2} disables it.
			bool buttonState = buhuoCount > totalReceiveCount;

			mRechargeReceiveCount[id] = totalReceiveCount;
			mRechargeBtnState[id] = buttonState;
		}

		Messenger.Broadcast("Key_SingleRechargeRefresh");
	}

	/// <summary>
	/// Result 0 asks the server for fresh award state. -1 and -2 show fixed tips, and any other
	/// code is logged as an error with the id.
	/// </summary>
	public void ParseSingleRechargeResult(int id, int result)
	{
		if (result == 0)
		{
			GetSingleRechargeData();
		}
		else if (result == -1)
		{
			UIManager.Instance.PushScreenTip("你已經領取完了");
		}
		else if (result == -2)
		{
			UIManager.Instance.PushScreenTip("你還不能領取");
		}
		else
		{
			Debug.LogErrorFormat("single recharge id:{0}, result:{1}", id, result);
		}
	}

	//免费vip
	public class FreeVipInfo
	{
		/// <summary>
		/// nId keys the dictionary and is also the task id read in FreeVipGroupId.
		/// </summary>
		public int nId;
		public int nType;
		public int nValue;
		public List<CommonMaterialData> mRewards;
		public string mDesc;
		public string iconName;
	}
	/// <summary>
	/// Rebuilt by LoadFreeVipData. Callers of GetDicFreeVip receive this same instance.
	/// </summary>
	private Dictionary<int, FreeVipInfo> dicFreeVip = new Dictionary<int, FreeVipInfo>();

	/// <summary>
	/// Task group whose per-id value decides whether a free VIP reward can be claimed.
	/// </summary>
	public static int FreeVipGroupId = 4447;
	/// <summary>
	/// Clears the old entries first, so reloading replaces them. Dictionary.Add throws on a
	/// repeated nId within one file.
	/// </summary>
	public void LoadFreeVipData(byte[] bytes)
	{
		TabFileEx file = new TabFileEx(bytes);
		dicFreeVip.Clear();
		for (int i = 2; i <= file.rows; i++)
		{
			FreeVipInfo info = new FreeVipInfo();
			info.nId = file.GetInteger(i, "nId");
			info.nType = file.GetInteger(i, "nId");
			info.nValue = file.GetInteger(i, "nValue");
			// Converts the literal two-character sequence \n in the config text into a real line
			// break.
			info.mDesc = file.GetString(i, "Desc").Replace("\\n", "\n");
			info.iconName = file.GetString(i, "IconName");
			string[] itemstrs = file.GetString(i, "szItems").Split(';');
			info.mRewards = new List<CommonMaterialData>();
			for (int j = 0; j < itemstrs.Length; j++)
			{
				if (!string.IsNullOrEmpty(itemstrs[j]))
				{
					string[] strs = itemstrs[j].Split(',');
					CommonMaterialData item = ItemSetting.ParseCommonItemData(strs);
					info.mRewards.Add(item);
				}
			}
			dicFreeVip.Add(info.nId, info);
		}
	}

	public Dictionary<int, FreeVipInfo> GetDicFreeVip()
	{
		return dicFreeVip;
	}

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public FreeVipInfo GetFreeVipInfoById(int nId)
	{
		if (dicFreeVip.ContainsKey(nId))
		{
			return dicFreeVip[nId];
		}
		return null;
	}

	/// <summary>
	/// Returns the first entry, in dictionary enumeration order, whose task value is 1, or null if
	/// there is none.
	/// </summary>
	public FreeVipInfo GetFreeVipRewardCanGet()
	{
		foreach (KeyValuePair<int, FreeVipInfo> kv in dicFreeVip)
		{
			// Entries with no icon are never offered, whatever their task value.
			if (string.IsNullOrEmpty(kv.Value.iconName))
			{
				continue;
			}
			int task = Player.me.GetTaskValue(FreeVipGroupId, kv.Value.nId);
			if (task == 1)
			{
				return kv.Value;
			}
		}

		return null;
	}

	public void GetFreeVip(int nId)
	{
		RemoteProcedureCall.CallServerScript("FreeVipCmd", "GetAward", nId);
	}

	/// <summary>
	/// On success it closes the main UI's free VIP display if the main UI exists, shows a tip and
	/// broadcasts Key_GetFreeVipRewardCallback. -1 and -2 show fixed tips, and other codes are
	/// logged.
	/// </summary>
	public void GetFreeVipAward_C2(int nResult)
	{
		if (nResult == 0)
		{
			if (UIManager.Instance.mUIMain != null)
			{
				UIManager.Instance.mUIMain.CloseFreeVip();
			}

			UIManager.Instance.PushScreenTip("領取成功");
			Messenger.Broadcast("Key_GetFreeVipRewardCallback");
		}
		else if (nResult == -1)
		{
			UIManager.Instance.PushScreenTip("你已經領取完了");
		}
		else if (nResult == -2)
		{
			UIManager.Instance.PushScreenTip("你還不能領取");
		}
		else
		{
			Debug.LogErrorFormat("single result:{0}", nResult);
		}
	}

	/// <summary>
	/// Expects a Lua table with numeric nId and nRemainTime fields. Nothing is shown when the main
	/// UI is absent.
	/// </summary>
	public void FreeVipNotify_C2(System.Object data)
	{
		if (UIManager.Instance.mUIMain != null)
		{
			LuaInterface.LuaTable table = data as LuaTable;
			int nId = (int)((double)table["nId"]);
			int time = (int)((double)table["nRemainTime"]);
			UIManager.Instance.mUIMain.ShowFreeVip(nId, time);
		}
	}

    /// <summary>
    /// Wulin sub-activity kinds. The numbers are matched against the Type column in
    /// LoadWulinTypeData.
    /// </summary>
    public enum eWulinType
    {
        None = 0,
        Recharge = 1,
        FireWorks = 2,
        Integral = 3,
		RechargeRank = 4,
		ConsumeRank = 5,
    }

    //武林积分活动
    public class IntegralWayData
    {
        /// <summary>
        /// The fields below are filled in the fixed positional order used by
        /// ParseWulinIntegralData.
        /// </summary>
        public string IconName;
        public string WayName;
        public string WayDes;
        public int Score;
        public int Limit;
        public int TaskId;
        public eIntegralWayType WayType;

        /// <summary>
        /// Read live from the player's Wulin task group, so it reflects the latest server value
        /// without reparsing.
        /// </summary>
        public int CompletionTimes
        {
            get
            {
                return Player.me.GetTaskValue(WulinGroupId, TaskId);
            }
        }
    }

    /// <summary>
    /// RewardIndex is 1-based, following the order of tbRewards.
    /// </summary>
    public class IntegralRewardData
    {
        public int RewardIndex;
        public int RequireScore;
        public int TaskId;
        public List<CommonMaterialData> Rewards;

        /// <summary>
        /// Task value 2 in the Wulin group is read as already claimed.
        /// </summary>
        public bool HasGotReward
        {
            get
            {
                return Player.me.GetTaskValue(WulinGroupId, TaskId) == 2;
            }
        }

        /// <summary>
        /// Task value 1 is read as claimable, so the two flags are never true together.
        /// </summary>
        public bool CanGetReward
        {
            get
            {
                return Player.me.GetTaskValue(WulinGroupId, TaskId) == 1;
            }
        }
    }

    public enum eIntegralWayType
    {
        None = 0,
        BuyFireworks = 1,
        GotoTreasure = 2,
        GotoExpMap = 3,
        GotoSmallWorldBoss = 4,
        GotoWoldBoss = 5,
    }

    //武林天下--充值
    private List<CommonMaterialData> mWulinRechargeRewardData = new List<CommonMaterialData>();
    /// <summary>
    /// Task id whose value is the recharge progress; it is set by ParseWulinRechargeData.
    /// </summary>
    private int mWulinRechargeTaskId;
    private int mWulinRechargeRewardTaskId;

    /// <summary>
    /// Returns the internal list. It is cleared and refilled on the next ParseWulinRechargeData, so
    /// a caller's reference sees those changes.
    /// </summary>
    public List<CommonMaterialData> RequestWulinRechargeRewards()
    {
        return mWulinRechargeRewardData;
    }

    /// <summary>
    /// Target taken from nMax in the last parsed recharge table.
    /// </summary>
    public int WulinRechargeNeedRecharge
    {
		get;
		private set;
    }

    /// <summary>
    /// Current recharge progress, read live from the Wulin task group.
    /// </summary>
    public int WulinRechargeRechargeNum
    {
        get
        {
            return Player.me.GetTaskValue(WulinGroupId, mWulinRechargeTaskId);
        }
    }

    /// <summary>
    /// Uses the same 2 and 1 meaning as IntegralRewardData, applied to the reward task id.
    /// </summary>
    public bool HasGotWulinRechargeReward
    {
        get
        {
            return Player.me.GetTaskValue(WulinGroupId, mWulinRechargeRewardTaskId) == 2;
        }
    }

    public bool CanGetWulinRechargeReward
    {
        get
        {
            return Player.me.GetTaskValue(WulinGroupId, mWulinRechargeRewardTaskId) == 1;
        }
    }

    public int WulinRechargeRewardTaskId
    {
        get
        {
            return mWulinRechargeRewardTaskId;
        }
    }

    /// <summary>
    /// Expects numeric fields nTaskIdRecharge, nTaskIdReward and nMax, plus a 1-based array
    /// tbRewards of reward tables. It finishes by caching the round and broadcasting a refresh.
    /// </summary>
    public void ParseWulinRechargeData(LuaInterface.LuaTable table)
    {
        mWulinRechargeRewardData.Clear();
        mWulinRechargeTaskId = (int)((double)table["nTaskIdRecharge"]);
        mWulinRechargeRewardTaskId = (int)((double)table["nTaskIdReward"]);
        WulinRechargeNeedRecharge = (int)((double)table["nMax"]);
        var rewards = table["tbRewards"] as LuaInterface.LuaTable;
        // LuaTable arrays are 1-based, so element i + 1 is read for i from 0 to Count - 1.
        for (int i = 0; i < rewards.Count; i++)
        {
            var rewardTable = rewards[i + 1] as LuaInterface.LuaTable;
            mWulinRechargeRewardData.Add(ParseRewardData(rewardTable));
        }

		NoticeUpdateWulinActData(eWulinType.Recharge);
    }

	/// <summary>
	/// Reads a positional reward table. An item reward takes six entries: type, genre, detail type,
	/// particular, level, then count. Any other type takes two: type, then count.
	/// </summary>
	private CommonMaterialData ParseRewardData(LuaTable table)
	{
		int index = 1;
		var reward = new CommonMaterialData();
		reward.materialType = (eRewardType)((int)((double)table[index++]));
		// Only item rewards carry an ItemIndex, so the position of the count depends on this
		// check. For an item it is read at 6, otherwise at 2.
		if (reward.materialType == eRewardType.REWARD_Type_Item)
		{
			reward.itemIndex = new ItemIndex();
			reward.itemIndex.nGenre = (int)((double)table[index++]);
			reward.itemIndex.nDetailType = (int)((double)table[index++]);
			reward.itemIndex.nParticular = (int)((double)table[index++]);
			reward.itemIndex.nLevel = (int)((double)table[index++]);
		}
		reward.materialNum = (int)((double)table[index++]);
		return reward;
	}

    //武林天下--元宝
    private List<CommonMaterialData> mWulinFireworksRewardData = new List<CommonMaterialData>();
    /// <summary>
    /// Single display item parsed from tbItem; it uses the same layout as the rewards.
    /// </summary>
    private CommonMaterialData mWulinFireworksShowItem;

    /// <summary>
    /// Stays null until ParseWulinFireWorksData has run.
    /// </summary>
    public CommonMaterialData WulinFireworksShowItem
    {
        get
        {
            return mWulinFireworksShowItem;
        }
    }

    public List<CommonMaterialData> GetWulinFireworksRewards()
    {
        return mWulinFireworksRewardData;
    }


    /// <summary>
    /// Currency type and amount of the fireworks cost, both read from the two-entry tbCost table.
    /// </summary>
    public eCurrencyType WulinFireWorksCurrencyType
    {
		get;
		private set;
	}
	public int WulinFireWokdsCurrencyNum
    {
		get;
		private set;
	}

    /// <summary>
    /// Reads tbCost as {currency type, amount}, tbItem as one reward and tbRewards as a 1-based
    /// list. It then caches the round and broadcasts a refresh.
    /// </summary>
    public void ParseWulinFireWorksData(LuaInterface.LuaTable table)
    {
        var costInfo = table["tbCost"] as LuaInterface.LuaTable;
		WulinFireWorksCurrencyType = (eCurrencyType)((int)((double)costInfo[1]));
		WulinFireWokdsCurrencyNum = (int)((double)costInfo[2]);

        var showItemTable = table["tbItem"] as LuaInterface.LuaTable;
        mWulinFireworksShowItem = ParseRewardData(showItemTable);

        mWulinFireworksRewardData.Clear();
        var rewards = table["tbRewards"] as LuaInterface.LuaTable;
        for (int i = 0; i < rewards.Count; i++)
        {
            var rewardTable = rewards[i + 1] as LuaInterface.LuaTable;
            mWulinFireworksRewardData.Add(ParseRewardData(rewardTable));
        }

		NoticeUpdateWulinActData(eWulinType.FireWorks);
    }

    //武林天下--积分
    private List<IntegralWayData> mWulinIntegralWayData = new List<IntegralWayData>();
    /// <summary>
    /// Replaced as a whole on each ParseWulinIntegralData call.
    /// </summary>
    private List<IntegralRewardData> mWulinIntegralRewardData = new List<IntegralRewardData>();
    /// <summary>
    /// Task id whose value in the Wulin group is the total score.
    /// </summary>
    private int mWulinIntegralTaskId;

    /// <summary>
    /// Live total score; compare it with RequireScore on each reward entry.
    /// </summary>
    public int IntegralTotalScore
    {
        get
        {
            return Player.me.GetTaskValue(WulinGroupId, mWulinIntegralTaskId);
        }
    }

    public int IntegralTaskId
    {
        get
        {
            return mWulinIntegralTaskId;
        }
    }

    public List<IntegralWayData> GetIntegralWayList()
    {
        return mWulinIntegralWayData;
    }

    public List<IntegralRewardData> GetIntegralRewardList()
    {
        return mWulinIntegralRewardData;
    }

    /// <summary>
    /// Each task entry is a positional table in the order task id, description, score, icon, name,
    /// limit and way type. Each reward entry is {task id, required score, reward list}.
    /// </summary>
    public void ParseWulinIntegralData(LuaInterface.LuaTable table)
    {
        mWulinIntegralTaskId = (int)((double)table["nTaskIdPoint"]);

        mWulinIntegralWayData.Clear();
        var tasks = table["tbTasks"] as LuaInterface.LuaTable;
        for (int i = 0; i < tasks.Count; i++)
        {
            var taskTable = tasks[i + 1] as LuaInterface.LuaTable;
            var index = 1;
            var taskData = new IntegralWayData();
            taskData.TaskId = (int)((double)taskTable[index++]);
            taskData.WayDes = (string)taskTable[index++];
            taskData.Score = (int)((double)taskTable[index++]);
            taskData.IconName = (string)taskTable[index++];
            taskData.WayName = (string)taskTable[index++];
            taskData.Limit = (int)((double)taskTable[index++]);
            taskData.WayType = (eIntegralWayType)((int)((double)taskTable[index++]));
            mWulinIntegralWayData.Add(taskData);
        }

        // Both lists are cleared before refilling, so the collections returned by the Get methods
        // are reused in place.
        mWulinIntegralRewardData.Clear();
        var rewards = table["tbRewards"] as LuaInterface.LuaTable;
        for (int i = 0; i < rewards.Count; i++)
        {
            var rewardTable = rewards[i + 1] as LuaInterface.LuaTable;
            var index = 1;
            var rewardData = new IntegralRewardData();
            rewardData.RewardIndex = i + 1;
            rewardData.TaskId = (int)((double)rewardTable[index++]);
            rewardData.RequireScore = (int)((double)rewardTable[index++]);
            rewardData.Rewards = new List<CommonMaterialData>();
            var rewardList = rewardTable[index++] as LuaInterface.LuaTable;
            for (int j = 0; j < rewardList.Count; j++)
            {
                var reward1 = rewardList[j + 1] as LuaInterface.LuaTable;
                rewardData.Rewards.Add(ParseRewardData(reward1));
            }
            mWulinIntegralRewardData.Add(rewardData);
        }

		NoticeUpdateWulinActData(eWulinType.Integral);
    }

	//武林天下-排行榜，充值与消费一样的情况，用了同一个界面，仅仅是策划配置文件不一样，这个文件是走了同样的流程
	public class WulinRankData
	{
		/// <summary>
		/// Inclusive rank range covered by RewardList.
		/// </summary>
		public int FirstRank;
		public int LastRank;
		public List<CommonMaterialData> RewardList;
	}

	/// <summary>
	/// The shared shape for the recharge rank and the consume rank, keyed by the client index of
	/// its Wulin type.
	/// </summary>
	public class WulinRankTypeData
	{
		public int ClientIndex;
		public int TaskId;
		public int MiniLimit;
		public int ModelId;
		public List<WulinRankData> RankDatas;

		/// <summary>
		/// Live value from the Wulin group for TaskId, the recharge or consume task chosen at parse
		/// time.
		/// </summary>
		public int Progress
		{
			get
			{
				return Player.me.GetTaskValue(WulinGroupId, TaskId);
			}
		}

	}
    /// <summary>
    /// Each parse replaces the entry for that client index.
    /// </summary>
    private Dictionary<int, WulinRankTypeData> mWulinRankDatas = new Dictionary<int, WulinRankTypeData>();

	/// <summary>
	/// Returns null until the matching rank table has been parsed.
	/// </summary>
	public WulinRankTypeData GetWulinRankTypeData(int clientIndex)
	{
		WulinRankTypeData data = null;
		mWulinRankDatas.TryGetValue(clientIndex, out data);
		return data;
	}

    /// <summary>
    /// Both rank entry points share ParseWulinRankData and differ only in the type passed.
    /// </summary>
    public void ParseWulinRechargeRankData(LuaInterface.LuaTable table)
	{
		ParseWulinRankData(table, eWulinType.RechargeRank);
		NoticeUpdateWulinActData(eWulinType.RechargeRank);
	}

    public void ParseWulinConsumeRankData(LuaInterface.LuaTable table)
	{
		ParseWulinRankData(table, eWulinType.ConsumeRank);
		NoticeUpdateWulinActData(eWulinType.ConsumeRank);
	}
	
    /// <summary>
    /// Needs the Wulin type config for this type: if LoadWulinTypeData has no matching row,
    /// wulinTypeData is null and the next access throws. Each tbRewards entry is {first rank, last
    /// rank, reward list}.
    /// </summary>
    private void ParseWulinRankData(LuaInterface.LuaTable table, eWulinType wulinType)
	{
		var wulinTypeData = GetWulinTypeData(wulinType);
        WulinRankTypeData data = new WulinRankTypeData();
		// The recharge rank reads nTaskIdRecharge; every other type reads nTaskIdConsume.
		if (wulinTypeData.WulinType == eWulinType.RechargeRank)
			data.TaskId = (int)((double)table["nTaskIdRecharge"]);
		else
			data.TaskId = (int)((double)table["nTaskIdConsume"]);
		data.MiniLimit = (int)((double)table["nMin"]);
		data.ModelId = (int)((double)table["nModelId"]);
        data.RankDatas = new List<WulinRankData>();
        LuaTable tbRewards = table["tbRewards"] as LuaInterface.LuaTable;
        for (int i = 0; i < tbRewards.Count; i++)
        {
            var tbReward = tbRewards[i + 1] as LuaInterface.LuaTable;
            var rankData = new WulinRankData();
            int index = 1;
            rankData.FirstRank = (int)((double)tbReward[index++]);
            rankData.LastRank = (int)((double)tbReward[index++]);
            rankData.RewardList = new List<CommonMaterialData>();
            var rewardList = tbReward[index++] as LuaInterface.LuaTable;
            for (int j = 0; j < rewardList.Count; j++)
            {
                var tbItem = rewardList[j + 1] as LuaInterface.LuaTable;
                rankData.RewardList.Add(ParseRewardData(tbItem));
            }
            data.RankDatas.Add(rankData);
        }

		data.ClientIndex = wulinTypeData.ClientIndex;
		mWulinRankDatas[data.ClientIndex] = data;
	}


    /// <summary>
    /// One row of the Wulin type table. ClientIndex is the key used with UIHelper and activeSubAct.
    /// </summary>
    public class WulinTypeData
    {
        public int ClientIndex;
        public eWulinType WulinType;
        public int RankId;
		public string WealName;
        public string BgAbName;
        public string BgResName;
    }

	/// <summary>
	/// Model and effect assets for a ModelId, matched against WulinRankTypeData.ModelId.
	/// </summary>
	public class ModelInfo
	{
		public int ModelId;
		public string ModelAbName;
		public string ModelResName;
		public string EffectAbName;
		public string EffectResName;
		public Vector3 EffectOffset;
	}

    private Dictionary<int, WulinTypeData> mWulinTypeData = new Dictionary<int, WulinTypeData>();
    /// <summary>
    /// The award id current when each type's data was last handled. GetWulinActData compares
    /// against it to skip a server request within the same round.
    /// </summary>
    private Dictionary<eWulinType, int> mWulinCacheRoundAwardId = new Dictionary<eWulinType, int>();
	/// <summary>
	/// Weal type used with UIHelper.GetAwardId, UIHelper.GetWealId and activeSubAct for all Wulin
	/// sub-activities.
	/// </summary>
	public const int WulinWealType = 5;
	private Dictionary<int, ModelInfo> mWulinRankModelInfo = new Dictionary<int, ModelInfo>();

    /// <summary>
    /// Data starts at row 3. A repeated ClientIndex overwrites the earlier row.
    /// </summary>
    public void LoadWulinTypeData(byte[] data)
    {
        var file = new TabFileEx(data);
        for (int i = 3; i <= file.rows; i++)
        {
            var info = new WulinTypeData();
            info.WulinType = (eWulinType)file.GetInteger(i, "Type");
            info.ClientIndex = file.GetInteger(i, "ClientIndex");
            info.RankId = file.GetInteger(i, "RankId");
            info.WealName = file.GetString(i, "WealName");
            info.BgAbName = file.GetString(i, "BgAbName");
            info.BgResName = file.GetString(i, "BgResName");
            mWulinTypeData[info.ClientIndex] = info;
        }
    }

	/// <summary>
	/// Task group holding every Wulin task value read in this class.
	/// </summary>
	public const int WulinGroupId = 4426;

	/// <summary>
	/// Data starts at row 2. A repeated ModelId overwrites the earlier row.
	/// </summary>
	public void LoadWulinRankModelInfo(byte[] data)
	{
		var file = new TabFileEx(data);
		for (int i = 2; i <= file.rows; i++)
		{
			ModelInfo modelInfo = new ModelInfo();
			modelInfo.ModelId = file.GetInteger(i, "ModelId");
			modelInfo.ModelAbName = file.GetString(i, "ModelAbName");
			modelInfo.ModelResName = file.GetString(i, "ModelResName");
			modelInfo.EffectAbName = file.GetString(i, "EffectAbName");
			modelInfo.EffectResName = file.GetString(i, "EffectResName");
			modelInfo.EffectOffset = UIHelper.String2Vector3(file.GetString(i, "EffectOffset"));
			mWulinRankModelInfo[modelInfo.ModelId] = modelInfo;
		}
	}

    public WulinTypeData GetWulinTypeData(int clientIndex)
    {
        WulinTypeData data = null;
        mWulinTypeData.TryGetValue(clientIndex, out data);
        return data;
    }

	/// <summary>
	/// Linear scan that returns the first entry of the given kind, or null. It serves as the lookup
	/// from kind to client index.
	/// </summary>
	public WulinTypeData GetWulinTypeData(eWulinType wulinType)
	{
		var enumerator = mWulinTypeData.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value.WulinType == wulinType)
				return enumerator.Current.Value;
		}
		return null;
	}

	/// <summary>
	/// Returns null for an unknown model id.
	/// </summary>
	public ModelInfo GetWulinRankModelInfo(int id)
	{
		ModelInfo modelInfo;
		mWulinRankModelInfo.TryGetValue(id, out modelInfo);
		return modelInfo;
	}

	/// <summary>
	/// Lists the client indexes whose Wulin sub-activity is active. The list is empty when the main
	/// UI is absent.
	/// </summary>
	public List<int> GetOpenedWulinActs()
	{
		var main = UIManager.Instance.mUIMain;
		var result = new List<int>();

		var enumerator = mWulinTypeData.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (main)
			{
				var res = UIManager.Instance.mUIMain.activeSubAct(WulinWealType, enumerator.Current.Key);
				if (res)
					result.Add(enumerator.Current.Key);
			}
		}

		return result;
	}

    /// <summary>
    /// Requests fresh data only when the round's award id has changed since the last parse, and
    /// otherwise rebroadcasts the cached data. Unknown types do nothing.
    /// </summary>
    public void GetWulinActData(eWulinType wulinType)
    {
		// -1 when nothing is cached, so the first call differs from any award id other than -1 and
		// goes to the server.
		int currentAwardId = -1;
		if (mWulinCacheRoundAwardId.ContainsKey(wulinType))
			currentAwardId = mWulinCacheRoundAwardId[wulinType];

		int refreshAwardId = 0;
		var wulinTypeData = GetWulinTypeData(wulinType);
		if (wulinTypeData != null)
		{
			refreshAwardId = UIHelper.GetAwardId(WulinWealType, wulinTypeData.ClientIndex);
			if (currentAwardId != refreshAwardId)
			{
				// The reply is expected to come back through one of the Parse methods, which
				// updates the cache through NoticeUpdateWulinActData.
				RemoteProcedureCall.CallServerScript("WealCmd", "ApplyDataInfo", UIHelper.GetWealId(WulinWealType, wulinTypeData.ClientIndex));
			}
			else
			{
				NoticeUpdateWulinActData(wulinType);
			}
		}
    }

    /// <summary>
    /// Records the current award id for the type, if it is configured, and then broadcasts
    /// Key_WulinRefreshData with the type. The broadcast happens even when no config was found.
    /// </summary>
    private void NoticeUpdateWulinActData(eWulinType wulinType)
    {
		var awardId = 0;
		var wulinTypeData = GetWulinTypeData(wulinType);
		if (wulinTypeData != null)
		{
			awardId = UIHelper.GetAwardId(WulinWealType, wulinTypeData.ClientIndex);
			mWulinCacheRoundAwardId[wulinType] = awardId;
		}

		Messenger<eWulinType>.Broadcast("Key_WulinRefreshData", wulinType);
    }
}
