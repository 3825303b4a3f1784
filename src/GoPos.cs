/*
 * Task target for reaching a map position. Init reads the area, editor coordinates, radius and
 * descriptions, and Load marks the target done from the saved task value. Start only resets the
 * done flag and registers nothing.
 */
using UnityEngine;

public class GoPos : TaskTarget {

	protected string szMapArea;
	protected int mPosX;
	protected int mPosY;
	protected int mR;
	protected string mStaticDesc;
	protected string mDynamicDesc;
    protected bool mDone;

    public override string GetTargetName()
    {
        return "GoPos";
    }

    public override void Init(params object[] values)
    {
		szMapArea = (string)values[0];
        mPosX = System.Convert.ToInt32((string)values[1]);
        mPosY = System.Convert.ToInt32((string)values[2]);
        mR = System.Convert.ToInt32((string)values[3]);
        mStaticDesc = (string)values[4];
        // The dynamic description is optional and stays null when only five values are given.
        if (values.Length >= 6)
        {
            mDynamicDesc = (string)values[5];
        }
    }

    public override int Load(int groupId, int startTaskId)
    {
        Player.me.GetCampMap(szMapArea);
        mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
        if (IsDone())
            UnRegister();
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

    public override void Close(string reason)
    {
        base.Close(reason);
        UnRegister();
    }

    public override string GetDesc()
    {
        if (!string.IsNullOrEmpty(mDynamicDesc)) {
            return mDynamicDesc;    
        }
        else
        {
            // The fallback has the [flag=info] form that LinkManager.GetLinkInfo splits. Its info
            // part " ,area,x,y" matches PosLink.ParseLink's fields, with a blank description.
            return string.Format("[pos= ,{0},{1},{2}]", szMapArea, mPosX, mPosY);
        }
    }

    public override string GetStaticDesc()
    {
        return mStaticDesc;
    }

    public override void UnRegister()
    {
    }
}
