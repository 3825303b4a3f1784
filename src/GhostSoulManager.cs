/*
 * Loads soul definitions from a tab file and turns each soul's level into magic attributes on the
 * local player's Npc. A soul's level is the player's task value in GhostSoulTaskGroup under the
 * soul's id, and each attribute's first value is multiplied by that level. After login or a server
 * switch every configured soul is applied once. From then on, a task value change in that group
 * swaps the previous level's bonus for the new one, but only while mIsReady is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostSoulManager : IManager {
	public enum eGhostSoulType
	{
		eWingSoul = 1,  //翅膀
		eWeaponSoul,    //武器
		eBeastSoul,     //神兽
	}
	/// <summary>
	/// Task group holding each soul's level under the soul's id; GodWeaponManager and SoulItem read
	/// the same values.
	/// </summary>
	public const int GhostSoulTaskGroup = 3174;

	public class GhostSoulInfo
	{
		public int nId;
		public eGhostSoulType nType;
		public string strName;
		public int maxLevel;
		public ItemIndex mCostItem;
		public MagicAttrib[] MagicAttrList;
		public int nBattlePoint;
	}

	/// <summary>
	/// All loaded souls keyed by nId; LoadConfig fills it and the lookups and magic methods read
	/// it.
	/// </summary>
	Dictionary<int, GhostSoulInfo> dicGhostSoul = new Dictionary<int, GhostSoulInfo> ();


	public static GhostSoulManager Instance
	{
		get;
		private set;
	}

	public GhostSoulManager()
	{
		Instance = this;
	}

	#region IManager
	public string GetName()
	{
		return "GhostSoulManager";
	}
	
	public bool Init()
	{
		Messenger<int,int>.AddListener("Key_TaskValueChange", TaskChange);
		return true;
	}
	
	public void UnInit()
	{
		Messenger<int,int>.RemoveListener("Key_TaskValueChange", TaskChange);
	}
	
	public void Update()
	{
		
	}
	
	public void OnLoginOver()
	{
		// Applies each soul's bonus for its current level; ApplyMagic skips souls still at level
		// 0.
		foreach(var info in dicGhostSoul)
		{
			ApplyMagic(info.Key);
		}
		
		mIsReady = true;
	}
	
	public void OnLogout()
	{
		mIsReady = false;
	}
	
	public void OnSwitchServer()
	{
		mIsReady = false;
	}
	
	public void OnSwitchServerOver()
	{
		mIsReady = true;
		
		foreach(var info in dicGhostSoul)
		{
			ApplyMagic(info.Key);
		}
	}
	
	public void ProtocolProcess(byte[] packet, int startIndex)
	{
	}
	#endregion

	public void LoadConfig(byte[] bytes)
	{
		TabFileEx mTabFile = new TabFileEx(bytes);
		int iMax = mTabFile.GetHeight();
		// Clearing first lets a reload replace the table; a repeated ID within one file makes
		// Dictionary.Add throw.
		dicGhostSoul.Clear ();
		//0-id   1-类型 2-名称  3-最高级 4-消耗道具  5-属性1  6-属性2  7-属性3
		for(int i = 2; i <= iMax; ++i)
		{
			GhostSoulInfo info = new GhostSoulInfo();
			info.nId = mTabFile.GetInteger(i, "ID");
			info.nType = (eGhostSoulType)mTabFile.GetInteger(i, "Type");
			info.strName = mTabFile.GetString(i, "Name");
			info.maxLevel = mTabFile.GetInteger(i, "MaxLevel");
			string[] itemString = mTabFile.GetString(i, "CostItem").Split(',');
			// With fewer than four comma separated parts mCostItem is left unset; int.Parse throws
			// on a non numeric part.
			if(itemString.Length >= 4)
			{
				info.mCostItem = ItemIndex.CreateNew(int.Parse(itemString[0]), 
				                                     int.Parse(itemString[1]), int.Parse(itemString[2]), int.Parse(itemString[3]));
			}

			List<MagicAttrib> MagicAttrList = new List<MagicAttrib>();
			for (int j = 1; j <= 3; j++) {
				string attribType = mTabFile.GetString(i, string.Format("Magic{0}Name",j));
				if( string.IsNullOrEmpty( attribType ))
				{
					// Stops at the first empty MagicN name, so a gap hides any later attribute
					// columns.
					break;
				}
				
				MagicAttrib pAttrib ;
				pAttrib.attribType     = MagicDesc.GetIdFormString( attribType );
				pAttrib.value          = new int[3];
				for( int k = 1; k <= 3; ++k )
				{
					pAttrib.value[k-1]    = mTabFile.GetInteger(i, string.Format("Magic{0}Value{1}",j,k));
				}
				MagicAttrList.Add( pAttrib );
			}
			info.MagicAttrList = MagicAttrList.ToArray();
			info.nBattlePoint = mTabFile.GetInteger(i, "BattlePoint");
			dicGhostSoul.Add(info.nId, info);
		}
	}

	public Dictionary<int, GhostSoulInfo> GetGhostSoulByType(eGhostSoulType mType)
	{
		Dictionary<int, GhostSoulInfo> mlist = new Dictionary<int, GhostSoulManager.GhostSoulInfo> ();
		foreach (var iter in dicGhostSoul)
		{
			if(mType == iter.Value.nType)
			{
				mlist.Add(iter.Key, iter.Value);
			}
		}
		return mlist;
	}

	public GhostSoulInfo GetSoulInfoById(int nId)
	{
		if(dicGhostSoul.ContainsKey(nId))
			return dicGhostSoul[nId];

		return null;
	}

	/// <summary>
	/// False until OnLoginOver or OnSwitchServerOver; TaskChange ignores events while it is false.
	/// </summary>
	private bool mIsReady;

	public void RemoveMagic(int nId)
	{
		int level = Player.me.GetTaskValue( GhostSoulTaskGroup, nId );
		// The task value already holds the new level, so the bonus to remove is the one for a
		// level lower: going from 2 to 3 removes value[0] times 2 here, and ApplyMagic then adds
		// value[0] times 3. This pairing assumes each change raises the level by one.
		level--;

		if (level < 0) return;
		GhostSoulInfo gInfo = dicGhostSoul [nId];
		Npc Npc = Player.me.GetNpc();
		for (int i = 0; i < gInfo.MagicAttrList.Length; i++) {
			MagicAttrib attrib ;
			attrib.value          = new int[3];
			attrib.attribType  = gInfo.MagicAttrList[i].attribType;
			attrib.value[0]     = gInfo.MagicAttrList[i].value[0] * level;
			attrib.value[1]     = gInfo.MagicAttrList[i].value[1];
			attrib.value[2]     = gInfo.MagicAttrList[i].value[2];
			Npc.RemoveMagicAttrib(attrib);
		}
	}

	public void ApplyMagic(int nId)
	{
		int level = Player.me.GetTaskValue( GhostSoulTaskGroup, nId );
		if (level <= 0) return;
		GhostSoulInfo gInfo = dicGhostSoul [nId];
		Npc Npc = Player.me.GetNpc();
		for (int i = 0; i < gInfo.MagicAttrList.Length; i++) {
			MagicAttrib attrib ;
			attrib.value          = new int[3];
			attrib.attribType  = gInfo.MagicAttrList[i].attribType;
			attrib.value[0]     = gInfo.MagicAttrList[i].value[0] * level;
			attrib.value[1]     = gInfo.MagicAttrList[i].value[1];
			attrib.value[2]     = gInfo.MagicAttrList[i].value[2];
			Npc.ApplyMagicAttrib(attrib);
		}
	}

	private void TaskChange(int GroupId, int taskID)
	{
		if (mIsReady == false) return;
		if (GroupId != GhostSoulTaskGroup) return;

		// Removal runs before application so the Npc ends up carrying only the new level's bonus
		// rather than both.
		RemoveMagic (taskID);
		ApplyMagic (taskID);
	}
}
