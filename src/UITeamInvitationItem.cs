/*
 * One row of the invite list: it shows the candidate's faction and level, ability title and name.
 * Its invite button is enabled or disabled through the parent panel's per-name cooldown.
 */
using UnityEngine;

public class UITeamInvitationItem : UITeamItemBase
{
    public UITeamInvitation mParentUI;
   
    public UILabel mTitleLabel;
    public UILabel mNameLabel;
    public UILabel mBattlePointLabel;

    public int mCurPlayerId
    {
        get;
        private set;
    }

    private string mCurPlayerName;

    public void Init(Team.PlayerBaseInfo info)
    {
        // The name is kept because OnBtnClick needs it after the info object is gone.
        mCurPlayerName = info.mPlayerName;
        
        InitBaseInfo(info.mPlayerFaction,info.mPlayerLvl);
        AbilityTitle abTitle = AbilityTitleMgr.Get(info.mTitleLvl);
        Vector3 v = mNameLabel.transform.localPosition;
        // With no title, or an empty one, the title badge is hidden and the name moves left to
        // x=134; otherwise the badge is shown and the name sits at x=196.
        if (abTitle == null || string.IsNullOrEmpty(abTitle.title))
        {            
            mTitleLabel.transform.parent.gameObject.SetActive(false);
            mNameLabel.transform.localPosition = new Vector3(134, v.y, v.z);
        }
        else
        {
            mTitleLabel.transform.parent.gameObject.SetActive(true);
            UIHelper.SetTitle(abTitle, mTitleLabel.transform.parent.GetComponent<UISprite>());
            mNameLabel.transform.localPosition = new Vector3(196, v.y, v.z);
        }
        mNameLabel.text = string.Format("[404040]{0}[-]",info.mPlayerName);
        // The button state comes from the parent's cooldown, so rebuilding the list re-enables
        // rows once 10 seconds have passed.
        SetBtnClick(mParentUI.CanInvite(info.mPlayerName));
        // Battle power is always shown as "未知" here.
        mBattlePointLabel.text = string.Format("[404040]{0}:[-][cc1a1a]{1}[-]", "戰力", "未知");
    }

    public void OnBtnClick()
    {
        // The button is disabled before the request is sent, so it cannot be clicked twice; it
        // becomes clickable again only when the row is rebuilt.
        SetBtnClick(false);
        mParentUI.InvitePlayer(mCurPlayerName);
    }

    private void SetBtnClick(bool canClick)
    {
        if (canClick)
        {
            // A tween duration of 0 when disabled makes the button switch look at once.
            mBtn.duration = 0.2f;
            mBtn.isEnabled = true;
            mBtnLabel.text = "邀 請";
        }
        else
        {
            mBtn.duration = 0;
            mBtn.isEnabled = false;
            mBtnLabel.text = "已邀請";
        } 
    }
}
