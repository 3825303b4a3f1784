/*
 * One settlement row. It copies a player's faction, level, name and ability title into optional
 * head, job and level widgets and a centred name-and-badge pair. Param1 and Param2 go into two
 * count labels.
 */
using UnityEngine;

/// <summary>
/// 玄武活动结算 结算item
/// </summary>
public class UIXuanWuTaiSettlementItem : MonoBehaviour
{
	public UISprite mHeadSpr;
	public UISprite mJobSpr;
	public UILabel mLvlLabel;
	public UILabel mNameLabel;
	public UILabel mABTitleLabel;
	public UISprite mABTitleBgSpr;
	/// <summary>
	/// 击杀X
	/// </summary>
	public UILabel mKillEnemyCountLabel;
	/// <summary>
	/// 身死人亡
	/// </summary>
	public UILabel mDeadCountLabel;

	public XuanWuTaiMgr.XWTPlayerData PlayerData { get; private set; }

	public void SetItem(XuanWuTaiMgr.XWTPlayerData playerData)
	{
		PlayerData = playerData;
		SetHeadInfo(playerData.Faction, playerData.Level);
		SetNameAndABTitle(playerData.PlayerName, playerData.ABTitle);

		mKillEnemyCountLabel.text = playerData.Param1.ToString();
		mDeadCountLabel.text = playerData.Param2.ToString();
	}

	public void SetHeadInfo(int faction, int lvl)
	{
		// Each widget is optional and is skipped when it is not assigned.
		if (mLvlLabel)
		{
			mLvlLabel.text = lvl.ToString();
		}
		if (mHeadSpr)
		{
			UIHelper.SetJobHeadSprite(mHeadSpr, faction);
		}
		if (mJobSpr)
		{
			UIHelper.SetJobSmallIcon(mJobSpr, faction);
		}		
	}

	public void SetNameAndABTitle(string playerName, int abLvl)
	{
		bool titleShow = false;
		AbilityTitle ab = AbilityTitleMgr.Get(abLvl);
		if (ab != null)
		{
			UIHelper.SetABTitle(mABTitleBgSpr, ab);
			titleShow = true;
		}

		mNameLabel.text = playerName;
		if (titleShow)
		{
			// Centres badge and name as one block. For a badge 40 wide and a name 100 wide, xxx is
			// -70, the badge centre is -50 and the name centre is -50 + 70 = 20. The block then
			// spans -70 to 70.
			int xxx = -(mABTitleBgSpr.width + mNameLabel.width) / 2;
			mABTitleBgSpr.transform.localPosition = Vector3.right * (xxx + mABTitleBgSpr.width / 2);
			mNameLabel.transform.localPosition = mABTitleBgSpr.transform.localPosition + Vector3.right * ((mNameLabel.width + mABTitleBgSpr.width) / 2);
		}
		else
		{
			// With no title, the name sits at the centre and the badge is hidden.
			mNameLabel.transform.localPosition = Vector3.zero;
			mABTitleBgSpr.gameObject.SetActive(false);
		}
	}
}
