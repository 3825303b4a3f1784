/*
 * Task target that counts kills of an NPC template on a camp map. Load reads the current kill
 * count from the saved task value, and IsDone compares it with the needed count. Both descriptions
 * are rebuilt on every call from localized strings, the map name and the counts.
 */
using UnityEngine;

public class KillNpc : TaskTarget {

    protected string szMapArea;
    protected string mMapName;
    protected string mNpcName;
    protected int mCount;
    protected int mNeedCount;
    protected string mNameDesc;
    protected string mStaticDesc;

    public override string GetTargetName()
    {
        return "KillNpc";
    }

    public override void Init(params object[] values)
    {
        int mTempId = System.Convert.ToInt32((string)values[0]);
        mNpcName = NpcSet.instance.GetNpcTemplate(mTempId, SERIES_TYPE.series_none, 0).szName;
        szMapArea = (string)values[1];
        mNeedCount = System.Convert.ToInt32((string)values[2]);
        mNameDesc = (string)values[5];
        if (values.Length > 6)
        {
            mStaticDesc = (string)values[6];
        }
    }

    public override int Load(int groupId, int startTaskId)
    {
        mMapName = TaskManager.GetMapName(Player.me.GetCampMap(szMapArea));
        // Here the saved value is a count, not a done flag. A needed count of 0 makes the target
        // done at once.
        mCount = Player.me.GetTaskValue(groupId, startTaskId);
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
        base.Start();
        mMapName = TaskManager.GetMapName(Player.me.GetCampMap(szMapArea));
    }

    public override bool IsDone()
    {
        return mCount >= mNeedCount;
    }

    public override string GetDesc()
    {
        string desc = StringsMgr.GetString("KillNpc_0"); // "前往"
        // A camp map id of 0 leaves out the map name, so the text begins with only the first
        // localized string.
        if (Player.me.GetCampMap(szMapArea) != 0) {
            desc += mMapName + StringsMgr.GetString("KillNpc_1"); // "打怪"
        }

        desc += string.Format("{0} {1}個", mNameDesc, mNeedCount);

        return desc;
    }

    public override string GetStaticDesc()
    {
        string desc = StringsMgr.GetString("KillNpc_0"); // "前往"
        if (Player.me.GetCampMap(szMapArea) != 0)
        {
            desc += mMapName + StringsMgr.GetString("KillNpc_1"); // "打怪"
        }
        // With 3 of 5 kills, the NPC name is followed by ":[3/5]". Any configured static text goes
        // on its own line above it.
        desc += string.Format("{0}:[{1}/{2}]", mNpcName, mCount, mNeedCount);
        if (!string.IsNullOrEmpty(mStaticDesc))
        {
            desc = mStaticDesc + "\n" + desc;
        }

        return desc;
    }

    public override void UnRegister()
    {
    }
}
