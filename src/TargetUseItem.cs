/*
 * A use-item target whose completion comes only from the stored task value. GetDesc emits a
 * useitem tag carrying the map area, target point and item text. CanUseNow tests whether the
 * player's NPC stands within radius mR of that point, measured on the horizontal plane.
 */
using System;

# region 使用指定物品
//values {paersonal} notuse -999999 -999999 150
public class TargetUseItem : TaskTarget
{
	public override string GetTargetName()
	{
		return "TargetUseItem";
	}
	public override void Init(params object[] values)
	{
        // The item text is trimmed of braces and commas at both ends.
        szItemParticular = ((string)values[0]).Trim(new char[] { '{', '}', ',' });
		szMapArea = (string)values[1];
		mPosX = Convert.ToInt32((string)values[2]);
		mPosY = Convert.ToInt32((string)values[3]);
		// mR is the usable radius around (mPosX, mPosY).
		mR = Convert.ToInt32((string)values[4]);	
		mStaticDesc = (string)values[6];
	}
	public override int Load(int groupId, int startTaskId)
	{
		int campMapId = Player.me.GetCampMap(szMapArea);
		mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
		return 1;
	}

	public override void Start()
	{
		int campMapId = Player.me.GetCampMap(szMapArea);
		mDone = false;
	}

	public override bool IsDone()
	{
		return mDone;
	}

	public override string GetDesc()
	{
	    return string.Format("[useitem= {0},{1},{2},{3},{4}]", 
                                "notuse",
                                szMapArea,
                                mPosX,
                                mPosY,
                                szItemParticular);
	}

	public override string GetStaticDesc()
	{
		return mStaticDesc;
	}

	public bool CanUseNow()
	{
		Npc npc = Player.me.GetNpc();
		float nPosX = npc.GetPosition().x;
		float nPosZ = npc.GetPosition().z;
		// mPosY is compared with world z: a player at x=3, z=4 and a target at (0,0) are 5 apart,
		// inside an mR of 6; a distance equal to mR does not count.
		float mDist = UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Pow((nPosX - mPosX),2) + UnityEngine.Mathf.Pow((nPosZ - mPosY),2));
		return (mDist < mR);
	}

    protected int mPosX = 0;
    protected int mPosY = 0;
    protected int mR = 0;
    protected bool mDone = false;
    protected string szItemParticular;
    protected string szMapArea;
    protected string mStaticDesc;
}
#endregion
