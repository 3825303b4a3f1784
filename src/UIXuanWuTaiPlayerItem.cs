/*
 * One lineup slot in the XuanWuTai panel. Null data shows the placeholder object. Otherwise the
 * slot fills the head and name through the base class and shows Param1 as battle power during
 * Start, or Param1 and Param2 as kills and damage after a round.
 */
using UnityEngine;

/// <summary>
/// 玄武台 玩家item
/// </summary>
public class UIXuanWuTaiPlayerItem : UIPlayerHeadInfoBase
{
	/// <summary>
	/// 当前评分显示
	/// </summary>
	public UILabel mBattlePointLabel;
	public GameObject mDisplayObj;
	public GameObject mNoObj;
	public XuanWuTaiMgr.XWTPlayerData PlayerData { get; private set; }

	public void SetItem(XuanWuTaiMgr.XWTPlayerData playerData, bool start)
	{
		// Null is kept for empty slots, so callers can tell them apart.
		PlayerData = playerData;

		if (playerData != null)
		{
			mDisplayObj.SetActive(true);
			mNoObj.SetActive(false);

			SetHeadInfo(playerData.Faction, playerData.Level);
			SetNameAndABTitle(playerData.PlayerName, playerData.ABTitle);

			if (start)
			{
				mBattlePointLabel.text = string.Format("[9b5c25]戰力：[-][ac0909]{0}[-]", playerData.Param1);
			}
			else
			{
				mBattlePointLabel.text = string.Format("[9b5c25]擊殺量：[ac0909]{0}[-]\n傷害量：[ac0909]{1}[-][-]", playerData.Param1, playerData.Param2);
			}
		}
		else
		{
			mDisplayObj.SetActive(false);
			mNoObj.SetActive(true);
		}
	}
}
