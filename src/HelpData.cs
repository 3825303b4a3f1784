/*
 * Plain data holders for the help screens: help entries grouped with their sub entries, remark
 * bands with text and colours, and fight power grade rows whose field names match the progress
 * keys that HelpSubItem switches on.
 */
using UnityEngine;

using Google.ProtocolBuffers;
using System.Collections.Generic;

public class HelSubpData
{
	public HelpProjectInfoFilter HelpProjectData = new HelpProjectInfoFilter();
	public Dictionary<int, HelpProjectInfoFilter> SubHelps = new Dictionary<int, HelpProjectInfoFilter>();
	public List<int> HelpIndexs = new List<int>();
}

/// <summary>
/// HelpSubItem fetches one of these by progress ratio, shows mDes and tints it with the two
/// colours.
/// </summary>
public class HelpPercentData
{
	public int    mID;
	public string mDes;
	public float  mPercent;
	public Color  mUpColor;
	public Color  mDownColor;
}

/// <summary>
/// UIHelp feeds mNeedfightpower4 down to mNeedfightpower1 into title slots 0 to 3, in that reverse
/// order.
/// </summary>
public class FightPowerGrade
{
	public int mID;
	public int mLevel;
	public int mNeedfightpower1;
	public int mNeedfightpower2;
	public int mNeedfightpower3;
	public int mNeedfightpower4;
	public int mUpgradeStar;
	public int mForgeEquip;
	public int mGem;
	public int mPetsLevel;
	public int mTitle;
	public int mPetsSkill;
	public int mPetProtential;
	public int mPicture;
	public int mGodWeapon;
	public int mWing;
}
