/*
 * Talk-to-NPC targets that put an NPC menu entry on the owning task while open and remove it when
 * closed. TalkWithNpc uses one configured NPC template id in the camp map resolved from the map
 * area, and TalkWithNpc4Mission only renames it. TalkWithNpc4MissionTeam parses a list of
 * candidate NPC positions in Init. Load reads the chosen index from a second stored slot, and
 * Register picks the matching position. Every unregister path also stops the auto main task.
 */
using System;
using System.Collections.Generic;

# region TalkWithNpc
public class TalkWithNpc : TaskTarget
{
    public override string GetTargetName()
    {
        return "TalkWithNpc";
    }

    public override void Init(params object[] values)
    {
        mDone = false;
        mNpcTemplateId = Convert.ToInt32((string)values[0]);
        szMapArea = (string)values[1];
        mOption = (string)values[2];
        mMsg = (string)values[3];
        // values[4] is skipped.
        mStaticDesc = (string)values[5];
        mDynamicDesc = (string)values[6];
    }
    public override int Load(int groupId, int startTaskId)
    {
        // A positive stored value means the talk already happened; the menu is only re-added while
        // the target is open.
        mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
        if (!IsDone())
        {
            Register();
        }
        else
        {
            UnRegister();
        }
        return 1;
    }
    public override void Start()
    {
        mDone = false;
        Register();
    }
    public override bool IsDone()
    {
        return mDone;
    }
    public override string GetDesc()
    {
        // Empty or null text comes back as "", so callers never get null.
        if (string.IsNullOrEmpty(mDynamicDesc))
        {
            return "";
        }
        return mDynamicDesc;
    }
    public override string GetStaticDesc()
    {
        if (string.IsNullOrEmpty(mStaticDesc))
        {
            return "";
        }
        return mStaticDesc;
    }
    /// <summary>
    /// reason := success / fail
    /// </summary>
    public override void Close(string reason)
    {
        // Unlike RequireTaskValue, base.Close is not called here.
        UnRegister();
    }
    public override void Register()
    {
        // The menu is bound to the camp-specific map id that GetCampMap returns for the area
        // string.
        task.AddNpcMenu(mNpcTemplateId, Player.me.GetCampMap(szMapArea));
    }
    public override void UnRegister()
    {
        task.RemoveNpcMenu(mNpcTemplateId);
        if (task != null)
        {
            AutoTask.StopAutoMainTask(task.taskId);
        }
    }

    protected int mNpcTemplateId = 0;
    protected string szMapArea;
    protected string mOption;
    protected string mMsg;
    protected string mDynamicDesc;
    protected string mStaticDesc;
    protected bool mDone = false;
}

/// <summary>
/// Same behaviour as TalkWithNpc under its own target name.
/// </summary>
public class TalkWithNpc4Mission : TalkWithNpc
{
    public override string GetTargetName()
    {
        return "TalkWithNpc4Mission";
    }
}

/// <summary>
/// Chooses which NPC to talk to from the index held in the second stored task slot.
/// </summary>
public class TalkWithNpc4MissionTeam : TaskTarget
{
    public override string GetTargetName()
    {
        return "TalkWithNpc4MissionTeam";
    }

    public override void Init(params object[] values)
    {
        mDone = false;
        szMapArea = (string)values[0];
        mOption = (string)values[1];
        mMsg = (string)values[2];
        mStaticDesc = (string)values[4];
        mDynamicDesc = (string)values[5];
        // values[10] holds the candidate positions as "index,templateId,x,y" entries.
        szPos = (string)values[10];
        InitNpcPos(szPos);
    }

    public void InitNpcPos(string strPos)
    {
        List<NpcPos> vPos = new List<NpcPos>();
        // Both ';' and newline work as separators: "1,100,20,30;2,101,40,50" gives two entries,
        // and empty pieces from a trailing separator are dropped because Parse rejects them.
        strPos = strPos.Replace(';', '\n');
        string[] strPoss = strPos.Split('\n');
        for (int i = 0; i < strPoss.Length; ++i)
        {
            NpcPos pos = new NpcPos();
            if (pos.Parse(strPoss[i]))
            {
                vPos.Add(pos);
            }
        }
        mNpcPos = vPos.ToArray();
    }

    public override int Load(int groupId, int startTaskId)
    {
        mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
        // The slot after the done flag holds the NPC index, which is why Load returns 2.
        mNpcIndex = Player.me.GetTaskValue(groupId, startTaskId + 1);
        if (!IsDone())
        {
            Register();
        }
        else
        {
            UnRegister();
        }
        return 2;
    }
    public override void Start()
    {
        mDone = false;
        Register();
    }
    public override bool IsDone()
    {
        return mDone;
    }
    public override string GetDesc()
    {
        // Reads mCurNpcPos; before Register has run it is the default struct, so coordinates and
        // template id print as 0.
        return string.Format("[npcposex=not_use,{0},{1},{2},{3}]", szMapArea, mCurNpcPos.nX, mCurNpcPos.nY, mCurNpcPos.nNpcTempId);
    }
    public override string GetStaticDesc()
    {
        if (string.IsNullOrEmpty(mStaticDesc))
        {
            return "";
        }
        return mStaticDesc;
    }
    /// <summary>
    /// reason := success / fail
    /// </summary>
    public override void Close(string reason)
    {
        UnRegister();
    }
    public override void Register()
    {
        // bInvalid stays true when no parsed position has mNpcIndex; mCurNpcPos then keeps its
        // earlier value (all zeros if never set), the menu is still added and an error is logged.
        bool bInvalid = true;
        for (int i = 0; i < mNpcPos.Length; ++i)
        {
            if (mNpcIndex == mNpcPos[i].nIndex)
            {
                mCurNpcPos = mNpcPos[i];
                bInvalid = false;
                break;
            }
        }
        // The NPC menu is added for the template id of the chosen position.
        mNpcTemplateId = mCurNpcPos.nNpcTempId;
        task.AddNpcMenu(mNpcTemplateId, Player.me.GetCampMap(szMapArea));
        if (bInvalid)
        {
            UnityEngine.Debug.LogError("TalkWithNpc4MissionTeam, please keep same config as server");
        }
    }
    public override void UnRegister()
    {
        task.RemoveNpcMenu(mNpcTemplateId);
        if (task != null)
        {
            AutoTask.StopAutoMainTask(task.taskId);
        }
    }

    protected int mNpcTemplateId;
    protected string szMapArea;
    protected string mOption;
    protected string mMsg;
    protected string mDynamicDesc;
    protected string mStaticDesc;
    protected string szPos;
    protected NpcPos[] mNpcPos;
    protected bool mDone = false;
    /// <summary>
    /// Index 1 is used until Load reads the stored slot.
    /// </summary>
    protected int mNpcIndex = 1;
    protected NpcPos mCurNpcPos;

    public struct NpcPos
    {
        public int nIndex;
        public int nNpcTempId;
        public int nX;
        public int nY;

        /// <summary>
        /// Needs at least four comma-separated fields, and any fields after the fourth are ignored;
        /// Convert.ToInt32 throws FormatException on non-numeric text rather than returning false.
        /// </summary>
        public bool Parse(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            string[] strs = str.Split(',');
            if (strs.Length < 4)
            {
                return false;
            }
            nIndex = Convert.ToInt32(strs[0]);
            nNpcTempId = Convert.ToInt32(strs[1]);
            nX = Convert.ToInt32(strs[2]);
            nY = Convert.ToInt32(strs[3]);
            return true;
        }
    }
}
#endregion
