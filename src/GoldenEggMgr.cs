/*
 * Holds client-side state for the egg-smashing activity: the static methods send "ZaDanCmd" server
 * calls, and the S2c methods turn the Lua-table replies into C# lists and then broadcast a
 * Messenger key so listeners can redraw. S2cApplyActInfo fills the cost item, preview rewards,
 * reward tiers and nModelId. S2cSmashingRecord fills the record lines. GetModelInfo then looks up
 * nModelId in the table loaded by LoadRankModelInfo. The static task-id helpers map egg positions
 * and reward tiers onto task values in TaskGroupId.
 */
using Networking;
using System.Collections.Generic;

public class GoldenEggMgr
{
	/// <summary>
	/// Keyed by the ModelId column; filled only by LoadRankModelInfo.
	/// </summary>
	private Dictionary<int, ModelInfo> dicModelInfo = new Dictionary<int, ModelInfo>();
	public static int nClientIndex = 1;
	public static int nWealType = 8;
	public static int nRankId = 21;
	public static int TaskGroupId = 4457;

	public static int TASK_ID_ZaDanTotalNum = 1;
	public static int TASK_ID_ZaDanLunNum = 2;
	
	/// <summary>
	/// taskid对应的timesid
	/// </summary>
	public static int TASK_DAN_POS1(int nIndex)
	{
		// Egg position N (1-based) maps to task id N + 2, e.g. position 1 reads task 3.
		return nIndex + 2;
	}
	/// <summary>
	/// 0 or 1 or 2
	/// </summary>
	/// <param name="taskid"></param>
	public static int EggState(int taskid)
	{
		// Adds TSK_GROUP_STEP (20), so tier task 5 reads its status from task 25.
		return TSK_GROUP_STEP + taskid;
	}
	
	public CommonMaterialData mCostItem;
	public List<CommonMaterialData> mPreviewItemList;
	public class EggWeal
	{
		public int nTaskId;
		public List<CommonMaterialData> mItemList;
		public int nNeedNum;
	}
	public List<EggWeal> mEggWealItemList;
	public List<string> mRecordList;

	private int nModelId = 1;

	public GoldenEggMgr() { }

	private static int TSK_GROUP_STEP = 20;
	private static GoldenEggMgr inst = null;
	public static GoldenEggMgr Instance
	{
		get
		{
			// Lazily created on first access; the public constructor still allows other instances.
			if (inst == null)
			{
				inst = new GoldenEggMgr();
			}
			return inst;
		}
	}
	public static void GetGoldenEggInfo()
	{
		Networking.RemoteProcedureCall.CallServerScript("ZaDanCmd", new object[]{"ApplyActInfo"});
	}

	public static void SmashEgg(int nType, int nPos)
	{
		RemoteProcedureCall.CallServerScript("ZaDanCmd", new object[]{"ApplyZaDan", nType, nPos});
	}

	public void S2cApplyActInfo(object needItem, object tbDisplayItems, object tbDangweiReward)
	{
		LuaInterface.LuaTable needitem = needItem as LuaInterface.LuaTable;
		mCostItem = ItemSetting.ParseItemByLua(needitem);

		mPreviewItemList = new List<CommonMaterialData>();
		needitem = tbDisplayItems as LuaInterface.LuaTable;
		// Lua numbers arrive boxed as double, so they are unboxed as double before narrowing to
		// int.
		nModelId = (int)(double)needitem["nModelId"];
		needitem = needitem["rewards"] as LuaInterface.LuaTable;
		// Lua arrays are 1-based, so the loop runs 1..Count inclusive.
		for (int i = 1; i <= needitem.Count; ++i)
		{
			LuaInterface.LuaTable item = needitem[i] as LuaInterface.LuaTable;
			CommonMaterialData material = ItemSetting.ParseItemByLua(item);
			mPreviewItemList.Add(material);
		}
		
		needitem = tbDangweiReward as LuaInterface.LuaTable;
		mEggWealItemList = new List<EggWeal>();
		// Each key is a tier task id; value[1] is its item list and value[2] its required count.
		// The list follows the table's enumeration order, so display order is left to the caller.
		var e = needitem.GetEnumerator();
		while (e.MoveNext())
		{
			System.Collections.DictionaryEntry kv = (System.Collections.DictionaryEntry)e.Current;
			EggWeal newEgg = new EggWeal();
			newEgg.nTaskId = (int)(double)kv.Key;
			LuaInterface.LuaTable value = kv.Value as LuaInterface.LuaTable;
			newEgg.nNeedNum = (int)(double)value[2];
			value = value[1] as LuaInterface.LuaTable;
			newEgg.mItemList = new List<CommonMaterialData>();
			for (int i = 1; i <= value.Count; ++i)
			{
				LuaInterface.LuaTable item = value[i] as LuaInterface.LuaTable;
				CommonMaterialData material = ItemSetting.ParseItemByLua(item);
				newEgg.mItemList.Add(material);
			}
			mEggWealItemList.Add(newEgg);
		}
		// Sent only after every field is rebuilt, so listeners see a complete set.
		Messenger.Broadcast("Key_SmashEggGetInfo");
	}

	public static void GetSmashingRecord()
	{
		Networking.RemoteProcedureCall.CallServerScript("ZaDanCmd", new object[]{"ApplyZaDanLog"});
	}

	public void S2cSmashingRecord(object records)
	{
		// Replaced on each reply rather than appended to.
		mRecordList = new List<string>();
		LuaInterface.LuaTable list = records as LuaInterface.LuaTable;
		for (int i = 1; i <= list.Count; ++i)
		{
			string record = (string)list[i];
			mRecordList.Add(record);
		}
		Messenger.Broadcast("Key_SmashEggGetRecordInfo");
	}

	public static void GetReward(int nTaskId)
	{
		Networking.RemoteProcedureCall.CallServerScript("ZaDanCmd", new object[]{"ApplyGetRewards", nTaskId});
	}

	public void S2cApplyGetRewards()
	{
		Messenger.Broadcast("Key_SmashingEggApplyGetRewards");
	}

	public void S2cApplyZaDan(int nType, int nPos)
	{
		Messenger<int, int>.Broadcast("Key_ApplySmashingEgg", nType, nPos);
	}

	/// <summary>
	/// Clears first so a reload replaces the old table; data starts at row 2 and runs through rows
	/// inclusive. A repeated ModelId makes Dictionary.Add throw.
	/// </summary>
	public void LoadRankModelInfo(byte[] data)
	{
		TabFileEx tabFile = new TabFileEx(data);
		this.dicModelInfo.Clear();
		for (int i = 2; i <= tabFile.rows; i++)
		{
			ModelInfo modelInfo = new ModelInfo();
			modelInfo.nType = tabFile.GetInteger(i, "ModelId");
			modelInfo.abName = tabFile.GetString(i, "ModelAbName");
			modelInfo.resName = tabFile.GetString(i, "ModelResName");
			modelInfo.effectAbName = tabFile.GetString(i, "EffectAbName");
			modelInfo.effectResName = tabFile.GetString(i, "EffectResName");
			modelInfo.bindOffset = UIHelper.String2Vector3(tabFile.GetString(i, "EffectOffset"));
			modelInfo.extraStr = tabFile.GetString(i, "Des");
			this.dicModelInfo.Add(modelInfo.nType, modelInfo);
		}
	}
	
	public ModelInfo GetModelInfo()
	{
		// Returns null until a row with the current nModelId has been loaded; nModelId is 1 until
		// a reply sets it.
		if (this.dicModelInfo.ContainsKey(this.nModelId))
		{
			return this.dicModelInfo[this.nModelId];
		}
		return null;
	}
}
