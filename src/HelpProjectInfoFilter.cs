/*
 * One help entry: HelpSubItem shows stars when mShowStarCount is positive, otherwise a progress
 * bar keyed by mShowProgressString, and mGoTo becomes the jump button's name.
 */
using UnityEngine;

using Google.ProtocolBuffers;

public class HelpProjectInfoFilter
{
	public int    mID;
	public int    mKind;
	public int    mRank;
	public int    mShowLv;
	public string mName;
	public string mIcon;
	public string mDesc;
	public string mGoTo;
	public int    mShowStarCount;
	public string mShowProgressString;
	public int    mUseInt;
}
