/*
 * Task target for a boss fight that only tracks a done flag. Init stores the NPC template's name
 * and the two descriptions, and Load marks the target done from the saved task value.
 */
using UnityEngine;

public class HitBoss : TaskTarget
{
    protected string mNpcName;
    protected bool mDone;
    protected string mDynamicDesc;
    protected string mStaticDesc;

    public override string GetTargetName()
    {
        return "HitBoss";
    }

    public override void Init(params object[] values)
    {
        int mTempId = System.Convert.ToInt32((string)values[0]);
        // Only the name is kept from the template. Values 1 and 2 are skipped, and at least five
        // values are needed.
        mNpcName = NpcSet.instance.GetNpcTemplate(mTempId, SERIES_TYPE.series_none, 0).szName;
        mDynamicDesc = (string)values[3];
        mStaticDesc = (string)values[4];
    }

    public override int Load(int groupId, int startTaskId)
    {
        mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
        if (IsDone())
            UnRegister();
        return 1;
    }

    public override void Close(string reason)
    {
        base.Close(reason);
        UnRegister();
    }

    public override void Start()
    {
        // Register is not overridden here, so Start and Load call the base methods.
        base.Start();
        mDone = false;
        Register();
    }

    public override bool IsDone()
    {
        return mDone;
    }

    public override string GetDesc()
    {
        if (string.IsNullOrEmpty(mDynamicDesc))
            return "";

        return mDynamicDesc;
    }

    public override string GetStaticDesc()
    {
        if (string.IsNullOrEmpty(mStaticDesc))
            return "";

        return mStaticDesc;
    }

}
