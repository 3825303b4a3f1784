/// <summary>
/// What one NPC_STATE shows and forbids while an NPC is in it (SpecialStateMgr), and the handling of
/// the server's state changes: the state's countdown on the NPC, its graphics, and for the player
/// the lock of items and skills.
/// </summary>
public class SpecialState
{
    NPC_STATE mState;
    string mHeadIcon;
    int mSpecialId;
    bool mLockItem;
    bool mLockSkill;

    public SpecialState(NPC_STATE state, string headIcon, int specialId, bool lockItem, bool lockSkill)
    {
        mState = state;
        mHeadIcon = headIcon;
        mSpecialId = specialId;
        mLockItem = lockItem;
        mLockSkill = lockSkill;
    }

    public bool HasHeadIcon()
    {
        return !string.IsNullOrEmpty(mHeadIcon);
    }

    public string GetHeadIcon()
    {
        return mHeadIcon;
    }

    /// <summary>
    /// The state graphics id shown on the NPC while the state lasts; 0 for none.
    /// </summary>
    public int GetSpecialId()
    {
        return mSpecialId;
    }

    /// <summary>
    /// The server puts npc into state for time (server frames; 0 ends it), with the state's param;
    /// the point (x, y) is where a knock or drag ends and is not used here.
    /// </summary>
    public static void OnReceiveState(Npc npc, NPC_STATE state, int time, int param, int x, int y)
    {
        if ((int)state < 0 || (int)state >= (int)NPC_STATE.emSTATE_NUM)
            return;
        NpcAttribGroupState s = npc.arrStates[(int)state];
        if (time <= 0)
        {
            if (s.GetRestTime() > 0)
            {
                s.ClearState();
                OnEndState(npc, state);
            }
            return;
        }
        s.SetRestTime(GameUtils.ServerToUnityTime(time));
        s.m_nParam = param;

        SpecialState special = SpecialStateMgr.Instance.GetState(state);
        if (special == null)
            return;
        if (special.mSpecialId > 0)
            npc.AddStateGraphicsNode(special.mSpecialId, time, time);
        special.PostLock(npc, true);
    }

    /// <summary>
    /// The state's time on npc has run out (Npc.ProcessState) or the server ended it.
    /// </summary>
    public static void OnEndState(Npc npc, NPC_STATE state)
    {
        SpecialState special = SpecialStateMgr.Instance.GetState(state);
        if (special == null)
            return;
        if (special.mSpecialId > 0)
            npc.RemoveStateGraphicsNode(special.mSpecialId);
        special.PostLock(npc, false);
    }

    void PostLock(Npc npc, bool isLock)
    {
        if (Player.me == null || npc != Player.me.GetNpc())
            return;
        if (mLockItem)
        {
            MSG_SpecialStateLockItem msg = new MSG_SpecialStateLockItem();
            msg.Npc = npc;
            msg.SpecialState = this;
            msg.Lock = isLock;
            GameMessage<MSG_SpecialStateLockItem>.Call(msg);
        }
        if (mLockSkill)
        {
            MSG_SpecialStateLockSkill msg = new MSG_SpecialStateLockSkill();
            msg.Npc = npc;
            msg.SpecialState = this;
            msg.Lock = isLock;
            GameMessage<MSG_SpecialStateLockSkill>.Call(msg);
        }
    }
}
