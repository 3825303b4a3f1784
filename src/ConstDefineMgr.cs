/*
 * Holds tunable game constants loaded from a key/value table into a lazily created singleton.
 * InitData walks the rows and switches on each key name, writing the value into a matching field.
 * A few keys write static fields on other classes instead. Fields keep their initializer defaults
 * unless their key is present. Helper parsers turn comma-separated text into vectors, title limits
 * and material lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ConstDefineMgr
{
	/// <summary>
	/// Created by the first read of Instance and reused after that.
	/// </summary>
	private static ConstDefineMgr mInstance;

	public int mPvpHp;

	public int mRobotVal = 5;

	public int mProTime;

	public int mReconnectTime = 15;

	public int mReconnectTimeEx = 3;

	public int mReconnectTimeEEx = 30;

	public int mCloseTime = 5;

	public bool mbShowGuildBattleEnter = true;

	public int mCityMapID = 10000;

	public int mArenaMap = 60000;

	public bool mFBSyncLoad = true;

	public int mWildExitTime = 10;

	public int mReName = -1;

	public int mShowWeaponEffect = -1;

	public bool bTransparentShader;

	public bool mNewReconnect;

	public bool mDngCloseUI;

	public bool mBattleError;

	public int mUpdateRankCount = 1;

	public bool mScSwitch = true;

	public float mAllowReconnetTime = 100f;

	public float mFollowBattleDistance = 5f;

	public int mTipsTouchMove;

	public Vector2 mNearScene = Vector2.zero;

	public Vector2 mMiddleScene = Vector2.zero;

	public Vector2 mFarScene = Vector2.zero;

	public Vector2 mCameraLim = Vector2.zero;

	public Vector3 mCameraMove = Vector3.zero;

	public Vector2 mCameraDistance = Vector2.zero;

	public Vector2 mCameraOffset = Vector2.zero;

	/// <summary>
	/// Filled from LevelUpNotShow. Only true is ever stored, so having the key is what matters.
	/// </summary>
	public Dictionary<short, bool> mNotShowLevelUpEffect = new Dictionary<short, bool>();

	public int mEquipGCLvl = 10;

	public string mPetPos;

	public string mMountPos;

	public string mClothPos;

	public int mGemMaxLevel;

	public int mRankTileMax;

	public int mLotteryMaxCount;

	public int mMaxTitleCount;

	public int mTitlePerPanelCount;

	/// <summary>
	/// Three slots, written only when the config gives exactly three values. A negative value is
	/// stored as int.MaxValue.
	/// </summary>
	public int[] optimizeTitleCount = new int[3];

	public int mMainTaskEffectLimitLevel;

	public int mtaskeffectlevellimitmin;

	public int mnewactivityopen;

	public float mRedPacketTipsDisplayTime = 300f;

	public int mAnchorPopLvlLimit;

	public int JHSLCoolDown = 20;

	public int EquipAutoDecomposeVip = 6;

	public int MaxGodEquipActiveValue = 1000;

	public float RedPacketSendIntervalTime;

	public List<CommonMaterialData> MarryAwardPreview;

	public int FreeResetSkillPointLvl;

	/// <summary>
	/// Stays null until a SklJoystickOffset row is read. After that it always has ten entries.
	/// </summary>
	public Vector2[] mSklJoystickOffset
	{
		get;
		private set;
	}

	public static ConstDefineMgr Instance
	{
		get
		{
			if (ConstDefineMgr.mInstance == null)
			{
				ConstDefineMgr.mInstance = new ConstDefineMgr();
			}
			return ConstDefineMgr.mInstance;
		}
	}

	public void InitData(List<string[]> lines)
	{
		// Starts at 1, so row 0 is skipped as a header.
		for (int i = 1; i < lines.Count; i++)
		{
			// Column 1 holds the key and column 2 the value. A row with fewer than three columns
			// throws.
			string name = lines[i][1];
			if (name != null)
			{
				// An unknown key matches no case and changes nothing, so that setting keeps its
				// default.
				switch (name)
				{
				case "pvpHp":
					this.mPvpHp = int.Parse(lines[i][2]);
					break;
				case "robotVal":
					this.mRobotVal = int.Parse(lines[i][2]);
					break;
				case "proTime":
					this.mProTime = int.Parse(lines[i][2]);
					break;
				case "cityMap":
					this.mCityMapID = int.Parse(lines[i][2]);
					break;
				case "arenaMap":
					this.mArenaMap = int.Parse(lines[i][2]);
					break;
				case "transparentShader":
					// Flags become true when the integer is above zero, so "0" or a negative
					// number gives false. Text that is not an integer throws.
					this.bTransparentShader = (int.Parse(lines[i][2]) > 0);
					break;
				case "CloseTime":
					this.mCloseTime = int.Parse(lines[i][2]);
					break;
				case "ReconnectTime":
					this.mReconnectTime = int.Parse(lines[i][2]);
					break;
				case "ReconnectTimeEx":
					this.mReconnectTimeEx = int.Parse(lines[i][2]);
					break;
				case "ReconnectTimeEEx":
					this.mReconnectTimeEEx = int.Parse(lines[i][2]);
					break;
				case "ShowGuildBattleEnter":
					this.mbShowGuildBattleEnter = (int.Parse(lines[i][2]) > 0);
					break;
				case "FBSyncLoad":
					this.mFBSyncLoad = (int.Parse(lines[i][2]) > 0);
					break;
				case "NewReconnect":
					this.mNewReconnect = (int.Parse(lines[i][2]) > 0);
					break;
				case "DngCloseUI":
					this.mDngCloseUI = (int.Parse(lines[i][2]) > 0);
					break;
				case "WildExitTime":
					this.mWildExitTime = int.Parse(lines[i][2]);
					break;
				case "reName":
					this.mReName = int.Parse(lines[i][2]);
					break;
				case "showWeaponEffect":
					this.mShowWeaponEffect = int.Parse(lines[i][2]);
					break;
				case "BattleError":
					this.mBattleError = (int.Parse(lines[i][2]) > 0);
					break;
				case "rankUpdateCount":
					this.mUpdateRankCount = int.Parse(lines[i][2]);
					break;
				case "scSwitch":
					this.mScSwitch = (int.Parse(lines[i][2]) > 0);
					break;
				case "FollowBattleDistance":
					// The value is parsed as an int and then widened to float, so a fractional
					// value such as "5.5" throws.
					this.mFollowBattleDistance = int.Parse(lines[i][2]);
					break;
				case "NearScene":
					this.mNearScene = this.ParseVector2(lines[i][2]);
					break;
				case "MiddleScene":
					this.mMiddleScene = this.ParseVector2(lines[i][2]);
					break;
				case "FarScene":
					this.mFarScene = this.ParseVector2(lines[i][2]);
					break;
				case "CameraLim":
					this.mCameraLim = this.ParseVector2(lines[i][2]);
					break;
				case "CameraDistance":
					this.mCameraDistance = this.ParseVector2(lines[i][2]);
					break;
				case "CameraOffset":
					this.mCameraOffset = this.ParseVector2(lines[i][2]);
					break;
				case "CameraMove":
					this.mCameraMove = this.ParseVector3(lines[i][2]);
					break;
				case "AutoDistance":
					// This key and a few others write static fields of other classes rather than
					// fields here.
					AutoFight.m_nFightLen = int.Parse(lines[i][2]);
					break;
				case "TrackWinName":
					UITips.mTrackWinName = lines[i][2];
					break;
				case "SklJoystickOffset":
					this.LoadSklOffset(lines[i][2]);
					break;
				case "PotentialAssignLevel":
					UIPropertyPanel.mszPotentiaLevel = lines[i][2];
					break;
				case "AutoPotentialAssign":
					UIPropertyPanel.mszAutoPotentia = lines[i][2];
					break;
				case "TipsTouchMove":
					this.mTipsTouchMove = int.Parse(lines[i][2]);
					break;
				case "EquipGCLvl":
					this.mEquipGCLvl = int.Parse(lines[i][2]);
					break;
				case "SelectPetPos":
					this.mPetPos = lines[i][2];
					break;
				case "SelectMountPos":
					this.mMountPos = lines[i][2];
					break;
				case "SelectClothPos":
					this.mClothPos = lines[i][2];
					break;
				case "GemMaxLevel":
					this.mGemMaxLevel = int.Parse(lines[i][2]);
					break;
				case "RankTitleMax":
					this.mRankTileMax = int.Parse(lines[i][2]);
					break;
				case "LotteryMaxCount":
					this.mLotteryMaxCount = int.Parse(lines[i][2]);
					break;
				case "MaxTitleCount":
					this.mMaxTitleCount = int.Parse(lines[i][2]);
					break;
				case "PerPanelContainTitleCount":
					this.mTitlePerPanelCount = int.Parse(lines[i][2]);
					break;
				case "taskeffectlevellimit":
					this.mMainTaskEffectLimitLevel = int.Parse(lines[i][2]);
					break;
				case "taskeffectlevellimitmin":
					this.mtaskeffectlevellimitmin = int.Parse(lines[i][2]);
					break;
				case "optimizeTitleCount":
					this.InitTitleLimit(this.optimizeTitleCount, lines[i][2]);
					break;
				case "newactivityopen":
					this.mnewactivityopen = int.Parse(lines[i][2]);
					break;
				case "redPacketTipsDisplayTime":
					// Invariant culture makes '.' the decimal separator whatever the device locale
					// is.
					this.mRedPacketTipsDisplayTime = float.Parse(lines[i][2], System.Globalization.CultureInfo.InvariantCulture);
					break;
				case "AnchorPopLvlLimit":
					this.mAnchorPopLvlLimit = int.Parse(lines[i][2]);
					break;
				case "JHSLCoolDown":
					this.JHSLCoolDown = int.Parse(lines[i][2]);
					break;
				case "EquipAutoDecomposeVip":
					this.EquipAutoDecomposeVip = int.Parse(lines[i][2]);
					break;
				case "MaxGodEquipActiveValue":
					this.MaxGodEquipActiveValue = int.Parse(lines[i][2]);
					break;
				case "RedPacketSendIntervalTime":
					this.RedPacketSendIntervalTime = float.Parse(lines[i][2], System.Globalization.CultureInfo.InvariantCulture);
					break;
				case "MarryAwardPreview":
					// Each time this key appears it builds a new list, replacing the previous one.
					this.MarryAwardPreview = this.InitCommonMaterialData(lines[i][2]);
					break;
				case "FreeResetSkillPointLvl":
					this.FreeResetSkillPointLvl = int.Parse(lines[i][2]);
					break;
				// A comma list such as "10,20" marks levels 10 and 20. Repeated levels are
				// harmless, and earlier entries are never cleared.
				case "LevelUpNotShow":
				{
					char[] separator = new char[]
					{
						','
					};
					string[] levels = lines[i][2].Split(separator);
					foreach (string level in levels)
					{
						short key = short.Parse(level);
						this.mNotShowLevelUpEffect[key] = true;
					}
					break;
				}
				}
			}
		}
	}

	/// <summary>
	/// Splits on ';' into rewards and each reward on ',' into fields, which
	/// ItemSetting.ParseCommonMaterialData turns into one item. Empty segments, such as one left by
	/// a trailing ';', are skipped.
	/// </summary>
	private List<CommonMaterialData> InitCommonMaterialData(string szReward)
	{
		char[] separator = new char[]
		{
			';'
		};
		string[] rewards = szReward.Split(separator);
		List<CommonMaterialData> list = new List<CommonMaterialData>();
		for (int i = 0; i < rewards.Length; i++)
		{
			if (!string.IsNullOrEmpty(rewards[i]))
			{
				char[] fieldSeparator = new char[]
				{
					','
				};
				string[] fields = rewards[i].Split(fieldSeparator);
				CommonMaterialData item = ItemSetting.ParseCommonMaterialData(fields);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Writes into the passed array in place. For example, "5,-1,10" gives [5, int.MaxValue, 10].
	/// If the count of values differs from the array length, such as "5,10", the array is left
	/// unchanged. A non-integer value throws after the earlier slots have already been written.
	/// </summary>
	private void InitTitleLimit(int[] limits, string str)
	{
		char[] separator = new char[]
		{
			','
		};
		string[] values = str.Split(separator);
		if (values.Length != limits.Length)
		{
			return;
		}
		for (int i = 0; i < limits.Length; i++)
		{
			limits[i] = int.Parse(values[i]);
			if (limits[i] < 0)
			{
				limits[i] = int.MaxValue;
			}
		}
	}

	/// <summary>
	/// Replaces the whole array on every call. Segments map to slots by position, so "1,2||3,4"
	/// sets slot 0 to (1,2), slot 2 to (3,4), and leaves the others at zero. More than ten segments
	/// throws.
	/// </summary>
	private void LoadSklOffset(string str)
	{
		this.mSklJoystickOffset = new Vector2[10];
		char[] separator = new char[]
		{
			'|'
		};
		string[] offsets = str.Split(separator);
		for (int i = 0; i < offsets.Length; i++)
		{
			if (!string.IsNullOrEmpty(offsets[i]))
			{
				this.mSklJoystickOffset[i] = this.ParseVector2(offsets[i]);
			}
		}
	}

	/// <summary>
	/// Parses invariant-culture "x,y", so "1.5,2" gives (1.5, 2). Components after the second are
	/// ignored, and fewer than two throws.
	/// </summary>
	public Vector2 ParseVector2(string val)
	{
		char[] separator = new char[]
		{
			','
		};
		string[] parts = val.Split(separator);
		Vector2 result = Vector2.zero;
		result.x = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
		result.y = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
		return result;
	}

	/// <summary>
	/// Same as ParseVector2 but needs three components, "x,y,z".
	/// </summary>
	public Vector3 ParseVector3(string val)
	{
		char[] separator = new char[]
		{
			','
		};
		string[] parts = val.Split(separator);
		Vector3 result = Vector3.zero;
		result.x = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
		result.y = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
		result.z = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
		return result;
	}
}
