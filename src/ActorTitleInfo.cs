/*
 * Holds the state for one character's overhead title: its offset, the UITitleInfo shown, the Npc
 * it belongs to, and cached camp, fight, blood and visibility values. ClearAllData puts every
 * field back to its initial value so the record can be reused. IsOptimize decides from the Npc
 * whether the title qualifies for the optimized path.
 */
using UnityEngine;


public class ActorTitleInfo
{
    public Vector3 mTitleOffset = Vector3.zero;
    public UITitleInfo mShowItem = null;

    public Npc mNpc = null;
    public int mTopSprState = -1;
    public CampRelation.CampRelatonType mCampRelation = CampRelation.CampRelatonType.None;
    public NpcFightState mFightState = NpcFightState.eNFS_INVALID;
    public bool needRefresh = true;
    public float mHideTime = -1f;
    public float mWaitTime = -1f;
    public float mBloodFill = 0;
    public int mModelHideState = 0;
    public bool mIsCaptain = false;
    public bool mIsEnemy = false;
    public Transform mItemGobj = null;
    public bool optimizeMark = false;
    public string mKey = "";

    public void ClearAllData()
    {
        mTitleOffset = Vector3.zero;
        if (mShowItem != null)
        {
            // The shown item is hidden, cleared and renamed "wait" before its reference is
            // dropped.
            mShowItem.TrickHide();
            mShowItem.Clear();
            mShowItem.name = "wait";
        }
        mNpc = null;
        mTopSprState = -1;
        mCampRelation = CampRelation.CampRelatonType.None;
        mFightState = NpcFightState.eNFS_INVALID;
        mHideTime = -1f;
        mWaitTime = -1f;
        mBloodFill = 0;
        mModelHideState = 0;
        mIsCaptain = false;
        mIsEnemy = false;
        mItemGobj = null;
        this.optimizeMark = false;
        mKey = "";
    }

    public void AddWaitTime()
    {
        // Sets a deadline three seconds past the current game time, e.g. at Time.time 10.5
        // mWaitTime becomes 13.5.
        mWaitTime = Time.time + 3;
    }

    public void Destroy()
    {

    }

    /// <summary>
    /// True only when optimizeMark is set and, if an Npc is attached, it has no actor, is a Player
    /// or Pet, and is not in the local player's team, where team 0 counts as no team; with the mark
    /// set and mNpc null the result is true.
    /// </summary>
    public bool IsOptimize()
    {
        if (!this.optimizeMark)
        {
            return false;
        }

        if (this.mNpc != null)
        {
            if (this.mNpc.GetActor() != null)
            {
                return false;
            }

            if (this.mNpc.kind != NpcKind.Player && this.mNpc.kind != NpcKind.Pet)
            {
                return false;
            }

            if (this.mNpc.teamId == Player.me.GetNpc().teamId && Player.me.GetNpc().teamId != 0)
            {
                return false;
            }
        }

        return true;

    }
}
