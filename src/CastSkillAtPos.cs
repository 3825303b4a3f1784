/*
 * Task target for casting a skill at a map position, set up from string config values. Load
 * restores the done flag from the saved task value, and Start clears it. GetDesc packs the skill,
 * area, position and cast interval into a bracketed castskill link.
 */
using UnityEngine;

public class CastSkillAtPos : TaskTarget
{

    protected int mSkillId;
    protected string szMapArea;
    protected int mPosX;
    protected int mPosY;
    protected int mR;
    protected string mStaticDesc;

    protected uint mAutoCastIntervel; // in miliseconds
    protected bool mDone;

    public override string GetTargetName()
    {
        return "castskill";
    }

    public override void Init(params object[] values)
    {
        // Every value arrives as a string. At least 11 are needed because index 10 is always read,
        // while index 11 is optional.
        mSkillId = System.Convert.ToInt32((string)values[0]);
        szMapArea = (string)values[1];
        mPosX = System.Convert.ToInt32((string)values[2]);
        mPosY = System.Convert.ToInt32((string)values[3]);
        mR = System.Convert.ToInt32((string)values[4]);
        mStaticDesc = (string)values[10];		//挑战任务说明文字复用
        // A missing or empty value at index 11 gives the 3000 ms default; otherwise the text must
        // parse as an unsigned integer or Convert throws.
        if (values.Length > 11 && !string.IsNullOrEmpty((string)values[11]))
            mAutoCastIntervel = System.Convert.ToUInt32((string)values[11]);
        else
            mAutoCastIntervel = 1000 * 3; // 3 seconds

        // A skill id of 0 falls back to the player's first normal skill, or stays 0 if there is
        // none.
        if (mSkillId == 0)
            mSkillId = Player.me.normalSkills.Count > 0 ? Player.me.normalSkills[0] : 0;
    }
 
    public override int Load(int groupId, int startTaskId)
    {
        Player.me.GetCampMap(szMapArea);
        mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
        return 1;
    }

    public override void Start()
    {
        Player.me.GetCampMap(szMapArea);
        mDone = false;
    }

    public override bool IsDone()
    {
        return mDone;
    }

    public override string GetDesc()
    {
        return string.Format("[castskill= {0},{1},{2},{3},{4}]", mSkillId, szMapArea, mPosX, mPosY, mAutoCastIntervel);
    }

    public override string GetStaticDesc()
    {
        return mStaticDesc;
    }

    public bool CanCastNow()
    {
        return false;
    }

}
