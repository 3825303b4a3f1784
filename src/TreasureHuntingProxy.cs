/*
 * Reads and requests treasure-hunt draws for the local player. Counters and timestamps are task
 * values under TASK_GROUP, read through Player.me.GetTaskValue. The per-type setup comes from the
 * Lua RandAward script and is cached in dicRandtypeInfos. GetRandTypeInfo must therefore run
 * before GetNextFreeTime, CheckCanFree or GetFreeCount, which index that cache directly. A draw
 * goes out through ApplyReward. ApplyAward_S2c turns a result code into a currency prompt, an
 * error tip or a Key_ApplyAwardResult broadcast. getFreeItem builds the bonus item shown with a
 * result.
 */
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class TreasureHuntingProxy
{
	/// <summary>
	/// One draw type as read from RandAward.GetRandType; nNextFreeTimeTaskId and nBuyCountTaskId
	/// are task indexes inside TASK_GROUP, not values.
	/// </summary>
	public class RandTypeInfo
	{
		public int nType;

		public int nNextFreeTimeTaskId;

		public int nBuyCountTaskId;

		/// <summary>
		/// A negative value makes CheckCanFree refuse the timed free draw; zero or below makes
		/// GetFreeCount count purchased draws only.
		/// </summary>
		public int nFreeTime;

		public int nCost;

		public int nCount;
	}

	/// <summary>
	/// Which record list a Key_ApplyTreasureRecordList broadcast carries; UITreasureHunting pages
	/// type 1 through ApplyRecordList and type 2 through ApplyPlayerRecordList.
	/// </summary>
	public enum eTreasureState
	{
		TreasureState_GPrime = 1,
		TreasureState_StarDestiny = 2,
	}

	/// <summary>
	/// One page of records; UITreasureHunting clamps curPage into 1..maxPage before showing it.
	/// </summary>
	public class RecordInfo
	{
		public int curPage;

		public int maxPage;

		public string[] mRecordList;
	}

	public static int TASK_GROUP = 4426;

	public static int TYPE_RAND_SOLO = 1;

	public static int TYPE_RAND_MUTI = 2;

	public static int TYPE_RAND_50 = 3;

	public static int TASK_ID_LUCKCOUNT = 1;

	public static int TASK_ID_RANDCOUNT = 2;

	public static int TASK_ID_REWARDSTATE = 3;

	/// <summary>
	/// Filled only by GetRandTypeInfo; lookups by draw type index it directly, so an absent type
	/// throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<int, TreasureHuntingProxy.RandTypeInfo> dicRandtypeInfos = new Dictionary<int, TreasureHuntingProxy.RandTypeInfo>();

	/// <summary>
	/// Indexed by ApplyAward_S2c with the absolute value of nResult + 1, so result -2 picks entry 1
	/// and -3 picks entry 2; -1 is handled before this lookup.
	/// </summary>
	public static string[] ApplyAwardError = new string[]
	{
		"貨幣不足",
		"未找到隨機池",
		"背包空間不足"
	};

	public static int GetLuckyCount()
	{
		return Player.me.GetTaskValue(TreasureHuntingProxy.TASK_GROUP, TreasureHuntingProxy.TASK_ID_LUCKCOUNT);
	}

	public static int GetRandCount()
	{
		return Player.me.GetTaskValue(TreasureHuntingProxy.TASK_GROUP, TreasureHuntingProxy.TASK_ID_RANDCOUNT);
	}

	public static int GetNextFreeTime(int nType)
	{
		return Player.me.GetTaskValue(TreasureHuntingProxy.TASK_GROUP, TreasureHuntingProxy.dicRandtypeInfos[nType].nNextFreeTimeTaskId);
	}

	public static int GetRewardState()
	{
		return Player.me.GetTaskValue(TreasureHuntingProxy.TASK_GROUP, TreasureHuntingProxy.TASK_ID_REWARDSTATE);
	}

	public static Dictionary<int, TreasureHuntingProxy.RandTypeInfo> GetRandTypeInfo()
	{
		// Lua numbers arrive as double, so keys and fields are unboxed as double and truncated to
		// int.
		LuaTable luaTable = LuaScriptMgr.Instance.CallTableFunction<LuaTable>("RandAward", "GetRandType", new object[0]);
		IEnumerator enumerator = luaTable.Keys.GetEnumerator();
		// Cleared before refilling so types missing from the latest Lua table do not linger in the
		// cache.
		TreasureHuntingProxy.dicRandtypeInfos.Clear();
		while (enumerator.MoveNext())
		{
			int type = (int)((double)enumerator.Current);
			LuaTable typeTable = luaTable[type] as LuaTable;
			TreasureHuntingProxy.RandTypeInfo randTypeInfo = new TreasureHuntingProxy.RandTypeInfo();
			randTypeInfo.nType = type;
			randTypeInfo.nNextFreeTimeTaskId = (int)((double)typeTable["nNextFreeTimeTaskId"]);
			randTypeInfo.nBuyCountTaskId = (int)((double)typeTable["nBuyCountTaskId"]);
			randTypeInfo.nFreeTime = (int)((double)typeTable["nFreeTime"]);
			randTypeInfo.nCost = (int)((double)typeTable["nCost"]);
			randTypeInfo.nCount = (int)((double)typeTable["nCount"]);
			TreasureHuntingProxy.dicRandtypeInfos.Add(randTypeInfo.nType, randTypeInfo);
		}
		return TreasureHuntingProxy.dicRandtypeInfos;
	}

	/// <summary>
	/// A positive purchased-count task value wins first. Otherwise a negative nFreeTime refuses.
	/// Else a next-free timestamp of 0 or one not later than GameUtils.GetTime() allows the draw.
	/// Example: stored 1000 with time 1000 gives true, with time 999 false.
	/// </summary>
	public static bool CheckCanFree(int nType)
	{
		if (Player.me.GetTaskValue(TreasureHuntingProxy.TASK_GROUP, TreasureHuntingProxy.dicRandtypeInfos[nType].nBuyCountTaskId) > 0)
		{
			return true;
		}
		int nFreeTime = TreasureHuntingProxy.dicRandtypeInfos[nType].nFreeTime;
		if (nFreeTime < 0)
		{
			return false;
		}
		int taskValue = Player.me.GetTaskValue(TreasureHuntingProxy.TASK_GROUP, TreasureHuntingProxy.dicRandtypeInfos[nType].nNextFreeTimeTaskId);
		return taskValue == 0 || taskValue <= GameUtils.GetTime();
	}

	/// <summary>
	/// Adds one timed free draw to the purchased count once the cooldown has passed. Example: buy
	/// count 2, nFreeTime 600, next-free time past gives 3; with nFreeTime 0 the result stays 2.
	/// Unlike CheckCanFree, zero also skips the timer here.
	/// </summary>
	public static int GetFreeCount(int nType)
	{
		int buyCount = Player.me.GetTaskValue(TreasureHuntingProxy.TASK_GROUP, TreasureHuntingProxy.dicRandtypeInfos[nType].nBuyCountTaskId);
		int nFreeTime = TreasureHuntingProxy.dicRandtypeInfos[nType].nFreeTime;
		if (nFreeTime <= 0)
		{
			return buyCount;
		}
		int nextFreeTime = Player.me.GetTaskValue(TreasureHuntingProxy.TASK_GROUP, TreasureHuntingProxy.dicRandtypeInfos[nType].nNextFreeTimeTaskId);
		if (nextFreeTime == 0 || nextFreeTime <= GameUtils.GetTime())
		{
			return buyCount + 1;
		}
		return buyCount;
	}

	/// <summary>
	/// Only sends the request and returns nothing; the outcome is handled separately by
	/// ApplyAward_S2c.
	/// </summary>
	public static void ApplyReward(int nType)
	{
		Networking.RemoteProcedureCall.CallServerScript("RequestrandawardCmd", new object[]
		{
			"ApplyAward",
			nType
		});
	}

	/// <summary>
	/// 0 means success and forwards the award id table to Key_ApplyAwardResult listeners; -1 opens
	/// the XIANYU shortfall prompt; any other code shows an ApplyAwardError entry as a screen tip.
	/// </summary>
	public static void ApplyAward_S2c(int nResult, object awardIds)
	{
		if (nResult == -1)
		{
			UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU, "");
			return;
		}
		if (nResult != 0)
		{
			UIManager.Instance.PushScreenTip(TreasureHuntingProxy.ApplyAwardError[Mathf.Abs(nResult + 1)]);
			return;
		}
		LuaTable luaTable = awardIds as LuaTable;
		Messenger<LuaTable>.Broadcast("Key_ApplyAwardResult", luaTable);
	}

	public static CommonMaterialData getFreeItem(int nType)
	{
		CommonMaterialData result = default(CommonMaterialData);
		// Expects a Lua array of group, type, level and intensify. With fewer than four entries
		// the default struct is returned, and ShowResult skips the bonus slot because its
		// materialType is not REWARD_Type_Item.
		LuaTable luaTable = LuaScriptMgr.Instance.CallTableFunction<LuaTable>("RandAward", "GetFreeItem", new object[0]);
		if (luaTable.Count >= 4)
		{
			int groupId = (int)((double)luaTable[1]);
			int typeId = (int)((double)luaTable[2]);
			int level = (int)((double)luaTable[3]);
			int intensify = (int)((double)luaTable[4]);
			ItemIndex itemIndex = ItemIndex.CreateNew(groupId, typeId, level, intensify);
			result = default(CommonMaterialData);
			result.materialType = eRewardType.REWARD_Type_Item;
			result.itemIndex = itemIndex;
			// nType only sets the amount and is not passed to Lua: type 1 gives 1, type 2 gives
			// 10, any other type gives 50.
			if (nType == 1)
			{
				result.materialNum = 1;
			}
			else if (nType == 2)
			{
				result.materialNum = 10;
			}
			else
			{
				result.materialNum = 50;
			}
		}
		return result;
	}
}
