using System.Collections.Generic;

/// <summary>
/// The special state table ("specialstate"): for each NPC_STATE the head icon shown over the NPC,
/// the state graphics shown while it lasts and whether it locks the use of items or skills.
/// </summary>
public class SpecialStateMgr
{
    static SpecialStateMgr mInstance;
    public static SpecialStateMgr Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new SpecialStateMgr();
            return mInstance;
        }
    }

    Dictionary<NPC_STATE, SpecialState> mStates = new Dictionary<NPC_STATE, SpecialState>();

    /// <summary>
    /// Row 1 holds the column names; a row names its state by the NPC_STATE member ("emSTATE_STUN").
    /// Rows whose state is unknown are skipped; a later row for the same state replaces the earlier.
    /// </summary>
    public void Init(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        for (int row = 2; row <= tab.rows; row++)
        {
            string name = tab.GetString(row, "State", "");
            if (string.IsNullOrEmpty(name) || !System.Enum.IsDefined(typeof(NPC_STATE), name))
                continue;
            NPC_STATE state = (NPC_STATE)System.Enum.Parse(typeof(NPC_STATE), name);
            mStates[state] = new SpecialState(state, tab.GetString(row, "HeadIcon", ""), tab.GetInteger(row, "SpecialId", 0),
                tab.GetInteger(row, "LockItem", 0) > 0, tab.GetInteger(row, "LockSkill", 0) > 0);
        }
    }

    /// <summary>
    /// The state's setting, or null when the table has none.
    /// </summary>
    public SpecialState GetState(NPC_STATE state)
    {
        SpecialState special;
        mStates.TryGetValue(state, out special);
        return special;
    }
}
