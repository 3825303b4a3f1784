/*
 * Shows one team member's name, level and job icons, keeping the name so the add-friend button can
 * request that member through RelationsManager.
 */
using UnityEngine;

public class UITianFangYeTanTeam : MonoBehaviour 
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UISprite jobSprite;
	public UISprite headIcon;

    string memberName_;
	public void SetData(UITianFangyeTanTeamMember data)
	{
        memberName_ = data.name;
		nameLabel.text= data.name;
		levelLabel.text = data.level.ToString();
		UIHelper.SetJobHeadSprite(headIcon, data.job);
		UIHelper.SetJobSmallIcon(jobSprite, data.job);
	}

	public void OnAddFriendButton()
	{
		Relations.RelationsManager.Instance.RequestAddFriend(memberName_);
	}
}
