/*
 * One slot of the team member list. Init stores the teammate and captain flag, then either fills
 * in name, level, title, faction, map and relation marks, or shows an empty "invite member"
 * placeholder. CalculateRelation marks the teammate as a bound friend and as family when both
 * apply.
 */
using UnityEngine;

public class UITeammateItem : UITeammateItemBase 
{
    public GameObject mCaptainSpr;
    public GameObject mTeammateObj;
    
    public Teammate CurTeammate
    {
        get;
        private set;
    }
    public bool IsCaptain
    {
        get;
        private set;
    }
    public bool IsMainPlayer 
    { 
        get 
        {
            // False for an empty slot, since CurTeammate is null there.
            if (CurTeammate != null && Player.me.nId == CurTeammate.mPlayerId)
            {
                return true;
            }
            return false;
        }
    }

    public void Init(Teammate member, bool captain)
    {
        CurTeammate = member;
        IsCaptain = captain;
        if (CurTeammate != null)
        {
            ShowTeammateInfo();
        }
        else
        {
            ShowNoTeammateInfo();
        }
    }

    void ShowTeammateInfo()
    {
        mTeammateObj.SetActive(true);
        SetTitle(CurTeammate.mPlayerName, CurTeammate.mLevel);
        SetABTitleAndJob(CurTeammate.mHonorLevel, CurTeammate.mFaction);
        SetMapPos(CurTeammate.mMapId);
        SetRelation();
    }
    void ShowNoTeammateInfo()
    {
        mTeammateObj.SetActive(false);
        // Clearing the atlas hides the head picture left over from a previous teammate.
        mHeadSpr.atlas = null;
        mTitleInfoLabel.text = string.Format("[2D2D2D]{0}[-]", "邀請隊員");
    }
    protected override void CalculateRelation()
    {
        // The list is cleared first, so marks from a previous teammate do not carry over.
        mRelationList.Clear();
        if (Relations.KRelationList.Instance.HasRelation(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND,CurTeammate.mPlayerName))
        {
            mRelationList.Add(eTeammateRelation.friend);
        }
        // The FamilyId > 0 check keeps two players without a family from being counted as kin.
        if (Player.me.GetNpc().FamilyId > 0 && Player.me.GetNpc().FamilyId == CurTeammate.mKinId)
        {
            mRelationList.Add(eTeammateRelation.kin);
        }
    }
}
